/*
 * Holds one customer's task record: its key, task items, bonus item, role and wedding data, and
 * completion flags, stored as config data in a table and identified by CustomerKey. Fields marked
 * JsonIgnore are left out of JSON serialization. Lookup and counting helpers walk TaskItemsList,
 * and Clone gives a partial shallow copy.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using LitJson;
using TabTale;
using UnityEngine;

namespace Game.Task
{
    [Serializable]
    public class TaskSystem : IConfigData
    {
        public string CustomerKey;
        public int AddHeardNum;
        public int EnvelopeIndex; //信封索引 （这里存储是哪个索引的信封  在提取邮件的时候显示对应的紫色按钮）
        public Game.Wedding.WeddingSaveData WeddingData; //wedding 任务数据
        public List<GameRoleDB> CustomersRoleData; //任务包含的客人数据（七巧板）
        public List<TaskItem> TaskItemsList; //任务  
        public TaskItem BonusTaskItem; //补充任务

        //游戏二次元角色数据
        public GameSecondaryRoleDb GameSecondaryRoleDb;

        public int BouquetIndex;

        /// <summary>
        /// 是否完成
        /// </summary>
        public bool TaskComplete;

        public bool MissionComplete;

        /// <summary>
        /// Not written to JSON, so these flags fall back to false after a reload.
        /// </summary>
        [JsonIgnore] public bool JustCompleteTip;

        [JsonIgnore] public bool JustCompleteMission;

        public int missionID;

        /// <summary>
        /// 获取某个类型的任务
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public TaskItem GetTaskItem(TaskType type)
        {
            // The bonus item is checked before the list, so it wins when both share the type; null
            // means no item of that type.
            if (BonusTaskItem != null && BonusTaskItem.TaskType == type)
            {
                return BonusTaskItem;
            }

            foreach (var item in TaskItemsList)
            {
                if (item.TaskType == type)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// 任务是否全部完成
        /// </summary>
        /// <returns></returns>
        public bool TasksComplete()
        {
            for (int i = 0; i < TaskItemsList.Count; i++)
            {
                // Bonus-type items never block completion, and an empty list counts as complete.
                if (!TaskItemsList[i].TaskCompleteState && !TaskItemsList[i].TaskType.IsBounsTask())
                {
                    return false;
                }
            }

            return true;
        }

        public string GetTableName()
        {
            return "tasksystem_config";
        }

        public string GetId()
        {
            return CustomerKey;
        }

        public string ToLogString()
        {
            return "{ CustomerKey: id:" + CustomerKey + " AddHeardNum:" + AddHeardNum;
        }

        public bool IsBlob()
        {
            return false;
        }

        /// <summary>
        /// 总体任务个数
        /// </summary>
        /// <returns></returns>
        public int GetTaskCount()
        {
            int count = 0;
            foreach (var item in TaskItemsList)
            {
                // Each item counts its targets, but at least 1, e.g. items with 3, 0 and 2 targets
                // give 6.
                count += Mathf.Max(1, item.TaskTargetItems.Count);
            }

            return count;
        }

        public IConfigData Clone()
        {
            // Only these four fields are copied, and the lists are shared by reference, so changes
            // to a list show in both objects.
            return new TaskSystem()
            {
                CustomerKey = CustomerKey,
                AddHeardNum = AddHeardNum,
                CustomersRoleData = CustomersRoleData,
                TaskItemsList = TaskItemsList,
            };
        }
    }
}
