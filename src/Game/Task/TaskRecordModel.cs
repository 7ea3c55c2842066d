/*
 * Keeps the saved list of TaskSystem records, keyed by CustomerKey, along with the task currently
 * selected and the task item in progress. Updates merge records into the list by key and then
 * persist the whole model through the base Save. DeleteConfig and Reset persist right away, and
 * the selection fields are in-memory only.
 */
using System.Collections.Generic;
using TabTale;
using UnityEngine;

namespace Game.Task
{
    public class TaskRecordModel : StateModel<TaskRecordData>
    {
        /// <summary>
        /// 当前所选的任务
        /// </summary>
        public TaskSystem CurSelectTask;
        /// <summary>
        /// 当前正在进行的任务 item
        /// </summary>
        public TaskItem CurStartTaskItem;
        /// <summary>
        /// 当前任务
        /// </summary>
        public List<TaskSystem> CurTaskSystems
        {
            get
            {
                // Returns the stored list itself, so changes made through it alter the data that
                // Save writes.
                return _data.CurTaskSystems;
            }
        }
        /// <summary>
        /// 这次只能存放一次 ，在调用，在多存储会覆盖之前存储的数据
        /// </summary>
        /// <param name="data"></param>
        public void UpdateTaskSystem(TaskSystem data)
        {
            // Merges, then saves once and logs the elapsed seconds.
            float time = Time.realtimeSinceStartup;
            UpdateConfig(data);
            Save();
            Debug.LogError(Time.realtimeSinceStartup - time + "------------save use time");
        }

        /// <summary>
        /// 这次只能存放一次 ，在调用，在多存储会覆盖之前存储的数据
        /// </summary>
        /// <param name="taskSystems"></param>
        public void UpdateTaskSystem(List<TaskSystem> taskSystems)
        {
            float time = Time.realtimeSinceStartup;
            // All records are merged before a single Save.
            foreach (var new_task in taskSystems)
            {
                UpdateConfig(new_task);
            }
            Save();
            Debug.LogError(Time.realtimeSinceStartup - time + "------------save use time");
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        public void SaveData()
        {
            Save();
        }

        /// <summary>
        /// 存储当前的任务
        /// </summary>
        public void SaveCurTask()
        {
            // CurSelectTask must be set, since UpdateConfig reads its CustomerKey.
            UpdateTaskSystem(CurSelectTask);
        }

        private void UpdateConfig(TaskSystem data)
        {
            for (int i = 0; i < CurTaskSystems.Count; i++)
            {
                // The first record with the same key is replaced, so a key never gains a second
                // entry through this path; unmatched records are appended.
                if (CurTaskSystems[i].CustomerKey.Equals(data.CustomerKey))
                {
                    CurTaskSystems[i] = data;
                    return;
                }
            }

            CurTaskSystems.Add(data);
        }

        public void DeleteConfig(string key)
        {
            for (int i = 0; i < CurTaskSystems.Count; i++)
            {
                if (CurTaskSystems[i].CustomerKey.Equals(key))
                {
                    // Removes only the first match, and Save still runs when no key matched.
                    CurTaskSystems.RemoveAt(i);
                    break;
                }
            }
            Save();
        }

        public void Reset()
        {
            // Clears the selection fields, then the stored data, then writes the emptied state.
            CurSelectTask = null;
            CurStartTaskItem = null;
            _data.Reset();
            Save();
        }
    }
}
