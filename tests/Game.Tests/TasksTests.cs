/*
 * Tests the task and mission flow end to end on a booted GameHost, resolving each service or
 * signal through GameHost.Get and driving frames and seconds through EngineLoop. The flows covered
 * are using items on task targets, routing to the next task, finishing a mission, and the
 * schedule, task, meeting, tip, score, special-offer and debug screens. Tests that open UI first
 * build the named prefabs with the SceneHost helpers Prefab, Node, Fields, Objects and Set, so the
 * popup or panel finds its serialized fields filled. Analytics events, plugin log calls, debug
 * store mode and purchase approval are process-wide, so the constructor and Dispose reset them
 * around every test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeltaDNA;
using Game.Schedule;
using Game.SaveModule;
using Game.Task;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZenmeNia;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so the constructor and
    /// Dispose run around every single test.
    /// </summary>
    public class TasksTests : IDisposable
    {
        /// <summary>
        /// Clears the recorded analytics events and plugin log calls, so the Assert.Contains checks
        /// on them see only what the current test produced.
        /// </summary>
        public TasksTests()
        {
            DDNA.Events.Clear();
            TabTale.Plugins.PSDK.PsdkLog.Calls.Clear();
        }

        /// <summary>
        /// Turns debug store mode and purchase approval back off, because both live on shared
        /// singletons and would leak into the next test. CheckNoEngineExceptions is called last, so
        /// that check applies after every test.
        /// </summary>
        public void Dispose()
        {
            CocoDebugSettingsData.Instance.IsDebugStoreMode = false;
            TabTale.Plugins.PSDK.PSDKMgr.Instance.GetBillingService().ApprovePurchases = false;
            CheckNoEngineExceptions();
        }

        // J5: a used item ticks the matching target (saved), a cancel un-ticks it, CompleteTask marks the task.
        [Fact]
        public void UseItem_TicksTarget_CancelUnticks_CompleteTaskSignals()
        {
            GameHost.Boot();
            // SelectMission builds a mission whose task items follow the argument order. Here
            // TaskItemsList[0] is the BridalSaloon task and [1] is Venue, which later asserts rely
            // on.
            TaskSystem mission = SelectMission(TaskType.BridalSaloon, TaskType.Venue);
            TaskTargetItem target = new TaskTargetItem { TargetItem = "test_dress_target", IconName = "icon" };
            // The target is added to the live list after selection, and the later asserts on this
            // same object show that the use handler reads this list rather than a copy.
            mission.TaskItemsList[0].TaskTargetItems.Add(target);
            var cancelled = new List<TaskTargetItem>();
            // Listeners are attached before dispatching, so the counters and lists record exactly
            // the signals this test causes.
            GameHost.Get<CancelTargetItemSignal>().AddListener(cancelled.Add);
            int used = 0;
            GameHost.Get<TargetItemUsedSignal>().AddListener(() => used++);

            // A matching type plus target name ticks the target and fires TargetItemUsedSignal
            // once. The saved TaskRecordState file must then contain "Complete":true, so the state
            // is written at once, without a separate save call.
            GameHost.Get<UseItemSignal>().Dispatch(TaskType.BridalSaloon, "test_dress_target");
            Assert.True(target.Complete);
            Assert.Equal(1, used);
            string saved = File.ReadAllText(StateModel<TaskRecordData>.StatePath("TaskRecordState"));
            Assert.Contains("\"Complete\":true", saved);

            // The item name "cancel" reverses the tick, and the very same target object must reach
            // CancelTargetItemSignal exactly once.
            GameHost.Get<UseItemSignal>().Dispatch(TaskType.BridalSaloon, "cancel");
            Assert.False(target.Complete);
            Assert.Same(target, Assert.Single(cancelled));

            var completed = new List<TaskItem>();
            int updates = 0;
            GameHost.Get<TaskCompleteSignal>().AddListener(completed.Add);
            GameHost.Get<UpdateTaskSystemSignal>().AddListener(() => updates++);
            // CompleteTask marks only the task of the given type and fires one TaskCompleteSignal
            // and one UpdateTaskSystemSignal. The mission stays incomplete because its second task
            // is still open.
            GameHost.Get<GameTaskManager>().CompleteTask(TaskType.BridalSaloon);
            Assert.True(mission.TaskItemsList[0].TaskCompleteState);
            Assert.Single(completed);
            Assert.Equal(1, updates);
            Assert.False(mission.TaskComplete); // Venue is still open
        }

        // Rule: an item of a type the mission lacks, or with no mission chosen, changes nothing.
        [Fact]
        public void UseItem_WithoutMissionOrType_IsIgnored()
        {
            GameHost.Boot();
            // With no mission selected, both UseItem and CompleteTask must return quietly. The
            // empty EngineLoop.Exceptions check at the end covers these two calls as well.
            GameHost.Get<TaskRecordModel>().CurSelectTask = null;
            GameHost.Get<UseItemSignal>().Dispatch(TaskType.BridalSaloon, "x");
            GameHost.Get<GameTaskManager>().CompleteTask(TaskType.BridalSaloon);
            // The mission holds only a Venue task, so a BridalSaloon item has nothing to match and
            // the Venue task must stay open.
            TaskSystem mission = SelectMission(TaskType.Venue);
            GameHost.Get<UseItemSignal>().Dispatch(TaskType.BridalSaloon, "x");
            Assert.False(mission.TaskItemsList[0].TaskCompleteState);
            Assert.Empty(EngineLoop.Exceptions);
        }

        // J6: the next open task's scene is entered; a map task goes to the map with AutoOpenTaskType.
        [Fact]
        public void DoNextTaskLogic_RoutesToSceneOrMap()
        {
            GameHost.Boot();
            GameTaskManager manager = GameHost.Get<GameTaskManager>();
            GameGlobalData global = GameHost.Get<GameGlobalData>();
            // Task order is Venue, Cake, BridalSaloon. First call: Venue is the first open task
            // and a map task, so the scene becomes Map, AutoOpenTaskType is Venue and
            // CurStartTaskItem is that item. Second call: Cake is skipped as a bonus task and
            // BridalSaloon is entered as a DressUp scene, with AutoOpenTaskType cleared to None.
            TaskSystem mission = SelectMission(TaskType.Venue, TaskType.Cake, TaskType.BridalSaloon);

            manager.DoNextTaskLogic();
            Assert.Equal(CocoSceneID.Map, global.CurSceneID);
            Assert.Equal(TaskType.Venue, manager.AutoOpenTaskType);
            Assert.Same(mission.TaskItemsList[0], GameHost.Get<TaskRecordModel>().CurStartTaskItem);

            // Setting TaskCompleteState directly fires no signals. DoNextTaskLogic only reads this
            // flag to decide which task comes next.
            mission.TaskItemsList[0].TaskCompleteState = true;
            manager.DoNextTaskLogic();
            Assert.Equal(TaskType.None, manager.AutoOpenTaskType);
            Assert.Equal(CocoSceneID.DressUp, global.CurSceneID);
        }

        // Rule: a bonus task comes only after every regular task; nothing left goes to the map.
        [Fact]
        public void DoNextTaskLogic_BonusLast_ThenMap()
        {
            GameHost.Boot();
            GameTaskManager manager = GameHost.Get<GameTaskManager>();
            // Cake is listed first, yet DJs is chosen first because Cake is the bonus task. Cake
            // comes next once DJs is done. With both done, AutoOpenTaskType is None and the scene
            // goes to Map.
            TaskSystem mission = SelectMission(TaskType.Cake, TaskType.DJs);
            manager.DoNextTaskLogic();
            Assert.Equal(TaskType.DJs, manager.AutoOpenTaskType);
            mission.TaskItemsList[1].TaskCompleteState = true;
            manager.DoNextTaskLogic();
            Assert.Equal(TaskType.Cake, manager.AutoOpenTaskType);
            mission.TaskItemsList[0].TaskCompleteState = true;
            manager.DoNextTaskLogic();
            Assert.Equal(TaskType.None, manager.AutoOpenTaskType);
            Assert.Equal(CocoSceneID.Map, GameHost.Get<GameGlobalData>().CurSceneID);
        }

        // J7: finishing a mission saves score and counters, reports it, and moves the schedule on.
        [Fact]
        public void CompleteCurMission_SavesCountersAndAdvancesSchedule()
        {
            GameHost.Boot();
            GameTaskManager manager = GameHost.Get<GameTaskManager>();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            ScheduleManager schedule = GameHost.Get<ScheduleManager>();
            // The starting day is kept so the advance can be checked as day + 1. The assert below
            // fixes the precondition that the schedule starts with one mission for the day.
            int day = save.ScheduleData.CurDayNum;
            Assert.Equal(1, schedule.GetCurMissionCount());
            TaskSystem mission = TodayMission();
            // A distinctive missionID lets the missionComplete event assert prove that the event
            // belongs to this mission.
            mission.missionID = 7;
            GameHost.Get<TaskRecordModel>().CurSelectTask = mission;
            int scheduleUpdates = 0;
            GameHost.Get<ScheduleUpdateSignal>().AddListener(() => scheduleUpdates++);

            // 30 XP added before completion becomes both ScoreNum and CurLevelXpNum, and
            // TotalCompleteNum goes from 0 to 1. The social service call must carry that same 30.
            manager.AddXpValue(30);
            // Completion marks the mission, clears CurSelectTask, advances the schedule day, and
            // fires exactly one ScheduleUpdateSignal.
            manager.CompleteCurMission();

            Assert.True(mission.MissionComplete);
            Assert.Null(GameHost.Get<TaskRecordModel>().CurSelectTask);
            Assert.Equal(30, save.LevelData.ScoreNum);
            Assert.Equal(30, save.LevelData.CurLevelXpNum);
            Assert.Equal(1, save.LevelData.TotalCompleteNum);
            Assert.Equal(day + 1, save.ScheduleData.CurDayNum);
            Assert.Equal(1, scheduleUpdates);
            Assert.Contains(DDNA.Events, e => e.Name == "missionComplete" && (int)e.Params["missionID"] == 7);
            // The levelUp event name is "WeddingDay" followed by the new day number, so a start on
            // day 1 expects "WeddingDay2".
            Assert.Contains(DDNA.Events, e => e.Name == "levelUp" && (string)e.Params["levelUpName"] == "WeddingDay" + (day + 1));
            Assert.Contains(TabTale.Plugins.PSDK.PsdkLog.Calls, c => c.Service == "Social" && c.Args.Contains(30));

            // Restart reloads from disk, so matching values here show that CompleteCurMission
            // saved score and day instead of only changing memory.
            GameHost.Restart();
            Assert.Equal(30, GameHost.Get<GameSaveModule>().LevelData.ScoreNum);
            Assert.Equal(day + 1, GameHost.Get<GameSaveModule>().ScheduleData.CurDayNum);
        }

        /// <summary>
        /// Builds the four prefabs the schedule popup loads by name: day card, mission card, banner
        /// and the popup itself. Each one gets the serialized fields its component reads, filled by
        /// field name. It must run before ShowPopup("Schedule").
        /// </summary>
        private static void SchedulePrefabs()
        {
            ScheduleItem day = Prefab("scheduleItem").AddComponent<ScheduleItem>();
            Fields<Text>(day, "_title");
            Fields<Image>(day, "_bgImage", "_titleBg");
            Objects(day, "_missionGrid", "_bannerGrid", "_todadyTip", "_stickGroup");
            Transform sticks = Get<Transform>(day, "_stickGroup");
            // Adds four stick nodes, created inactive under _stickGroup, for the day card to
            // switch on.
            for (int i = 0; i < 4; i++) Node("stick" + i, sticks).SetActive(false);

            MissionItem mission = Prefab("missionItem").AddComponent<MissionItem>();
            Fields<Text>(mission, "_customName");
            Fields<Image>(mission, "_bgImage");
            Fields<CocoUITweenScaleButton>(mission, "_button");
            Objects(mission, "_completeTip", "_completeBg");

            BannerItem banner = Prefab("bannerItem").AddComponent<BannerItem>();
            Fields<Image>(banner, "_bgImage", "_iconImage");
            Fields<Text>(banner, "_describe");

            SchedulePopup popup = Prefab("Schedule").AddComponent<SchedulePopup>();
            Objects(popup, "_dayGrid");
            // The end tip is built as a child of the popup and wired into its _endTip field, which
            // the day-text assert reads back.
            ScheduleEndTip end = Node<ScheduleEndTip>("endTip", popup.transform);
            Fields<Text>(end, "_dayText", "_tipText");
            Set(popup, "_endTip", end);
        }

        // J8: the calendar shows the cycle's day cards; tapping today's open mission sends MeetingSignal.
        [Fact]
        public void SchedulePopup_ShowsDays_TodayMissionSendsMeeting()
        {
            BootIntoScene(CocoSceneID.Map);
            EngineLoop.RunFrames(2);
            SchedulePrefabs();
            ScheduleData data = GameHost.Get<ScheduleManager>().ScheduleData;

            // The popup name matches the prefab name built above. Three frames let it build one
            // card per schedule element before Items is read.
            CocoMainController.ShowPopup("Schedule");
            EngineLoop.RunFrames(3);
            SchedulePopup popup = SchedulePopup.Instane;
            Assert.NotNull(popup);
            Assert.Equal(data.ScheduleElements.Count, popup.Items.Count);
            Assert.Equal("Day 1", Get<Text>(popup.Items[0], "_title").text);
            // The end tip shows the schedule's EndDay with the same "Day " prefix as the first
            // card's "Day 1".
            Assert.Equal("Day " + data.EndDay, Get<Text>(Get<ScheduleEndTip>(popup, "_endTip"), "_dayText").text);
            Assert.NotEmpty(popup.Items[1].GetComponentsInChildren<BannerItem>()); // day 2 has its banner

            TaskSystem sent = null;
            GameHost.Get<MeetingSignal>().AddListener(t => sent = t);
            // A mission on day 2 is not today's, so clicking it must send no MeetingSignal.
            // Today's card sends TodayMission and the popup instance is gone one frame later.
            MissionItem future = popup.Items[1].GetComponentInChildren<MissionItem>();
            Click(Get<CocoUITweenScaleButton>(future, "_button"));
            Assert.Null(sent);
            MissionItem today = popup.Items[0].GetComponentInChildren<MissionItem>();
            Click(Get<CocoUITweenScaleButton>(today, "_button"));
            Assert.Same(TodayMission(), sent);
            EngineLoop.RunFrames(1);
            Assert.Null(SchedulePopup.Instane);
        }

        // J9: the task panel lists today's open missions; Meet picks one for the meeting.
        [Fact]
        public void TaskPanel_ListsOpenMissions_MeetSelects()
        {
            BootIntoScene(CocoSceneID.Map);
            EngineLoop.RunFrames(2);
            TaskCardPrefabs();
            // TaskPanel comes from SceneHost and takes null here. After two frames its grid must
            // hold exactly one card, bound to today's mission.
            TaskPanelControl panel = TaskPanel(null);
            EngineLoop.RunFrames(2);
            Transform grid = Get<Transform>(panel, "_grid");
            TaskSystemItemControl card = Assert.Single(grid.GetComponentsInChildren<TaskSystemItemControl>());
            TaskSystem mission = TodayMission();
            Assert.Same(mission, card.ItemInfo);

            panel.Show();
            // One second is run after Show before the Meet click. The click selects the mission,
            // sets the map to Meeting, and logs missionStarted with missionID 1.
            EngineLoop.RunSeconds(1);
            Click(Get<GameUINormalButton>(card, "_meetButton"));
            Assert.Same(mission, GameHost.Get<TaskRecordModel>().CurSelectTask);
            Assert.Equal(MeetingState.Meeting, GameHost.Get<MapSceneData>().CurMeetingState);
            Assert.Equal(1, mission.missionID);
            Assert.Contains(DDNA.Events, e => e.Name == "missionStarted" && (int)e.Params["missionID"] == 1);
        }

        // Rule: a card shows at most three slots; with five tasks, two icons and "+3".
        [Fact]
        public void TaskCard_FiveTasks_TwoIconsAndPlusThree()
        {
            GameHost.Boot();
            TaskCardPrefabs();
            Transform parent = Node("grid").transform;
            TaskSystem mission = TodayMission();
            // Replaces the mission with five tasks. A card has three slots: two icons plus a
            // counter for the rest, 5 - 2 = 3, so it shows "+3".
            mission.TaskItemsList = new[] { TaskType.BridalSaloon, TaskType.GroomSaloon, TaskType.Venue, TaskType.DJs, TaskType.Cake }
                .Select(t => new TaskItem(t)).ToList();
            TaskSystemItemControl card = TaskSystemItemControl.CreateItem(parent, mission, null);
            Transform slots = Get<Transform>(card, "_grid");
            Assert.Equal(2, slots.GetComponentsInChildren<WantitemTip>().Length);
            WantItemNumTip extra = Assert.Single(slots.GetComponentsInChildren<WantItemNumTip>());
            Assert.Equal("+3", Get<Text>(extra, "_text").text);
        }

        /// <summary>
        /// Builds the want-item and task-element prefabs first, then the meeting panel under a
        /// Canvas node that carries CanvasBounds.
        /// </summary>
        private static MeetingPanelControl CreateMeetingPanel()
        {
            WantItemPrefabs();
            TaskElementPrefabs();
            return MeetingPanel(Node<CanvasBounds>("Canvas").transform);
        }

        // J10: the meeting panel shows the couple's task cards; a map card opens its screen, a scene card enters it.
        [Fact]
        public void MeetingPanel_TaskCards_OpenScreenOrScene()
        {
            BootIntoScene(CocoSceneID.Map);
            EngineLoop.RunFrames(2);
            MeetingPanelControl panel = CreateMeetingPanel();
            // The mission is selected after the panel exists but before ShowUIWithAnim, so the
            // cards are built from it when the panel shows.
            TaskSystem mission = SelectMission(TaskType.GroomSaloon, TaskType.Venue, TaskType.Cake);
            panel.ShowUIWithAnim();
            EngineLoop.RunSeconds(1);
            TaskElement[] cards = Get<HorizontalLayoutGroup>(panel, "_taskElementsLayout").GetComponentsInChildren<TaskElement>();
            Assert.Equal(3, cards.Length);
            // The third card, Cake, is the bonus type BounsTaskElement and starts locked with its
            // _lockTip shown.
            BounsTaskElement cake = Assert.IsType<BounsTaskElement>(cards[2]);
            Assert.True(cake.IsLock);
            Assert.True(Get<GameObject>(cake, "_lockTip").activeSelf);

            var opened = new List<TaskType>();
            GameHost.Get<ScreenTaskOpenSignal>().AddListener(opened.Add);
            // The Venue card is a map task: it fires ScreenTaskOpenSignal with Venue only and
            // becomes CurStartTaskItem. The GroomSaloon card instead enters the DressUp scene.
            Click(cards[1]);
            Assert.Equal(new[] { TaskType.Venue }, opened);
            Assert.Same(mission.TaskItemsList[1], GameHost.Get<TaskRecordModel>().CurStartTaskItem);
            Click(cards[0]);
            Assert.Equal(CocoSceneID.DressUp, GameHost.Get<GameGlobalData>().CurSceneID);
        }

        // Rule: buying the bonus task's pack lifts the lock at once (the store's update signal).
        [Fact]
        public void BonusCard_UnlocksWhenPackBought()
        {
            BootIntoScene(CocoSceneID.Map);
            EngineLoop.RunFrames(2);
            MeetingPanelControl panel = CreateMeetingPanel();
            SelectMission(TaskType.BridalSaloon, TaskType.Cake);
            panel.ShowUIWithAnim();
            EngineLoop.RunSeconds(1);
            BounsTaskElement cake = panel.GetComponentInChildren<BounsTaskElement>();
            Assert.True(cake.IsLock);
            // Purchase approval must be on for Buy to succeed. Dispose switches it off again. Two
            // frames later the same card object must report unlocked.
            TabTale.Plugins.PSDK.PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            GameHost.Get<GameGlobalData>().StoreControl.Buy(CocoStoreID.Cake);
            EngineLoop.RunFrames(2);
            Assert.False(cake.IsLock);
        }

        // J11: the task tip shows the current scene's task for the chosen role, ticks on use, and hides.
        [Fact]
        public void TaskTip_ShowsSceneTask_TicksAndHides()
        {
            GameHost.Boot();
            TaskSystem mission = SelectMission(TaskType.BridalSaloon, TaskType.GroomSaloon);
            mission.TaskItemsList[0].TaskTargetItems.Add(new TaskTargetItem { TargetItem = "veil_01", IconName = "i1" });
            mission.TaskItemsList[0].TaskTargetItems.Add(new TaskTargetItem { TargetItem = "shoes_02", IconName = "i2" });
            // With the scene set to DressUp and the argument true, GetCurSceneTaskItem is expected
            // to return the first task, the BridalSaloon item.
            GameHost.Get<GameGlobalData>().CurSceneID = CocoSceneID.DressUp;
            WantItemPrefabs();
            // The tip prefab is named "taskTipitem" and has a _completeTip object plus a
            // WantitemTip child wired as _itemTip.
            TaskTip tipPrefab = Prefab("taskTipitem").AddComponent<TaskTip>();
            Objects(tipPrefab, "_completeTip");
            Set(tipPrefab, "_itemTip", Node<WantitemTip>("item", tipPrefab.transform));
            TaskTipControl control = Node<TaskTipControl>("TaskTip");

            TaskItem task = GameHost.Get<GameTaskManager>().GetCurSceneTaskItem(true);
            Assert.Same(mission.TaskItemsList[0], task);
            // ShowTip makes one tip per target item, two here. After half a second the first tip's
            // tick is still hidden until "veil_01" is used.
            control.ShowTip(task);
            EngineLoop.RunSeconds(0.5f);
            Assert.Equal(2, control.Tips.Count);
            GameObject done = Get<GameObject>(control.Tips[0], "_completeTip");
            Assert.False(done.activeSelf);
            GameHost.Get<UseItemSignal>().Dispatch(TaskType.BridalSaloon, "veil_01");
            Assert.True(done.activeSelf);

            bool hidden = false;
            // Hide runs the callback after its half-second wait and leaves the control's
            // GameObject inactive.
            control.Hide(() => hidden = true);
            EngineLoop.RunSeconds(0.5f);
            Assert.True(hidden);
            Assert.False(control.gameObject.activeSelf);
        }

        /// <summary>
        /// The root stays inactive while the component is added and its Text fields filled. Unity
        /// holds back Awake and OnEnable until activation, so they see the wired fields.
        /// </summary>
        private static ScorePanleControl CreateHud()
        {
            GameObject root = Node("ScorePanel");
            root.SetActive(false);
            ScorePanleControl hud = root.AddComponent<ScorePanleControl>();
            Fields<Text>(hud, "_levelText", "_ScoreText", "_scoreTip", "_rankLevel");
            root.SetActive(true);
            return hud;
        }

        // J12: the HUD shows level, rank and score and counts up; the level-up popup shows the level and updates the HUD on close.
        [Fact]
        public void ScorePanel_CountsUp_LevelUpPopupUpdatesLevel()
        {
            GameHost.Boot();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            ScorePanleControl hud = CreateHud();
            EngineLoop.RunFrames(2);
            Assert.Equal("1", Get<Text>(hud, "_levelText").text);
            // A fresh save starts at level 1, rank text "50th" and score 0.
            Assert.Equal("50th", Get<Text>(hud, "_rankLevel").text);
            Assert.Equal("0", Get<Text>(hud, "_ScoreText").text);

            // 40 points count up over time rather than jump. Half a second in, the value is
            // strictly between 1 and 39; a second later it reads 40.
            GameHost.Get<AddScoreSignal>().Dispatch(40);
            EngineLoop.RunSeconds(0.5f);
            int mid = int.Parse(Get<Text>(hud, "_ScoreText").text);
            Assert.InRange(mid, 1, 39);
            EngineLoop.RunSeconds(1);
            Assert.Equal("40", Get<Text>(hud, "_ScoreText").text);

            LevelUpEffectPopup levelUp = Prefab("LevelUp").AddComponent<LevelUpEffectPopup>();
            Fields<Text>(levelUp, "_levelNum");
            Objects(levelUp, "_hidePos", "_heart");
            // LevelNum is raised to 3 before the popup opens. The popup shows 3 at once while the
            // HUD stays at 1 until the popup closes. Assert.False(popup) uses Unity's
            // object-to-bool check, which is false once the object is destroyed.
            save.LevelData.LevelNum = 3;
            LevelUpEffectPopup popup = (LevelUpEffectPopup)CocoMainController.ShowPopup("LevelUp");
            EngineLoop.RunFrames(2);
            Assert.Equal("3", Get<Text>(popup, "_levelNum").text);
            Assert.Equal("1", Get<Text>(hud, "_levelText").text);
            EngineLoop.RunSeconds(3.5f);
            Assert.False(popup);
            Assert.Equal("3", Get<Text>(hud, "_levelText").text);
        }

        // J13: the HUD countdown, over once the last offer's time is out, runs again when the offer is re-armed, while
        // nothing is bought, and hides once the full version is; the popup shows the time left.
        [Fact]
        public void SpecialOffer_CountdownUntilBought()
        {
            GameHost.Boot();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            save.SpecialInfo.CanShow = true;
            // SaveTime is set to nine days ago plus 3 seconds, in "yyyy-MM-dd HH:mm:ss" form, so
            // the nine-day mark passes about 3 seconds into the test. SaveState and Restart make
            // startup read it.
            save.SpecialInfo.SaveTime = DateTime.Now.AddDays(-9).AddSeconds(3).ToString("yyyy-MM-dd HH:mm:ss");
            save.SaveState();
            GameHost.Restart();
            GameObject root = Node("SpecialOff");
            // Same inactive-then-activate wiring as CreateHud, so the component starts with its
            // fields in place.
            root.SetActive(false);
            SpecialOffState state = root.AddComponent<SpecialOffState>();
            Fields<Text>(state, "_hours", "_tips", "_minutes");
            root.SetActive(true);
            EngineLoop.RunFrames(2);
            Assert.False(root.activeSelf);
            EngineLoop.RunSeconds(5); // re-armed: 2 days left
            Assert.True(root.activeSelf);
            // After re-arming, two days are left, which is 48 hours. The text may read 47 once a
            // second has passed, so either value is accepted.
            Assert.Contains(Get<Text>(state, "_hours").text, new[] { "47", "48" });

            SpecialOfferControl offer = Prefab("Store_Special").AddComponent<SpecialOfferControl>();
            Fields<Text>(offer, "_countDownTime", "_allItemText");
            CocoGenericPopupBase popup = CocoMainController.ShowPopup("Store_Special");
            EngineLoop.RunFrames(2);
            // The store popup shows the same window as hours and minutes, starting at "47:59".
            Assert.StartsWith("47:59", Get<Text>(popup, "_countDownTime").text);

            TabTale.Plugins.PSDK.PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            // Buying FullVersion must hide the HUD countdown within two frames.
            GameHost.Get<GameGlobalData>().StoreControl.Buy(CocoStoreID.FullVersion);
            EngineLoop.RunFrames(2);
            Assert.False(root.activeSelf);
        }

        // Rule: the offer window (2 to 9 days after SaveTime) waits out the rest in seconds; past 9 days it re-arms without showing.
        [Fact]
        public void SpecialOffer_ResetWindow()
        {
            GameHost.Boot();
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            save.SpecialInfo.CanShow = true;
            // Five seconds before the nine-day mark, nothing fires at 2 seconds. By 6 seconds
            // exactly one UpdateSpecialOff has fired, and SaveTime has been reset to within the
            // last minute.
            save.SpecialInfo.SaveTime = DateTime.Now.AddDays(-9).AddSeconds(5).ToString("yyyy-MM-dd HH:mm:ss");
            save.SaveState();
            GameHost.Restart();
            int shown = 0;
            GameHost.Get<UpdateSpecialOff>().AddListener(() => shown++);
            EngineLoop.RunSeconds(2);
            Assert.Equal(0, shown);
            EngineLoop.RunSeconds(4);
            Assert.Equal(1, shown);
            Assert.True(CCTool.StringConverToDateTime(GameHost.Get<GameSaveModule>().SpecialInfo.SaveTime) > DateTime.Now.AddMinutes(-1));

            // Ten days ago is past the window, so on restart SaveTime is re-armed to about now
            // within one second.
            GameHost.Get<GameSaveModule>().SpecialInfo.SaveTime = DateTime.Now.AddDays(-10).ToString("yyyy-MM-dd HH:mm:ss");
            GameHost.Get<GameSaveModule>().SaveState();
            GameHost.Restart();
            EngineLoop.RunSeconds(1);
            Assert.True(CCTool.StringConverToDateTime(GameHost.Get<GameSaveModule>().SpecialInfo.SaveTime) > DateTime.Now.AddMinutes(-1));
        }

        /// <summary>
        /// Builds the TaskCanvas and TaskDebug prefabs with all the buttons, texts, scrollbar and
        /// slider the console reads. There is one create button holding a single Venue type button,
        /// wired into m_TaskCrateButton. It must run before GameHost.Start, and again after each
        /// Clean.
        /// </summary>
        private static void DebugPrefabs()
        {
            TaskCanvas canvas = Prefab("TaskCanvas").AddComponent<TaskCanvas>();
            Objects(canvas, "_tipRoot", "_debugRoot");
            TaskDebug debug = Prefab("TaskDebug").AddComponent<TaskDebug>();
            Fields<Button>(debug, "_panelButton", "_deletedTaskButton", "_completetaskButton", "_clearLog", "_CurTask");
            Objects(debug, "_mainPanel");
            Fields<Text>(debug, "_contentText", "_lvInfo");
            Fields<Scrollbar>(debug, "_scrollbar");
            Fields<Slider>(debug, "_slider");
            TestTaskCreateButton create = Node<TestTaskCreateButton>("create", debug.transform);
            Objects(create, "m_Root");
            Fields<Text>(create, "m_Info");
            TestTeskTypeButton type = Node<TestTeskTypeButton>("venue", Get<Transform>(create, "m_Root"));
            type.type = TaskType.Venue;
            Set(debug, "m_TaskCrateButton", create);
        }

        // J14: the debug console exists only in debug store mode; it completes, reports, levels and creates tasks.
        [Fact]
        public void TaskDebug_OnlyInDebugStoreMode_DrivesTasks()
        {
            // The first start, with debug store mode off, must create no TaskDebug. Then the mode
            // is turned on, the host cleaned with GameHost.DataPath, the prefabs rebuilt and
            // started again.
            GameHost.Clean();
            DebugPrefabs();
            GameHost.Start();
            Assert.Null(UnityEngine.Object.FindObjectOfType<TaskDebug>());

            CocoDebugSettingsData.Instance.IsDebugStoreMode = true;
            GameHost.Clean(GameHost.DataPath);
            DebugPrefabs();
            GameHost.Start();
            TaskDebug debug = UnityEngine.Object.FindObjectOfType<TaskDebug>();
            Assert.NotNull(debug);
            GameSaveModule save = GameHost.Get<GameSaveModule>();
            TaskRecordModel record = GameHost.Get<TaskRecordModel>();

            int levelUps = 0;
            GameHost.Get<LevelUpSignal>().AddListener(() => levelUps++);
            // Setting the slider to 0.5 must put LevelNum at 15 and fire LevelUpSignal exactly
            // once.
            Get<Slider>(debug, "_slider").value = 0.5f;
            Assert.Equal(15, save.LevelData.LevelNum);
            Assert.Equal(1, levelUps);

            TestTaskCreateButton create = Get<TestTaskCreateButton>(debug, "m_TaskCrateButton");
            // Click create, pick the Venue type, click create again: the new mission holds only a
            // Venue task and becomes CurSelectTask.
            Click(create);
            Click(create.GetComponentInChildren<TestTeskTypeButton>());
            Click(create);
            TaskSystem mission = record.CurSelectTask;
            Assert.Equal(new[] { TaskType.Venue }, mission.TaskItemsList.Select(t => t.TaskType));

            // _completetaskButton acts on CurStartTaskItem, so that is set first. _CurTask writes
            // "taskType:Venue" into the content text, and _deletedTaskButton leaves the mission
            // marked complete.
            record.CurStartTaskItem = mission.TaskItemsList[0];
            Get<Button>(debug, "_completetaskButton").onClick.Invoke();
            Assert.True(mission.TaskItemsList[0].TaskCompleteState);
            Get<Button>(debug, "_CurTask").onClick.Invoke();
            Assert.Contains("taskType:Venue", Get<Text>(debug, "_contentText").text);
            Get<Button>(debug, "_deletedTaskButton").onClick.Invoke();
            Assert.True(mission.MissionComplete);
        }
    }
}
