/*
 * Starts the game: it binds the data models, services and signals into the framework's container,
 * adds the task, couple and rank-popup modules as child objects, and registers each scene's Unity
 * scene name with its scene module. It then makes each saved model so it loads its file, builds
 * the day's missions and logs them, and finally enters the cover page. InitObjects resolves
 * instances bound in InitDatas and InitSignals, so those bindings must exist before it runs.
 */
using TabTale;
using UnityEngine;
using ZenmeNia;
using Game.Task;
using Game.SaveModule;
using TabTale.Plugins.PSDK;

namespace Game
{
    /// <summary>
    /// The game's start: binds every app-wide model, service and signal, adds the app modules,
    /// registers the scenes, restores the saved state, makes today's missions and enters the cover page.
    /// </summary>
    public class GameStartModule : CocoStartModuleBase
    {
        public TaskModule TaskModule { get; private set; }

        protected override void InitDatas()
        {
            base.InitDatas();
            // One GameGlobalData object is bound under both its own type and CocoGlobalData, so
            // code asking for either type gets the same instance.
            GameGlobalData globalData = new GameGlobalData();
            BindValue<GameGlobalData>(globalData);
            BindValue<CocoGlobalData>(globalData);
            Bind<CocoGlobalRecordModel>();
            Bind<GameSaveModule>();
            Bind<GameRoleStateModel>();
            Bind<GameRecordStateModel>();
            Bind<RankSaveModule>();
            Bind<CocoDressStateModel>();
            Bind<CocoAssetControl>();
            // Bound through the interface, so the framework's scene-music lookups read
            // GameAudioData's table.
            BindValue<ICocoAudioData>(new GameAudioData());
            Bind<CocoRoleControl>();
            Bind<CocoStoreControl>();
            Bind<ICocoStoreConfigData, CocoStoreConfigData>();
            Bind<InventoryStateModel>();
            Bind<IAPConfigModel>();
            Bind<LeaderboardConfigModel>();
            Bind<AchievementsConfigModel>();
        }

        protected override void InitSignals()
        {
            base.InitSignals();
            Bind<FTUEGuideSignal>();
            Bind<FTUEStorySignal>();
            Bind<CocoPopupClosedSignal>();
            Bind<TallenorStoreUpdateStateSignal>();
            Bind<UpdateRvStatusSignal>();
            Bind<DragGestureSignal>();
            Bind<PinchGestureSignal>();
            Bind<CocoUIButtonClickSignal>();
            Bind<CocoSceneInitFinishSignal>();
            Bind<CocoSceneLoadingStartSignal>();
            Bind<CocoSceneLoadingFinishSignal>();
            Bind<LocationClosedSignal>();
            Bind<PsdkSessionStartSignal>();
            Bind<RequestShowLeaderboardSignal>();
            Bind<RequestShowAchievementsSignal>();
            Bind<IAPPurchaseDoneSignal>();
            Bind<StoreClickSignal>();
            Bind<IModalityManager, ModalityManager>();
            Bind<BackButtonService>();
            Bind<NetworkCheck>();
            Bind<ISocialService, SocialService>();
            Bind<IRateUsService, RateUsService>();
        }

        protected override void InitObjects()
        {
            base.InitObjects();
            // The global data was made with new rather than by the container, so injection is run
            // on it here to fill its injected members.
            CocoRoot.Inject(CocoRoot.GetInstance<GameGlobalData>());
            PSDKMgr.Instance.Setup();
            LocationClosedSignal locationClosedSignal = CocoRoot.GetInstance<LocationClosedSignal>();
            // PSDK is set up first, then each location close from its location service dispatches
            // the bound LocationClosedSignal.
            PSDKMgr.Instance.GetLocationManagerService().onLocationClosed += locationClosedSignal.Dispatch;

            // Kept in the property because InitTask is called on it further down, after the saved
            // models have loaded.
            TaskModule = AddModule<TaskModule>();
            AddModule<CoupleModule>();
            AddModule<RankPopupModule>();

            RegisterScene(CocoSceneID.CoverPage, "Cover", null);
            RegisterScene(CocoSceneID.Intro, "Intro", null);
            // Cover and Intro pass no module type; DressUp and DressUpSecondary share
            // GameDressUpSceneModule.
            RegisterScene(CocoSceneID.Map, "Map", typeof(MapSceneModule));
            RegisterScene(CocoSceneID.DressUp, "DressUp", typeof(GameDressUpSceneModule));
            RegisterScene(CocoSceneID.DressUpSecondary, "DressUpSecondary", typeof(GameDressUpSceneModule));
            RegisterScene(CocoSceneID.MakeUp, "MakeUp", typeof(Game.Makeup.MakeupModule));
            RegisterScene(CocoSceneID.Spa, "Spa", typeof(SpaSceneModule));
            RegisterScene(CocoSceneID.WeddingDance, "WeddingDance", typeof(Game.Wedding.WeddingDanceModule));

            // Restore what was saved: each model loads its file as it is first made.
            CocoRoot.GetInstance<GameSaveModule>();
            // Making TaskRecordModel loads its saved missions; a count of 0 is logged as a new
            // save.
            int savedMissions = CocoRoot.GetInstance<TaskRecordModel>().CurTaskSystems.Count;
            Debug.Log(savedMissions > 0 ? "Saved state restored: " + savedMissions + " missions" : "No saved state: a new one is created");
            CocoRoot.GetInstance<GameRoleStateModel>();
            CocoRoot.GetInstance<GameRecordStateModel>();
            CocoRoot.GetInstance<RankSaveModule>();
            CocoRoot.GetInstance<CocoDressStateModel>();

            // Runs after the saved models above are made, so they hold their loaded state by the
            // time missions are built.
            TaskModule.InitTask();
            ScheduleManager schedule = CocoRoot.GetInstance<ScheduleManager>();
            Debug.Log("Day " + schedule.ScheduleData.CurDayNum + ", today's missions: "
                + string.Join(", ", schedule.GetCurDayMission().ConvertAll(task => task.CustomerKey).ToArray()));
        }

        /// <summary>
        /// Makes a child GameObject named after the module type, adds the module component and
        /// starts it at once; as a child it is destroyed with this object.
        /// </summary>
        private T AddModule<T>() where T : CocoModuleBase
        {
            GameObject moduleObject = new GameObject(typeof(T).Name);
            // false keeps the new object's local transform instead of preserving its world
            // position.
            moduleObject.transform.SetParent(transform, false);
            T module = moduleObject.AddComponent<T>();
            module.StartModule();
            Debug.Log("Module bound: " + typeof(T).Name);
            return module;
        }

        public override void EnterFirstScene()
        {
            CocoMainController.EnterScene(CocoSceneID.CoverPage);
        }
    }
}
