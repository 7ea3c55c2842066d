/*
 * Keeps the player's day-by-day schedule of tasks. Init loads the saved ScheduleData and builds a
 * fresh run of days when none exists or a new circle is due; otherwise it rebuilds lookup tables
 * from the saved records. Each day element holds customer keys plus the TaskSystem objects those
 * keys resolve to. When the current day has no incomplete tasks, UpdateSchedule either advances
 * CurDayNum or flags a new circle, then saves and dispatches ScheduleUpdateSignal. Every call to
 * UpdateSchedule also re-checks the rank against the score. Init must run before any current-day
 * query, because those queries read the maps it builds.
 */
using Game.SaveModule;
using Game.Task;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;

public class ScheduleManager : GameView
{
    private ScheduleData _scheduleData;
    /// <summary>
    /// Maps each day number to its schedule element. CreateScheduleMap rebuilds it, and every
    /// current-day query reads it.
    /// </summary>
    private Dictionary<int,ScheduleElement> _scheduleMap;
    /// <summary>
    /// Maps each customer key to its task record. It is used only to relink saved day elements
    /// whose task objects are not yet attached.
    /// </summary>
    private Dictionary<string, TaskSystem> _taskSystemMap;
    /// <summary>
    /// Holds the result of the last advance, either a day or a circle. It keeps that value until
    /// ResetSchedule sets it back to None.
    /// </summary>
    private ScheduleSate _scheduleState;
    /// <summary>
    /// Set when Init had to create the schedule from scratch. It forces CheckScheduleData to
    /// rebuild the days even when CurDayNum is not zero.
    /// </summary>
    private bool _forceCreate;

    [Inject]
    public GameSaveModule GameSaveModule { get; set; }
    [Inject]
    public GameTaskManager GameTaskManager { get; set; }
    [Inject]
    public TaskRecordModel TaskRecordModel { get; set; }
    [Inject]
    public GameRoleStateModel GameRoleStateModel { get; set; }
    [Inject]
    public MissionCompleteSignal MissionCompleteSignal { get; set; }

    [Inject]
    public ScheduleUpdateSignal ScheduleUpdateSignal { get; set; }

    [Inject]
    public RankUpdateSignal RankUpdateSignal { get; set; }

    [Inject]
    public UpdateTaskSystemSignal UpdateTaskSystemSignal { get; set; }

    public ScheduleData ScheduleData { get => _scheduleData; }

    public Dictionary<int, ScheduleElement> ScheduleMap { get => _scheduleMap; }

    public ScheduleSate ScheduleState { get => _scheduleState; }

    protected override void AddListeners()
    {
        base.AddListeners();
        // Each completed mission re-runs the day-advance check.
        MissionCompleteSignal.AddListener(UpdateSchedule);
    }

    protected override void RemoveListeners()
    {
        MissionCompleteSignal.RemoveListener(UpdateSchedule);
        base.RemoveListeners();
    }

    /// <summary>
    /// The order of steps matters. With no saved schedule, one is created and flagged first. Then
    /// either a whole new circle is built, or the saved days are checked, the key map is filled,
    /// and only after that the day map is built, since it relinks days through the key map.
    /// </summary>
    public void Init()
    {
        _scheduleData = GameSaveModule.ScheduleData;
        if (_scheduleData == null)
        {
            GameSaveModule.CreateSchedule();
            _scheduleData = GameSaveModule.ScheduleData;
            //Reset level GT count
            GameSaveModule.LevelData.ResetTaskCreatedNum();
            //After recreate schedule we need to reset guide
            GameRoleStateModel.RestGuide();
            _forceCreate = true;
        }

        if (_scheduleData.NeedNewCircle)
        {
            CreateNewCircle();
        } else
        {
            CheckScheduleData();
            CreateTaskSystemMap();
            CreateScheduleMap();
        }
    }

    private void CheckScheduleData()
    {
        // A brand-new save, or a day number of zero, means there are no valid days. The records
        // are cleared, and days from 1 onward are built and saved at once.
        if(_forceCreate || _scheduleData.CurDayNum == 0)
        {
            GameSaveModule.ScheduleData.ResetList();
            TaskRecordModel.Reset();
            CreateSchedule();
            GameSaveModule.SaveState();
        }
    }

