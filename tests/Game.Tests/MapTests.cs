using System;
using System.Linq;
using System.Reflection;
using Cinemachine;
using Game.SaveModule;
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

        /// <summary>The prefabs the office loads: the two baked camera paths, the mission card, the task cards, the venue picker.</summary>
        private static void MapPrefabs()
        {
            foreach (string path in new[] { "camera_01", "camera_02" })
            {
                GameObject cam = Prefab(path);
                Node("move", cam.transform);
                Node("look", cam.transform);
                cam.AddComponent<Animation>().clip = new AnimationClip { name = path };
                cam.AddComponent<GameCameraAniControl>();
            }
            TaskCardPrefabs();
            TaskElementPrefabs();
            WeddingSelectVenueView venue = Prefab("wedding_popup_selectvenue").AddComponent<WeddingSelectVenueView>();
            Objects(venue, "m_ScaleRoot", "m_SelectObj", "m_ItemRoot");
            Fields<GameUIScaleButton>(venue, "m_ButtonOK");
            Set(venue, "m_TaskTip", Tip(venue.transform));
        }

        /// <summary>The office scene as it is held: manager, task and meeting panels, menu, the three virtual cameras and the brain.</summary>
        private static MapSceneManager CreateMap()
        {
            MapPrefabs();
            GameObject root = Node("MapSceneManager");
            root.SetActive(false);
            root.AddComponent<CanvasBounds>();
            MainCamera().gameObject.AddComponent<CinemachineBrain>();
            MapSceneManager map = root.AddComponent<MapSceneManager>();
            Objects(map, "_designerRoot", "_debugButton", "_screenPopupParent");
            Set(map, "_cupAnimation", Node<Animation>("cup", root.transform));
            foreach (string cam in new[] { "_normalStateCameraPos", "_meetStateCameraPos", "_selectTaskPos" })
                Set(map, cam, Node<CinemachineVirtualCamera>(cam, root.transform));
            Set(map, "_cinemachineBrain", Camera.main.GetComponent<CinemachineBrain>());
            Set(map, "_gyroscopeControl", Node<GyroscopeControl>("gyro", root.transform));

            Set(map, "_taskPanelControl", TaskPanel(root.transform));
            Set(map, "_meetingPanelControl", MeetingPanel(root.transform));

            GameObject menu = Node("NormalUI", root.transform);
            NormalUIControl normal = menu.AddComponent<NormalUIControl>();
            Objects(normal, "_profileButton", "_specialButton", "_albumButton", "_rankButton", "_storeButton", "_taskButton");
            Set(normal, "_taskNum", Node<Text>("taskNum", menu.transform));
            Set(normal, "_tweenAnim", Node<CocoTweenScale>("tween", menu.transform));
            Set(map, "_normalUiControl", normal);
            Node<CocoUINormalButton>("TaskTip", menu.transform);
            root.SetActive(true);
            return map;
        }

        [Fact]
        public void J22_Office_SelectTask_Meeting_Screen_Back_ReturnResumesMeeting()
        {
            BootIntoScene(CocoSceneID.Map);
            MapSceneManager map = CreateMap();
            EngineLoop.RunSeconds(1f);
            MapSceneData data = GameHost.Get<MapSceneData>();
            Assert.Equal(MeetingState.Start, data.CurMeetingState);
            Assert.True(GameHost.Get<GameRoleStateModel>().IsIntroFinished);
            Assert.Equal(GameHost.Get<ScheduleManager>().GetCurMissionCount().ToString(), map.GetComponentsInChildren<Text>().First(t => t.name == "taskNum").text);

            // TaskTip: mission selection, the camera blends to the task pose and the task panel slides in.
            Click(map.GetComponentsInChildren<CocoUINormalButton>().First(b => b.name == "TaskTip"));
            Assert.Equal(MeetingState.SelectTask, data.CurMeetingState);
            Assert.Equal(1, Get<CinemachineVirtualCamera>(map, "_selectTaskPos").Priority);
            Assert.Equal(0, Get<CinemachineVirtualCamera>(map, "_normalStateCameraPos").Priority);
            EngineLoop.RunSeconds(3f);
            TaskPanelControl tasks = Get<TaskPanelControl>(map, "_taskPanelControl");
            Assert.True(tasks.IsShow);
            // The designer idles: two standbys, then a pose (DesingerAnimdata).
            var designerClips = Get<CocoRoleEntity>(map, "_designer").Animation.PlayedAnimations.Select(a => a.AnimName).ToList();
            Assert.Equal(new[] { "standby01", "standby01", "standby01" }, designerClips.Take(3));
            Assert.Contains(designerClips[3], new[] { "standby02", "pose02", "pose03" });

            // A mission is met: Meeting, the couple comes and the meeting panel shows.
            Game.Task.TaskSystem mission = GameHost.Get<ScheduleManager>().GetCurDayMission()[0];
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
            Assert.Contains(CocoMainController.Canvas_UI.GetComponentsInChildren<CocoGenericPopupBase>(), p => p.name == "LevelUp");

            // Coming back from a dressing scene resumes the meeting.
            CocoMainController.EnterScene(CocoSceneID.DressUp);
            CocoMainController.EnterScene(CocoSceneID.Map);
            CreateMap();
            EngineLoop.RunFrames(2);
            Assert.Equal(MeetingState.Meeting, GameHost.Get<MapSceneData>().CurMeetingState);
        }

        [Fact]
        public void J23_AfterWedding_FtueEnds_ThenSpecialOfferOnce_ThenRateUsEveryThirdClose()
        {
            BootIntoScene(CocoSceneID.Map);
            MapSceneManager map = CreateMap();
            EngineLoop.RunSeconds(1f);
            Action resultClosed = () => typeof(MapSceneManager).GetMethod("OnResultClose", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, null);
            Func<string, GameObject> popup = key => CocoMainController.Canvas_UI.GetComponentsInChildren<CocoGenericPopupBase>().Select(p => p.gameObject).FirstOrDefault(p => p.name == key);
            GameRoleStateModel role = GameHost.Get<GameRoleStateModel>();

            // The first wedding ends the FTUE and registers notifications.
            int notifications = PsdkLog.Find("Notifications").Count;
            resultClosed();
            Assert.True(role.IsFtueFinished);
            Assert.True(PsdkLog.Find("Notifications").Count > notifications);

            // Next: the special offer, once, saved.
            resultClosed();
            Assert.True(GameHost.Get<GameSaveModule>().SpecialInfo.HaveShow);
            Assert.NotNull(popup("Store_Special"));
            popup("Store_Special").GetComponent<CocoGenericPopupBase>().CloseBtnClick();
            EngineLoop.RunFrames(1);

            // Then rate-us, and not again before three more result closes.
            resultClosed();
            Assert.NotNull(popup("Panel_RateUSPop"));
            popup("Panel_RateUSPop").GetComponent<CocoGenericPopupBase>().CloseBtnClick();
            EngineLoop.RunFrames(1);
            resultClosed();
            resultClosed();
            Assert.Null(popup("Panel_RateUSPop"));
            resultClosed();
            resultClosed();
            Assert.NotNull(popup("Panel_RateUSPop"));
        }

        [Fact]
        public void J24_EnterScene_SwapsModules_MovesSceneIds_SendsLoadingStart()
        {
            GameHost.Boot();
            CocoSceneID loading = CocoSceneID.None;
            GameHost.Get<CocoSceneLoadingStartSignal>().AddListener(id => loading = id);
            CocoMainController.EnterScene(CocoSceneID.Map);
            Assert.IsType<MapSceneModule>(CocoMainController.Instance.CurSceneModule);
            Assert.True(CocoRoot.Binder.IsBound(typeof(MapSceneData)));
            Assert.Equal(CocoSceneID.Map, loading);

            CocoMainController.EnterScene(CocoSceneID.Intro);
            GameGlobalData global = GameHost.Get<GameGlobalData>();
            Assert.Equal(CocoSceneID.Intro, global.CurSceneID);
            Assert.Equal(CocoSceneID.Map, global.FrontSceneID);
            Assert.False(CocoRoot.Binder.IsBound(typeof(MapSceneData)));
        }

        private static GameGenericSceneBase CreateScene()
        {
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
            Assert.Equal(1f, music.volume, 2);

            // DressUp has the same music: it goes on.
            CocoMainController.EnterScene(CocoSceneID.DressUp);
            GameGenericSceneBase scene = CreateScene();
            Assert.True(music.isPlaying);
            Assert.True(music.time >= playedFor);

            // An ad location closes: the music starts again.
            GameHost.Get<LocationClosedSignal>().Dispatch(new LocationResult { location = ApplicationLocation.Other, sourceAssigned = true });
            Assert.Null(CocoAudio.CurBgMusicID);
            EngineLoop.RunFrames(2);
            Assert.Equal("bgm/dream_wedding_planner_map_dressup_music", CocoAudio.CurBgMusicID);

            // Resume refreshes the RV status two frames later.
            int refreshed = 0;
            GameHost.Get<UpdateRvStatusSignal>().AddListener(() => refreshed++);
            typeof(GameGenericSceneBase).GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(scene, new object[] { false });
            EngineLoop.RunFrames(3);
            Assert.Equal(1, refreshed);

            // Complete goes to the next scene.
            CocoUINormalButton complete = Node<CocoUINormalButton>("complete", scene.transform);
            complete.ButtonID = CocoUIButtonID.Common_Complete;
            Click(complete);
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
            Assert.Equal("None", options[0]);
            Assert.DoesNotContain("CoverPage", options);
            Assert.DoesNotContain("Map", options);
            Assert.Contains("Intro", options);

            dropdown.value = Array.IndexOf(options, "Intro");
            Assert.Equal(CocoSceneID.Intro, GameHost.Get<GameGlobalData>().CurSceneID);
        }

        [Fact]
        public void J25_Spa_LockedUntilBought_PopupCloseUnlocks()
        {
            BootIntoScene(CocoSceneID.Spa);
            GameGenericSceneBase scene = CreateScene();
            Assert.NotNull(ShownPopup("SceneLock"));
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
            CocoMainController.Canvas_UI.GetComponentsInChildren<CocoGenericPopupBase>().First(p => p.PopupKey == "MainStore").CloseBtnClick();
            EngineLoop.RunFrames(1);
            Assert.False(Get<bool>(scene, "m_SceneLock"));
        }

        [Fact]
        public void J25_StoreDebugButton_GrantsNothingOutsideDebugStoreMode()
        {
            GameHost.Boot();
            Assert.False(CocoDebugSettingsData.Instance.IsDebugStoreMode);
            GameObject go = new GameObject("spa_item");
            CocoStoreItemButton item = go.AddComponent<CocoStoreItemButton>();
            item.StoreID = CocoStoreID.Spa;
            go.AddComponent<GameStoreItemButton>();
            EngineLoop.RunFrames(2);
            Assert.Null(go.GetComponent<GameStoreItemButton>());
            Assert.True(item.handleClick);
            Assert.False(GameHost.Get<CocoStoreControl>().IsPurchased(CocoStoreID.Spa));
        }
    }
}
