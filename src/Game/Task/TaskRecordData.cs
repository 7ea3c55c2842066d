/*
 * Holds the current task systems as a state record with a fixed state name. Clone gives the copy
 * its own list holding the same elements, so adding or removing on one list leaves the other
 * unchanged. Reset replaces the list with a new empty one.
 */
using System.Collections.Generic;
using TabTale;

namespace Game.Task
{
    public class TaskRecordData : IStateData
    {
        //数据
        public List<TaskSystem> CurTaskSystems = new List<TaskSystem>();

        public TaskRecordData() { }
        public string GetStateName()
        {
            return "TaskRecordState";
        }
        public string ToLogString()
        {
            return "TaskRecordState";
        }
        public IStateData Clone()
        {
            TaskRecordData data = new TaskRecordData
            {
                CurTaskSystems = new List<TaskSystem>(this.CurTaskSystems),
            };
            return data;
        }

        public void Reset()
        {
            CurTaskSystems = new List<TaskSystem>();
        }
    }
}
