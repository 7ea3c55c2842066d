/*
 * One task of a mission and the targets that finish it, stored through LitJson except for
 * JustComplete.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;
using ZenmeNia;

namespace Game.Task
{
    public class TaskItem
    {
        public TaskType TaskType;

        public bool TaskCompleteState;

        /// <summary>
        /// Not serialized, so it reads false after loading and only reflects completions made since
        /// then.
        /// </summary>
        [JsonIgnore]
        public bool JustComplete=false;

        public List<TaskTargetItem> TaskTargetItems = new List<TaskTargetItem>();

     

        public TaskItem(TaskType taskType)
        {
            this.TaskType = taskType;
            this.TaskCompleteState = false;
        }
        /// <summary>
        /// A parameterless constructor lets LitJson create instances when reading saved data.
        /// </summary>
        public TaskItem() { }

        /// <summary>
        /// True when every target is complete; a task with no targets counts as complete.
        /// </summary>
        public bool CalculateComplete()
        {
            foreach (TaskTargetItem item in TaskTargetItems)
            {
                if (!item.Complete)
                    return false;
            }

            return true;

        }
    }
    public class TaskTargetItem
    {
        public string TargetItem;
        public string IconName;
        public string IconMaterial;
        public bool ExtraSprite = false;

        public bool Complete;
    }
}
