/*
 * Declares three signal types: two carry a task target or task payload, and one carries none.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Game.Task
{
    public class CancelTargetItemSignal : Signal<TaskTargetItem>
    {
    }

    public class TaskCompleteSignal : Signal<TaskItem>
    {
    }

    public class MissionCompleteSignal:Signal
    {

    }
}
