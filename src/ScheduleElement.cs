/*
 * Describes one schedule day loaded with LitJson. CustomsTask and HaveLink are marked JsonIgnore,
 * so they must be filled in after loading.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Game.Task;

public class ScheduleElement
{
    public int DayNum;

    public List<string> CustomKey;

    [JsonIgnore]
    public List<TaskSystem> CustomsTask;
    [JsonIgnore]
    public bool HaveLink;

    public bool completeToday;
}