    /// <summary>
    /// Builds one circle of days starting after CurDayNum, with EndDay exclusive. With CurDayNum 0,
    /// StartDay is 1 and EndDay is 10, giving days 1 to 9. With CurDayNum 9, StartDay is 10 and
    /// EndDay is 20, giving days 10 to 19. CurDayNum then jumps to StartDay.
    /// </summary>
    private void CreateSchedule()
    {
        _scheduleData.StartDay = _scheduleData.CurDayNum +1;
        _scheduleData.NeedNewCircle = false;

        int DayLength = 10;

        // First time we only need 9 days
        if (_scheduleData.StartDay == 1)
            DayLength = 9;

        _scheduleData.EndDay = _scheduleData.StartDay+ DayLength;
        _scheduleData.CurDayNum = _scheduleData.StartDay ;

        for (int i = _scheduleData.StartDay; i < _scheduleData.EndDay; i++)
        {
            ScheduleElement scheduleElement = new ScheduleElement();
            scheduleElement.DayNum = i;
            scheduleElement.CustomKey = new List<string>();
            scheduleElement.CustomsTask = new List<TaskSystem>();
            DaylInfo daylInfo = Singleton<LevelGLDData>.GetInstance().GetRelevantLevelInfo(i);
            int [] DayInfos = daylInfo.PerMissionNum;
            // Entry j of PerMissionNum is how many tasks to create with argument j+1, and zero or
            // negative entries add none. For {2,0,1}, the day gets two tasks created with 1 and
            // one task created with 3.
            for (int j = 0; j < DayInfos.Length; j++)
            {
                var num = DayInfos[j];
                if (num > 0)
                {
                    for (int t = 0; t < num; t++)
                    {
                       TaskSystem taskSystem=  GameTaskManager.CreateNewTaskSystem(daylInfo, j+1);
                        scheduleElement.CustomKey.Add(taskSystem.CustomerKey);
                        scheduleElement.CustomsTask.Add(taskSystem);
                    }
                }

            }
            // Freshly built days already hold their task objects, so they are marked linked and
            // skip relinking.
            scheduleElement.HaveLink = true;
            _scheduleData.ScheduleElements.Add(scheduleElement);
        }

    }

    private void CreateTaskSystemMap()
    {
        // Dictionary.Add throws if two current task records share a CustomerKey.
        _taskSystemMap = new Dictionary<string, TaskSystem>();
        foreach (var item in TaskRecordModel.CurTaskSystems)
        {
            _taskSystemMap.Add(item.CustomerKey, item);
        }
    }

    private void CreateScheduleMap()
    {
        _scheduleMap = new Dictionary<int, ScheduleElement>();
        foreach (var item in _scheduleData.ScheduleElements)
        {
            // Days loaded from the save carry only keys, so their task lists are rebuilt from the
            // key map. A duplicate DayNum makes the Add below throw.
            if (!item.HaveLink)
            {
                ///Relink Items
                item.CustomsTask = LinkMissionData(item.CustomKey);
                item.HaveLink = true;
            }
            _scheduleMap.Add(item.DayNum,item);

        }
    }

    /// <summary>
    /// Keys with no matching record are dropped. A relinked day can therefore hold fewer tasks than
    /// keys, or none at all.
    /// </summary>
    private List<TaskSystem> LinkMissionData(List<string> customKeys)
    {
        List<TaskSystem> _taskSystems = new List<TaskSystem>();
        foreach (var item in customKeys)
        {
            if (_taskSystemMap.ContainsKey(item))
            {
                _taskSystems.Add(_taskSystemMap[item]);
            }
        }

        return _taskSystems;
    }

    /// <summary>
    /// The indexer throws if CurDayNum has no element in the map. An unlinked day returns null.
    /// </summary>
    public List<TaskSystem> GetCurDayMission()
    {
        ScheduleElement scheduleElement = _scheduleMap[_scheduleData.CurDayNum];
        if (scheduleElement.HaveLink)
        {
            return scheduleElement.CustomsTask;
        }

        return null;
    }

