/*
 * Checks the office map and the scene flow around it. One test walks the meeting states from the
 * lobby through task selection, meeting and a task screen and back again. Another runs repeated
 * weddings through WeddingThenPopupQueue and reads the order of the popups that follow each one.
 * The rest check scene entry and module binding, background music across scenes, the
 * scene-switcher dropdown, the Spa scene lock with its purchase, and the store's debug button.
 * Dispose checks after every test that the engine recorded no exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cinemachine;
using Game.SaveModule;
using Game.Task;
using Game.Wedding;
using TabTale;
using TabTale.Plugins.PSDK;
using TabTale.Publishing;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Xunit;
using static Game.Tests.SceneHost;

namespace Game.Tests
{
    /// <summary>Area map: office hub, after-wedding queue, scene navigation, scene lock and store (J22-J25).</summary>
    public class MapTests : IDisposable
    {
        public void Dispose()
        {
            CheckNoEngineExceptions();
        }

        [Fact]
        public void J22_Office_SelectTask_Meeting_Screen_Back_ReturnResumesMeeting()
        {
            // The map scene object is built by hand after the scene is entered, and one second
            // lets it settle in the Start meeting state.
            BootIntoScene(CocoSceneID.Map);
            MapSceneManager map = CreateMap();
            EngineLoop.RunSeconds(1f);
            MapSceneData data = GameHost.Get<MapSceneData>();
            Assert.Equal(MeetingState.Start, data.CurMeetingState);
            Assert.True(GameHost.Get<GameRoleStateModel>().IsIntroFinished);
            // The lobby's "taskNum" label shows the schedule's current mission count as plain
            // text.
            Assert.Equal(GameHost.Get<ScheduleManager>().GetCurMissionCount().ToString(), map.GetComponentsInChildren<Text>().First(t => t.name == "taskNum").text);

            // TaskTip: mission selection, the camera blends to the task pose and the task panel slides in.
            Click(map.GetComponentsInChildren<CocoUINormalButton>().First(b => b.name == "TaskTip"));
            Assert.Equal(MeetingState.SelectTask, data.CurMeetingState);
            // The virtual camera with the higher priority takes over, so 1 against 0 means the
            // task pose wins the blend.
            Assert.Equal(1, Get<CinemachineVirtualCamera>(map, "_selectTaskPos").Priority);
            Assert.Equal(0, Get<CinemachineVirtualCamera>(map, "_normalStateCameraPos").Priority);
            EngineLoop.RunSeconds(3f);
            TaskPanelControl tasks = Get<TaskPanelControl>(map, "_taskPanelControl");
            Assert.True(tasks.IsShow);
            // The designer idles: two standbys, then a pose (DesingerAnimdata).
            var designerClips = Get<CocoRoleEntity>(map, "_designer").Animation.PlayedAnimations.Select(a => a.AnimName).ToList();
            Assert.Equal(new[] { "standby01", "standby01", "standby01" }, designerClips.Take(3));
            // The fourth clip is picked at random from the pose set, so any of the three names is
            // accepted.
            Assert.Contains(designerClips[3], new[] { "standby02", "pose02", "pose03" });

            // A mission is met: Meeting, the couple comes and the meeting panel shows.
            Game.Task.TaskSystem mission = GameHost.Get<ScheduleManager>().GetCurDayMission()[0];
            // Dispatching the signal with the day's first mission stands in for choosing that
            // mission in the panel.
            GameHost.Get<MeetingSignal>().Dispatch(mission);
            EngineLoop.RunSeconds(3f);
            Assert.Equal(MeetingState.Meeting, data.CurMeetingState);
            MeetingPanelControl meeting = Get<MeetingPanelControl>(map, "_meetingPanelControl");
            Assert.True(meeting.gameObject.activeSelf);
            CocoRoleEntity girl = GameHost.Get<GameCoupleControl>().Girl;
            Assert.True(girl.gameObject.activeSelf);
            Assert.IsType<ClientAnimData>(girl.Animation.AnimationData);
            Assert.Contains(AnimationConfig.STANDBY_CLIENT01, girl.Animation.PlayedAnimations);

            // A task's screen opens over the hidden meeting panel; Back closes it and the meeting resumes.
            GameHost.Get<ScreenTaskOpenSignal>().Dispatch(Game.Task.TaskType.Venue);
            EngineLoop.RunSeconds(1f);
            Assert.Equal(MeetingState.Screen, data.CurMeetingState);
            Assert.False(meeting.gameObject.activeSelf);
            Assert.NotNull(map.GetComponentInChildren<WeddingSelectVenueView>());
            // Back first closes the open screen only; the meeting state and its panel come back.
            GameHost.Get<BackButtonService>().HandleBackButton();
            EngineLoop.RunSeconds(1f);
            Assert.Null(map.GetComponentInChildren<WeddingSelectVenueView>());
            Assert.Equal(MeetingState.Meeting, data.CurMeetingState);
            Assert.True(meeting.gameObject.activeSelf);

            // Back in the meeting goes back to mission selection, and once more to the lobby.
            GameHost.Get<BackButtonService>().HandleBackButton();
            EngineLoop.RunSeconds(3f);
            Assert.Equal(MeetingState.SelectTask, data.CurMeetingState);
            GameHost.Get<BackButtonService>().HandleBackButton();
            EngineLoop.RunSeconds(3f);
            Assert.Equal(MeetingState.Start, data.CurMeetingState);

            // A level-up in the lobby opens the level-up popup.
            GameHost.Get<Game.Task.LevelUpSignal>().Dispatch();
            // The popup is looked up by name straight after the dispatch, with no frames run, so
            // it is created in the same call.
            Assert.Contains(CocoMainController.Canvas_UI.GetComponentsInChildren<CocoGenericPopupBase>(), p => p.name == "LevelUp");

            // Coming back from a dressing scene resumes the meeting.
            CocoMainController.EnterScene(CocoSceneID.DressUp);
            CocoMainController.EnterScene(CocoSceneID.Map);
            CreateMap();
            EngineLoop.RunFrames(2);
            Assert.Equal(MeetingState.Meeting, GameHost.Get<MapSceneData>().CurMeetingState);
        }

        /// <summary>A wedding of one done DJ task (10 points) ends: back in the office the result plays, its close and
        /// the card's tap are tapped, and the popups that follow are closed as they come; gives their keys in order.</summary>
        private static string[] WeddingThenPopupQueue()
        {
            // The DJ task and its only target are both marked done, so the ended wedding scores
            // that task.
            TaskItem dj = TaskWithTarget(TaskType.DJs, new TaskTargetItem { TargetItem = "choose_dj_01", Complete = true });
            dj.TaskCompleteState = true;
            TaskSystem mission = SelectMission(dj);
            // ReturnToOffice plays the result in the office, and CloseResult taps its close and
            // the card.
            CloseResult(ReturnToOffice(new WeddingResultData { roleName = mission.CustomerKey, taskData = mission }));
            var keys = new List<string>();
            // Each pass reads the topmost queued popup, records its key, closes it, then runs two
            // frames so the next popup can appear. The loop ends when no popup is left. A popup
            // that never leaves after its close would keep the loop running forever.
            for (CocoGenericPopupBase popup; (popup = CocoMainController.Canvas_UI.GetComponentInChildren<CocoGenericPopupBase>()) != null; EngineLoop.RunFrames(2))
            {
                keys.Add(popup.PopupKey);
                popup.CloseBtnClick();
            }
            return keys.ToArray();
        }

        [Fact]
        public void J23_AfterWedding_FtueEnds_ThenSpecialOfferOnce_ThenRateUsEveryThirdClose()
        {
            GameHost.Boot();
            GameRoleLevelData level = GameHost.Get<GameSaveModule>().LevelData;
            // Keeps the notification log's count from before the first wedding, so the check below
            // looks only at entries added by it.
            int notifications = PsdkLog.Find("Notifications").Count;

            // The first wedding adds its score as XP, ends the FTUE and, after the schedule, registers notifications.
            Assert.Equal(new[] { "Schedule" }, WeddingThenPopupQueue());
            Assert.Equal(10, level.CurLevelXpNum);
            Assert.Equal(10, level.ScoreNum);
            Assert.True(GameHost.Get<GameRoleStateModel>().IsFtueFinished);
            Assert.True(PsdkLog.Find("Notifications").Count > notifications);

            // Next: the special offer, once, saved.
            Assert.Equal(new[] { "Schedule", "Store_Special" }, WeddingThenPopupQueue());
            Assert.True(GameHost.Get<GameSaveModule>().SpecialInfo.HaveShow);

            // Then rate-us after the rank, and not again before three more weddings.
            Assert.Equal(new[] { "Rank", "Panel_RateUSPop" }, WeddingThenPopupQueue());
            Assert.Equal(new[] { "Rank" }, WeddingThenPopupQueue());
            Assert.Equal(new[] { "Rank" }, WeddingThenPopupQueue());
            Assert.Equal(new[] { "Rank", "Panel_RateUSPop" }, WeddingThenPopupQueue());
        }

        [Fact]
        public void J24_EnterScene_SwapsModules_MovesSceneIds_SendsLoadingStart()
        {
            GameHost.Boot();
            CocoSceneID loading = CocoSceneID.None;
            // The listener records the scene id sent when loading starts, so the Map entry below
            // can be checked.
            GameHost.Get<CocoSceneLoadingStartSignal>().AddListener(id => loading = id);
            CocoMainController.EnterScene(CocoSceneID.Map);
            Assert.IsType<MapSceneModule>(CocoMainController.Instance.CurSceneModule);
            Assert.True(CocoRoot.Binder.IsBound(typeof(MapSceneData)));
            Assert.Equal(CocoSceneID.Map, loading);

            // Moving on to Intro shifts Map into FrontSceneID and unbinds the map's data, which
            // was bound only while Map was current.
            CocoMainController.EnterScene(CocoSceneID.Intro);
            GameGlobalData global = GameHost.Get<GameGlobalData>();
            Assert.Equal(CocoSceneID.Intro, global.CurSceneID);
            Assert.Equal(CocoSceneID.Map, global.FrontSceneID);
            Assert.False(CocoRoot.Binder.IsBound(typeof(MapSceneData)));
        }

        private static GameGenericSceneBase CreateScene()
        {
            // Creates the generic scene component on a new object; two frames run its start-up.
            GameGenericSceneBase scene = Node<GameGenericSceneBase>("Scene");
            EngineLoop.RunFrames(2);
            return scene;
        }

        [Fact]
        public void J24_SceneMusic_NotRestartedForSameClip_ResumedAfterAd_CompleteGoesOn()
        {
            BootIntoScene(CocoSceneID.Map);
            CreateScene();
            Assert.Equal("bgm/dream_wedding_planner_map_dressup_music", CocoAudio.CurBgMusicID);
            Assert.NotNull(GameSoundControl.Instance);
            AudioSource music = GameSoundControl.Instance.audio;
            EngineLoop.RunSeconds(3f);
            float playedFor = music.time;
            Assert.True(playedFor > 0f);
            // The music plays at full volume, compared to two decimal places.
            Assert.Equal(1f, music.volume, 2);

            // DressUp has the same music: it goes on.
            CocoMainController.EnterScene(CocoSceneID.DressUp);
            GameGenericSceneBase scene = CreateScene();
            Assert.True(music.isPlaying);
            // The clip's time did not go back, so the same clip was not restarted when DressUp's
            // music was set.
            Assert.True(music.time >= playedFor);

            // An ad location closes: the music starts again.
            GameHost.Get<LocationClosedSignal>().Dispatch(new LocationResult { location = ApplicationLocation.Other, sourceAssigned = true });
            // Closing an ad location clears the current music id at once; two frames later the
            // same track is set again.
            Assert.Null(CocoAudio.CurBgMusicID);
            EngineLoop.RunFrames(2);
            Assert.Equal("bgm/dream_wedding_planner_map_dressup_music", CocoAudio.CurBgMusicID);

            // Resume refreshes the RV status two frames later.
            int refreshed = 0;
            GameHost.Get<UpdateRvStatusSignal>().AddListener(() => refreshed++);
            // OnApplicationPause is non-public, so it is called through reflection with false,
            // meaning resume. Three frames cover the refresh two frames later.
            typeof(GameGenericSceneBase).GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene, new object[] { false });
            EngineLoop.RunFrames(3);
            Assert.Equal(1, refreshed);

            // Complete goes to the next scene.
            CocoUINormalButton complete = Node<CocoUINormalButton>("complete", scene.transform);
            complete.ButtonID = CocoUIButtonID.Common_Complete;
            Click(complete);
            // Complete leaves DressUp for the next scene, which here is Map.
            Assert.Equal(CocoSceneID.Map, GameHost.Get<GameGlobalData>().CurSceneID);
        }

        [Fact]
        public void J24_SceneSwitcher_ListsScenesButCoverAndMap_EntersChosen()
        {
            GameHost.Boot();
            GameObject go = new GameObject("Switcher");
            Dropdown dropdown = go.AddComponent<Dropdown>();
            go.AddComponent<SimpleSceneSwitcher>();
            EngineLoop.RunFrames(1);
            string[] options = dropdown.options.Select(o => o.text).ToArray();
            // The first option is "None"; CoverPage and Map are left out of the list.
            Assert.Equal("None", options[0]);
            Assert.DoesNotContain("CoverPage", options);
            Assert.DoesNotContain("Map", options);
            Assert.Contains("Intro", options);

            // Setting the dropdown's value enters the chosen scene at once, with no frames run.
            dropdown.value = Array.IndexOf(options, "Intro");
            Assert.Equal(CocoSceneID.Intro, GameHost.Get<GameGlobalData>().CurSceneID);
        }

        [Fact]
        public void J25_Spa_LockedUntilBought_PopupCloseUnlocks()
        {
            BootIntoScene(CocoSceneID.Spa);
            GameGenericSceneBase scene = CreateScene();
            Assert.NotNull(ShownPopup("SceneLock"));
            // The scene's private lock flag is read through reflection.
            Assert.True(Get<bool>(scene, "m_SceneLock"));

            // Closed unpaid: still locked.
            ShownPopup("SceneLock").CloseBtnClick();
            EngineLoop.RunFrames(1);
            Assert.True(Get<bool>(scene, "m_SceneLock"));
            Assert.True(GameHost.Get<GameGlobalData>().IsSceneLock(CocoSceneID.Spa));

            // The player buys the Spa pack, then the store popup closes: the scene unlocks.
            PSDKMgr.Instance.GetBillingService().ApprovePurchases = true;
            GameHost.Get<CocoStoreControl>().Buy(CocoStoreID.Spa);
            Assert.False(GameHost.Get<GameGlobalData>().IsSceneLock(CocoSceneID.Spa));
            CocoMainController.Instance.ShowMainStorePopup(Vector3.zero);
            // The scene's own lock flag is cleared only when the main store popup closes, as
            // checked after one frame.
            CocoMainController.Canvas_UI.GetComponentsInChildren<CocoGenericPopupBase>().First(p => p.PopupKey == "MainStore").CloseBtnClick();
            EngineLoop.RunFrames(1);
            Assert.False(Get<bool>(scene, "m_SceneLock"));
        }

        [Fact]
        public void J25_StoreDebugButton_GrantsNothingOutsideDebugStoreMode()
        {
            GameHost.Boot();
            // The test depends on debug store mode being off.
            Assert.False(CocoDebugSettingsData.Instance.IsDebugStoreMode);
            GameObject go = new GameObject("spa_item");
            CocoStoreItemButton item = go.AddComponent<CocoStoreItemButton>();
            item.StoreID = CocoStoreID.Spa;
            go.AddComponent<GameStoreItemButton>();
            EngineLoop.RunFrames(2);
            // After two frames the debug component has removed itself, the item button still takes
            // clicks, and Spa is still not purchased.
            Assert.Null(go.GetComponent<GameStoreItemButton>());
            Assert.True(item.handleClick);
            Assert.False(GameHost.Get<CocoStoreControl>().IsPurchased(CocoStoreID.Spa));
        }
    }
}
