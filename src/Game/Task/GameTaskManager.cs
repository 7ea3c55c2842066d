/*
 * Keeps the selected wedding mission in step with the player's actions. Item uses arriving on
 * UseItemSignal mark matching task targets complete or re-check targets already marked. Completion
 * calls flag tasks and the mission, bump saved level counters and fire signals so views refresh.
 * State lives in TaskRecordModel.CurSelectTask and GameSaveModule and is persisted with
 * SaveCurTask or SaveState after each change. The class also decides which task opens next and
 * routes to its scene or the map, sends analytics events, and on Init builds the task canvas and
 * schedules the special-offer timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using TabTale;
using System;
using System.Security.Cryptography;
using System.Security;
using System.Linq;
using LitJson;
using Game.Dressup;
using Game.Makeup;
using Game.Task;
using ZenmeNia;
using Game.SaveModule;

namespace Game.Task
{
    public class GameTaskManager : GameView
    {
        #region  ----------Singal
        [Inject]
        public TaskRecordModel TaskRecordModel { get; set; }
        [Inject]
        public UseItemSignal UseItemSignal { get; set; }
        [Inject]
        public CancelTargetItemSignal CancelTargetItemSignal { get; set; }
        [Inject]
        public TaskCompleteSignal TaskCompleteSignal { get; set; }
        [Inject]
        public UpdateTaskSystemSignal UpdateTaskSystemSignal { get; set; }
        [Inject]
        public TargetItemUsedSignal TargetItemUsedSignal { get; set; }
        [Inject]
        public GameGlobalData GlobalData { get; set; }
        [Inject]
        public GameSaveModule GameSaveModule { get; set; }
        [Inject]
        public LevelUpSignal LevelUpSignal { get; set; }
        [Inject]
        public GameRoleStateModel roleStateModel { get; set; }
        [Inject]
        public UpdateSpecialOff UpdateSpecialOff { get; set; }
        [Inject]
        public MissionCompleteSignal MissionCompleteSignal { get; set; }

        #endregion

        #region    -------------Init 
        /// <summary>
        /// Created once in Init; its DebugRoot hosts the debug panel.
        /// </summary>
        private TaskCanvas _taskCanvas;
        /// <summary>
        /// Task type to open once the map is shown. DoNextTaskLogic sets it for map-based tasks and
        /// leaves it None otherwise.
        /// </summary>
        private TaskType _autoOpenTaskType = TaskType.None;

        public void Init()
        {
            _taskCanvas = TallenorLoad.Instantiate<TaskCanvas>("TaskCanvas", this.transform, TallenorLoad.TransStayOption.Non);
            if (TallenorDebugSettingsData.Instance.IsDebugStoreMode)
            {
                // Only in debug store mode; the panel gets a reference back to this manager.
                TaskDebug taskDebug = TallenorLoad.Instantiate<TaskDebug>("TaskDebug", _taskCanvas.DebugRoot.transform, TallenorLoad.TransStayOption.Non);
                taskDebug._taskManager = this;

            }

            // Sends the starting levelUp event once per save, with level 1 and mission 0.
            // SendLevelUpDDNA reports this as WeddingDay1, userLevel 0 and NA mission fields. The
            // flag is saved at once so the event is not repeated.
            if (!GameSaveModule.LevelData.sendDefaultInfo)
            {
                SendLevelUpDDNA(1, 0 , 0);
                GameSaveModule.LevelData.sendDefaultInfo = true;
                GameSaveModule.SaveState();
            }

            ResetSpecialOff();
            InitNotifications();
            

        }

        private void ResetSpecialOff()
        {
            // Players who bought the full version never get the special-offer timer.
            if (GlobalData.IsPurchased(TallenorStoreID.FullVersion))
            {
                return;
            }

            if (GameSaveModule.SpecialInfo.CanShow)
            {
                DateTime saveTime = CCTool.StringConverToDateTime(GameSaveModule.SpecialInfo.SaveTime);
                DateTime curTime = DateTime.Now;

                // The offer window runs from 2 to 9 days after SaveTime. Example: saved on day 0
                // and now on day 3, the coroutine waits six days' worth of seconds until the 9-day
                // mark. Before day 2, nothing happens.
                DateTime allowShowTime = saveTime.AddDays(2d);
                DateTime MustShowTime = saveTime.AddDays(9d);

                if (allowShowTime < curTime && MustShowTime > curTime)
                {
                    TimeSpan timeCount = (MustShowTime - curTime);
                    StartCoroutine(waitShowSpecialOff((float)timeCount.TotalSeconds));
                }
                else if (curTime >= MustShowTime)
                {
                    // The window has already passed, so the cycle restarts from now without
                    // showing the offer.
                    GameSaveModule.SpecialInfo.SaveTime = CCTool.RecordCurTime();
                    GameSaveModule.SaveState();
                }


            }
        }

        private void InitNotifications()
        {
            if (roleStateModel.IsFtueFinished)
            {
                TallenorMainController.PluginManager.RegisterNotifications();
            }
        }

        /// <summary>
        /// Runs only while this behaviour is alive. After the wait it restarts the window from the
        /// current time, saves, and dispatches UpdateSpecialOff.
        /// </summary>
        IEnumerator waitShowSpecialOff(float time)
        {
            yield return new WaitForSeconds(time);
            GameSaveModule.SpecialInfo.SaveTime = CCTool.RecordCurTime();
            GameSaveModule.SaveState();
            this.UpdateSpecialOff.Dispatch();

        }


        #endregion
        #region---------------UseItem
        protected override void AddListeners()
        {
            base.AddListeners();
            // Paired with RemoveListeners so item uses stop reaching OnUseItem once the view is
            // torn down.
            UseItemSignal.AddListener(OnUseItem);
        }
        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            UseItemSignal.RemoveListener(OnUseItem);
        }
        private void OnUseItem(TaskType type, string itemName)
        {

            TaskDebug.Log(string.Format("TaskType:{0}---- use Item:{1}", type, itemName));
            // Ignores the use when no mission is selected or the mission has no task of this type.
            if (TaskRecordModel.CurSelectTask == null)
                return;
            TaskItem taskItem = TaskRecordModel.CurSelectTask.GetTaskItem(type);

            if (taskItem == null)
                return;

            // Any item name containing "cancel" is a removal. Every target of the task is
            // re-checked against the role's actual data instead of matched by name.
            if (itemName.Contains("cancel"))
            {
                foreach (TaskTargetItem item in taskItem.TaskTargetItems)
                {
                    CheckAccording(type, item);
                }
                return;
            }

         
         
            foreach (TaskTargetItem item in taskItem.TaskTargetItems)
            {
              // An exact name match marks the target complete and saves only the first time.
              // TargetItemUsedSignal still fires on repeat uses.
              if (!item.TargetItem.IsNullOrEmpty() && item.TargetItem.Equals(itemName))
                {
                    if (!item.Complete)
                    {
                        item.Complete = true;
                        TaskRecordModel.SaveCurTask();
                    }
                    TargetItemUsedSignal.Dispatch();
                }
                else if (item.Complete)
                {
                    // A different completed target may just have been replaced by this item, so it
                    // is re-checked and may be cancelled.
                    CheckAccording(type, item);
                }
            }
            
          
        }

        /// <summary>
        /// Compares a target's Complete flag with the role's current dress, makeup or cake data, or with
        /// the saved venue, DJ or card choice. has starts true, so unlisted task types, bridesmaid
        /// bouquet targets and makeup hair targets always count as present.
        /// </summary>
        private void CheckAccording(TaskType type, TaskTargetItem item)
        {
            // Bride and groom come from the mission's customer list; the best man and bridesmaid
            // come from its secondary roles.
            GameRoleDB man = TaskRecordModel.CurSelectTask.CustomersRoleData.Find(data => data.roleID == GameRoleID.Boy);
            GameRoleDB woman = TaskRecordModel.CurSelectTask.CustomersRoleData.Find(data => data.roleID == GameRoleID.Girl);

            GameRoleDB himan = TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.GroomsmanData;
            GameRoleDB gworam = TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.BridesmaidData;
            bool has = true;


            switch (type)
            {

                case TaskType.GroomSaloon:
                    has = ContainsTarget(item.TargetItem, man.CharacterDressDatas);

                    break;
                case TaskType.BridalSaloon:
                    has = ContainsTarget(item.TargetItem, woman.CharacterDressDatas);



                    break;
                case TaskType.BestMan:
                    has = ContainsTarget(item.TargetItem, himan.CharacterDressDatas);
                    break;
                case TaskType.Bridesmaids:
                    UnityEngine.Debug.LogError(item.TargetItem);

                    if (item.TargetItem.Contains("bouquets"))
                    {
                    }
                    else
                    {
                        has = ContainsTarget(item.TargetItem, gworam.CharacterDressDatas);
                    }

                    break;
                case TaskType.BeautyArtist:

                    UnityEngine.Debug.LogError(item.TargetItem + "---------");
                    if (item.TargetItem.Contains("Hair"))
                    {
                    }
                    else
                    {
                        // Matches when the name of any makeup entry's category contains the target
                        // string.
                        has = woman.MakeUpData.MakeupDataList.Find(data => data.category.ToString().Contains(item.TargetItem)) != null;

                    }

                    break;
                case TaskType.BeautyArtist_boy:

                    if (item.TargetItem.Contains("Hair"))
                    {
                    }
                    else
                    {
                        has = man.MakeUpData.MakeupDataList.Find(data => data.category.ToString().Contains(item.TargetItem)) != null;
                    }
                    break;
                case TaskType.Cake:
                    has = TaskRecordModel.CurSelectTask.WeddingData.cakeData.ContainItem(item.TargetItem);
                    break;
                case TaskType.Venue:
                    // Venue, DJ and card targets pass only when they equal the config ID for the
                    // saved choice index.
                    has = item.TargetItem == WeddingTaskConfigData.GetTaskID(type, TaskRecordModel.CurSelectTask.WeddingData.index_Venue);
                    break;
                case TaskType.DJs:
                    has = item.TargetItem == WeddingTaskConfigData.GetTaskID(type, TaskRecordModel.CurSelectTask.WeddingData.index_DJ);
                    break;
                case TaskType.ThanksCard:
                    has = item.TargetItem == WeddingTaskConfigData.GetTaskID(type, TaskRecordModel.CurSelectTask.WeddingData.index_Card);
                    break;
            }


            // Acts only when the data and the flag disagree. has false with Complete true clears
            // the flag, saves and dispatches the cancel. has true with Complete false
            // re-dispatches UseItemSignal with the target's own name, which goes back through
            // OnUseItem and marks it complete by exact match.
            if (has^item.Complete)
            {
                if (!has)
                {
                    item.Complete = false;
                    TaskRecordModel.SaveCurTask();
                    CancelTargetItemSignal.Dispatch(item);
                }
                else
                {
                    UseItemSignal.Dispatch(type, item.TargetItem);
                }
            }


        }

        /// <summary>
        /// Substring test over each entry, so a key also matches any longer name that contains it.
        /// An empty list gives false.
        /// </summary>
        private bool ContainsTarget(string key, List<string> originData)
        {
            foreach (string data in originData)
            {
                if (data.Contains(key))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion



        #region   ---------------Complete Task
        /// <summary>
        /// Uses the current scene's task for the given gender, falling back to the other gender's
        /// task in the same scene.
        /// </summary>
        public void CompleteTask(bool isgirl)
        {
            TaskItem item = GetCurSceneTaskItem(isgirl);
            if (item == null)
                item = GetCurSceneTaskItem(!isgirl);

            CompleteTask(item);
        }

        private void CompleteTask(TaskItem item)
        {
            if (item == null)
                return;
            // Already-complete tasks are ignored, so the signals and save happen once per task.
            if (item.TaskCompleteState)
                return;

            item.JustComplete = true;
            TaskDebug.Log(string.Format("TaskType:{0}---- Complete", item.TaskType));

            

            // Set before TasksComplete so the recount includes this task.
            item.TaskCompleteState = true;
            bool curComplete = TaskRecordModel.CurSelectTask.TaskComplete;
            TaskRecordModel.CurSelectTask.TaskComplete = TaskRecordModel.CurSelectTask.TasksComplete();
            // True only on the call that flips the mission from incomplete to complete. Before
            // false and after true gives true; true and true gives false.
            TaskRecordModel.CurSelectTask.JustCompleteTip = curComplete ^ TaskRecordModel.CurSelectTask.TaskComplete;
            TaskCompleteSignal.Dispatch(item);
            UpdateTaskSystemSignal.Dispatch();
            TaskRecordModel.SaveCurTask();
        }

        public void CompleteTask(TaskType type)
        {
            if (TaskRecordModel.CurSelectTask == null)
                return;
            TaskItem item = TaskRecordModel.CurSelectTask.GetTaskItem(type);
            if (item != null)
                CompleteTask(item);

            
        }

        public void CompleteCurTask()
        {
            // CurStartTaskItem is the task DoNextTaskLogic last started.
            CompleteTask(TaskRecordModel.CurStartTaskItem);
        }



        #endregion

        #region   -------------complete Mission


        public void CompleteCurMission()
        {
            if (TaskRecordModel.CurSelectTask == null)
                return;

            // The analytics event goes first and reports the mission's task count as its type.
            SendMissionCompleteDDNA(TaskRecordModel.CurSelectTask.missionID,TaskRecordModel.CurSelectTask.TaskItemsList.Count);

            CompleteMission();
            OnCompleteTask();
            UpdateSchedule();
            // Cleared last because the analytics call and CompleteMission both read the selected
            // mission.
            TaskRecordModel.CurSelectTask = null;
        }

        /// <summary>
        /// No null check, so callers must have a mission selected.
        /// </summary>
        public void CompleteMission()
        {
            TaskRecordModel.CurSelectTask.MissionComplete = true;
            TaskRecordModel.CurSelectTask.JustCompleteMission = true;
            TaskRecordModel.SaveCurTask();
        }

        public void UpdateSchedule()
        {
            MissionCompleteSignal.Dispatch();
            UpdateTaskSystemSignal.Dispatch();
        }

        private void OnCompleteTask()
        {
            GameRoleLevelData levelData = GameSaveModule.LevelData;
            // Increments both the current-level and the total completion counts, then saves.
            levelData.CurLevelCompleteNum++;
            levelData.TotalCompleteNum++;
            GameSaveModule.SaveState();

        }


        /// <summary>
        /// Adds the same amount to the total score and the current level's XP, saves, then submits
        /// the total score to the leaderboard.
        /// </summary>
        public void AddXpValue(int addScore)
        {
            GameRoleLevelData levelData = GameSaveModule.LevelData;

            levelData.ScoreNum += addScore;
            levelData.CurLevelXpNum += addScore;
            GameSaveModule.SaveState();

            GameCenterData.Instance.SendLeaderBoard(levelData.ScoreNum);

        }

        public void CalculateScore()
        {
        }

        public void SendLevelUpDDNA(int LevelNum, int missionid ,int submissionNum)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("skinName", string.Empty);
            dict.Add("levelUpName", string.Format("WeddingDay{0}",LevelNum));
            // userLevel is one less than LevelNum; for example, LevelNum 3 reports 2.
            dict.Add("userLevel", LevelNum-1);
            // missionid 0 is reported with NA mission name and type.
            if (missionid == 0)
            {
                dict.Add("missionID", 0);
                dict.Add("missionName", "NA");
                dict.Add("missionType", "NA");
            }
            else
            {
                dict.Add("missionID", missionid);
                dict.Add("missionName", "mission_" + missionid);
                dict.Add("missionType", submissionNum.ToString());
            }


            TallenorFlurry.LogEventDeltaDNA("levelUp", dict);
        }

        public void SendMissionStartDDNA(int missionid, int submissionNum)
        {
            string taskid = "start_mission_" + missionid;
            // A PlayerPrefs key per mission, such as start_mission_5, keeps missionStarted from
            // being sent twice for the same mission ID.
            if (PlayerPrefs.HasKey(taskid))
                return;

            UnityEngine.Debug.LogError("------------"+taskid);

            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("missionID", missionid);
            dict.Add("missionName", "mission_" + missionid);
            dict.Add("missionType", submissionNum.ToString());
            // userLevel is the current day number minus one.
            dict.Add("userLevel", GameSaveModule.ScheduleData.CurDayNum-1);


            TallenorFlurry.LogEventDeltaDNA("missionStarted", dict);
            PlayerPrefs.SetInt(taskid,1);
        }

        /// <summary>
        /// Unlike the start event, this one has no once-only guard.
        /// </summary>
        private void SendMissionCompleteDDNA(int missionid, int submissionNum)
        {
            UnityEngine.Debug.LogError("--------------compelte_mission" + missionid);
            Dictionary<string, object> dict = new Dictionary<string, object>();

            dict.Add("missionID", missionid);
            dict.Add("missionName", "mission_" + missionid);
            dict.Add("missionType", submissionNum.ToString());
            dict.Add("userLevel", GameSaveModule.ScheduleData.CurDayNum-1);


            TallenorFlurry.LogEventDeltaDNA("missionComplete", dict);
        }

        #endregion

        #region  ------------Item Count


        public void ShowCurTaskInfo()
        {
            if (TaskRecordModel.CurSelectTask == null)
                return;
            foreach (TaskItem item in TaskRecordModel.CurSelectTask.TaskItemsList)
            {

                // Logs only the first target of each task; tasks with no targets log the type
                // alone.
                if (item.TaskTargetItems.Count > 0)
                {
                    TaskDebug.Log(string.Format("taskType:{0} ----ID:{1} ----Sprite:{2}",
                        item.TaskType, item.TaskTargetItems[0].TargetItem, item.TaskTargetItems[0].IconName));
                }
                else
                {
                    TaskDebug.Log(string.Format("taskType:{0}", item.TaskType));
                }
            }
        }



        #endregion

        #region ------------TaskSystem

        public TaskSystem CreateNewTaskSystem(DaylInfo info, int count)
        {
            // The factory's full-version flag is refreshed before the task system is created.
            GameDataFactory.GetInstance().PurchaseFullVersion = GlobalData.IsPurchased(TallenorStoreID.FullVersion);
            TaskSystem taskSystem = createTaskSystem(info, count);
            // Registers the new system with the model before returning it.
            TaskRecordModel.UpdateTaskSystem(taskSystem);
            return taskSystem;
        }

        public TaskItem GetCurSceneTaskItem(bool isgirl)
        {
            TaskType type = TaskType.None;
            // Scenes outside these four leave type as None, so the method returns null.
            switch (GlobalData.CurSceneID)
            {
                case TallenorSceneID.DressUp:
                    type = isgirl ? TaskType.BridalSaloon : TaskType.GroomSaloon;
                    break;
                case TallenorSceneID.DressUpSecondary:
                    type = isgirl ? TaskType.BridalSaloon_Sec : TaskType.GroomSaloon_Sec;
                    break;
                case TallenorSceneID.MakeUp:
                    type = isgirl ? TaskType.BeautyArtist : TaskType.BeautyArtist_boy;
                    break;
                case TallenorSceneID.Spa:
                    type = isgirl ? TaskType.SPA : TaskType.Barbecue;
                    break;
            }

            if (type == TaskType.None || TaskRecordModel.CurSelectTask == null)
                return null;

            return TaskRecordModel.CurSelectTask.GetTaskItem(type);
        }



        /// <summary>
        /// Debug: the selected mission's tasks become one new task of each given type, built by the
        /// factory; the mission is saved and the task views refresh.
        /// </summary>
        public void CreatSelectTask(List<TaskType> list)
        {
            TaskSystem task = TaskRecordModel.CurSelectTask;
            // Types the factory returns null for are dropped, so the list can end up shorter than
            // the input.
            task.TaskItemsList = list.Select(type => GameDataFactory.GetInstance().CreateTaskItem(type)).Where(item => item != null).ToList();
            task.TaskComplete = task.TasksComplete();
            TaskRecordModel.SaveCurTask();
            UpdateTaskSystemSignal.Dispatch();
        }

        private TaskSystem createTaskSystem(DaylInfo info, int count = 3)
        {
            string name = GameDataFactory.GetInstance().GetAviableName(TaskRecordModel.CurTaskSystems);
            return GameDataFactory.GetInstance().CreateTaskSystem(name, info, count);

        }

        /// <summary>
        /// Returns the first incomplete non-bonus task in list order. Once all non-bonus tasks are
        /// done, it returns the last bonus task in the list if that is still incomplete; otherwise
        /// null. Example: [done, pending, bonus] gives the pending task, and [done, bonus pending]
        /// gives the bonus.
        /// </summary>
        private TaskItem GetNextAviableTask()
        {
            bool canOpen = true;
            TaskItem curTask = null;
            TaskItem bounsTask = null;
            foreach (TaskItem item in TaskRecordModel.CurSelectTask.TaskItemsList)
            {
                if (item.TaskType.IsBounsTask())
                {
                    bounsTask = item;
                    continue;
                }

                if (!item.TaskCompleteState)
                {
                    canOpen = false;
                    curTask = item;
                    break;
                }
            }

            if (canOpen && bounsTask != null)
            {
                if (!bounsTask.TaskCompleteState)
                {
                    curTask = bounsTask;
                }

            }

            return curTask;
        }
        #endregion


        public void GoToMap()
        {
            // Skips reloading the map when it is already the current scene.
            if (GlobalData.CurSceneID != TallenorSceneID.Map)
                TallenorMainController.EnterScene(TallenorSceneID.Map);
        }

        public TaskType AutoOpenTaskType
        {
            get
            {
                return _autoOpenTaskType;
            }

            set
            {
                _autoOpenTaskType = value;
            }
        }

        public void DoNextTaskLogic()
        {
            TaskItem item = GetNextAviableTask();
            // Cleared on every call so an old type cannot reopen a task.
            _autoOpenTaskType = TaskType.None;
            if (item == null)
            {
                // Nothing is left to do, so the player returns to the map.
                if (GlobalData.CurSceneID != TallenorSceneID.Map)
                {
                    TallenorMainController.EnterScene(TallenorSceneID.Map);
                }
            }
            else
            {
                // Recorded so CompleteCurTask can finish this task later.
                TaskRecordModel.CurStartTaskItem = item;
                switch (item.TaskType)
                {
                    // These four tasks open from the map. The player is sent there and the type is
                    // kept in AutoOpenTaskType.
                    case TaskType.Cake:
                    case TaskType.Venue:
                    case TaskType.DJs:
                    case TaskType.ThanksCard:
                        if (GlobalData.CurSceneID != TallenorSceneID.Map)
                        {
                            TallenorMainController.EnterScene(TallenorSceneID.Map);
                        }
                        _autoOpenTaskType = item.TaskType;
                        break;
                    default:
                        // Every other task loads the scene its type maps to.
                        TallenorMainController.EnterScene(item.TaskType.TargetScene());
                        break;
                }
            }
        }

    }
}