    /// <summary>
    /// Counts the current day's tasks whose MissionComplete is false. A result of zero means the
    /// day can advance.
    /// </summary>
    public int GetCurMissionCount()
    {
        int count = 0;
        List<TaskSystem> tasks = GetCurDayMission();
        foreach (TaskSystem task in tasks)
        {
            if(task.MissionComplete == false)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Marks every task of the day as complete and just-completed, then saves the records.
    /// UpdateSchedule then advances the day, and only after that does UpdateTaskSystemSignal prompt
    /// listeners such as the task panel to rebuild.
    /// </summary>
    public void CompleteCurMission()
    {
        List<TaskSystem> taskSystems = GetCurDayMission();
        foreach (TaskSystem taskSystem in taskSystems)
        {
            taskSystem.MissionComplete = true;
            //Mark that this task is just completed
            taskSystem.JustCompleteMission = true;
        }

        GameTaskManager.TaskRecordModel.SaveData();
        UpdateSchedule();

        UpdateTaskSystemSignal.Dispatch();
    }

    public void UpdateSchedule()
    {
        //Can update Schedule
        if (GetCurMissionCount() == 0)
        {
            // At the last day, CurDayNum is not moved; instead NeedNewCircle makes Init call
            // CreateNewCircle, whose StartDay of CurDayNum+1 equals NextDay. For example,
            // CurDayNum 9 with EndDay 10 gives NextDay 10, so a new circle is flagged.
            int NextDay = _scheduleData.CurDayNum + 1;
            //Update schedule to next day or to next circle
            if (NextDay >= _scheduleData.EndDay)
            {
                _scheduleState = ScheduleSate.UpdateCircle;
                _scheduleData.NeedNewCircle = true;
            } else
            {
                _scheduleState = ScheduleSate.UpdateDay;
                _scheduleData.CurDayNum++;
            }

            if (TaskRecordModel.CurSelectTask != null)
            {
                // The analytics event and the game-center counter both receive NextDay, even when
                // the circle rather than the day advanced.
                GameTaskManager.SendLevelUpDDNA(NextDay,TaskRecordModel.CurSelectTask.missionID, TaskRecordModel.CurSelectTask.TaskItemsList.Count);
            }

            GameCenterData.Instance.SetItemCount("key_experiencedplanner", NextDay);

            GameSaveModule.SaveState();

            ScheduleUpdateSignal.Dispatch();
        }

        //Update Level
        CalculateRank();

    }

    public void ResetSchedule()
    {
        _scheduleState = ScheduleSate.None;
    }

    /// <summary>
    /// Compares the rank from the current score with the stored CurRank and dispatches
    /// RankUpdateSignal when they differ. It stores nothing itself, so the signal fires on every
    /// call while the two differ.
    /// </summary>
    private void CalculateRank()
    {
        int newRank = getRank(GameSaveModule.LevelData.ScoreNum);
        if (GameSaveModule.LevelData.CurRank != newRank)
        {
            RankUpdateSignal.Dispatch();
        }
    }

    /// <summary>
    /// Scans the rank list from the end and stops at the highest index whose InitScore is above the
    /// score. It returns that index plus 2, capped at 50, or 1 if no entry is above the score. With
    /// InitScores 1000, 500 and 200, a score of 300 stops at index 1 and gives rank 3, while a
    /// score of 1200 gives rank 1.
    /// </summary>
    public int getRank(int score)
    {
        RankSaveModule rankSaveModule = CocoRoot.GetInstance<RankSaveModule>();
        List<Game.Rank.GLDLeaderboardRoleRankData> list = rankSaveModule.RankData.items;
        int num = 1;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (score < list[i].InitScore)
            {
                num = i + 2;
                break;
            }
        }
        return Mathf.Min(num, 50);
    }

    /// <summary>
    /// Unlike CheckScheduleData, this always clears the records and builds the next circle, then
    /// rebuilds both maps and saves.
    /// </summary>
    public void CreateNewCircle()
    {
        GameSaveModule.ScheduleData.ResetList();
        TaskRecordModel.Reset();
        CreateSchedule();
        CreateTaskSystemMap();
        CreateScheduleMap();
        GameSaveModule.SaveState();
    }
 }
