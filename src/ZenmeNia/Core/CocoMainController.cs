/*
 * Sets up the app-wide UI and scene flow on the object that survives scene loads. Awake builds the
 * UI canvas and camera as its children. Start adds the named start module, starts it and asks it
 * to enter the first scene. Each later scene change cleans and destroys the old scene module, then
 * records the previous and current scene ids in the global data. It then creates and starts the
 * new scene module before loading the scene by name. Popups opened through this class are kept in
 * one static list until they report closed or the scene changes.
 */
using System;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// The first scene's persistent object. On Start it adds the game's start module, which binds the
    /// app-wide parts and enters the first scene; it swaps scene modules as scenes are entered and opens popups.
    /// </summary>
    public class CocoMainController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy only while it still points at this object, so the
        /// static EnterScene needs Awake to have run first.
        /// </summary>
        public static CocoMainController Instance { get; private set; }

        /// <summary>The game's start module, as the first scene names it.</summary>
        public string StartModuleTypeName = "Game.GameStartModule";

        public bool TouchEnable { get; set; } = true;

        public CocoStartModuleBase StartModule { get; private set; }

        public TallenorSceneModuleBase CurSceneModule { get; private set; }

        public IModalityManager popManager
        {
            get { return CocoRoot.GetInstance<IModalityManager>(); }
        }

        public static GameObject Canvas_UI { get; private set; }

        public static Camera UICamera { get; private set; }

        public static CocoAdsControl AdsControl { get; } = new CocoAdsControl();

        public static CocoPluginManager PluginManager { get; } = new CocoPluginManager();

        /// <summary>
        /// Filled by ShowPopup, emptied by OnPopupClosed, every scene change and OnDestroy.
        /// </summary>
        private static readonly List<CocoGenericPopupBase> _openPopups = new List<CocoGenericPopupBase>();

        public static bool isPopupShowing
        {
            get
            {
                // Unity's destroyed objects compare equal to null, so a popup destroyed without
                // calling OnPopupClosed is dropped before counting. For example, two shown and one
                // destroyed unreported gives a count of 1 and true.
                _openPopups.RemoveAll(p => p == null);
                return _openPopups.Count > 0;
            }
        }

        protected virtual void Awake()
        {
            Instance = this;
            // The canvas, camera and scene modules are all children of this object, so they
            // outlive SceneManager.LoadScene too.
            DontDestroyOnLoad(gameObject);
            CocoRoot.Binder.Host = gameObject;
            Canvas_UI = new GameObject("Canvas_UI");
            Canvas_UI.AddComponent<Canvas>();
            Canvas_UI.transform.SetParent(transform, false);
            UICamera = new GameObject("UICamera").AddComponent<Camera>();
            UICamera.transform.SetParent(transform, false);
        }

        protected virtual void Start()
        {
            // Without an assembly-qualified name, Type.GetType looks only in the calling assembly
            // and the core library.
            Type type = Type.GetType(StartModuleTypeName);
            StartModule = (CocoStartModuleBase)gameObject.AddComponent(type);
            // Started before EnterFirstScene, so its bindings are in the root before any scene
            // module is made. Scene lookups use its SceneConfigDataDic.
            StartModule.StartModule();
            StartModule.EnterFirstScene();
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this) Instance = null;
            _openPopups.Clear();
        }

        #region Scene

        public static void EnterScene(CocoSceneID sceneID)
        {
            Instance.DoEnterScene(sceneID);
        }

        protected virtual void DoEnterScene(CocoSceneID sceneID)
        {
            CocoSceneModuleData data;
            // An unknown id changes nothing: the current module, popups and global scene ids stay
            // as they were.
            if (!StartModule.SceneConfigDataDic.TryGetValue(sceneID, out data))
            {
                Debug.LogError("CocoMainController: scene " + sceneID + " is not registered");
                return;
            }
            CocoRoot.GetInstance<CocoSceneLoadingStartSignal>().Dispatch(sceneID);
            // SceneManager comes from OnSceneStarted. If it is not a CocoGenericSceneBase, the
            // cast gives null and LeaveScene is skipped.
            CocoGenericSceneBase oldScene = CurSceneModule != null ? CurSceneModule.SceneManager as CocoGenericSceneBase : null;
            if (oldScene != null) oldScene.LeaveScene();
            if (CurSceneModule != null)
            {
                // Cleaning unbinds the old module's objects, signals and data before its object is
                // destroyed and before the new module binds.
                CurSceneModule.CleanModule();
                Destroy(CurSceneModule.gameObject);
                CurSceneModule = null;
            }
            _openPopups.Clear();

            CocoGlobalData globalData = CocoRoot.GetInstance<CocoGlobalData>();
            // Going from scene A to scene B sets FrontSceneID to A and CurSceneID to B.
            globalData.FrontSceneID = globalData.CurSceneID;
            globalData.CurSceneID = sceneID;

            // With no module type, CurSceneModule stays null, so a later OnSceneStarted stores
            // nothing.
            if (data.ModuleType != null)
            {
                GameObject moduleObject = new GameObject(data.ModuleType.Name);
                moduleObject.transform.SetParent(transform, false);
                CurSceneModule = (TallenorSceneModuleBase)moduleObject.AddComponent(data.ModuleType);
                CurSceneModule.Data = data;
                // The module binds before LoadScene, which finishes on a later frame, so the new
                // scene's objects find its bindings.
                CurSceneModule.StartModule();
            }
            Debug.Log("EnterScene: " + sceneID + " (" + data.SceneName + ")");
            SceneManager.LoadScene(data.SceneName);
        }

        /// <summary>The scene's manager reports that it is up.</summary>
        public void OnSceneStarted(CocoGenericSceneBase scene)
        {
            // Keeps the scene so the next DoEnterScene can call LeaveScene on it.
            if (CurSceneModule != null) CurSceneModule.SceneManager = scene;
        }

        #endregion

        #region Popup

        public static CocoGenericPopupBase ShowPopup(string path, IModalMaskType maskType = IModalMaskType.Masked, CocoAudioID audioId = CocoAudioID.None)
        {
            return ShowPopup<CocoGenericPopupBase>(path, maskType, audioId);
        }

        public static T ShowPopup<T>(string path, IModalMaskType maskType = IModalMaskType.Masked, CocoAudioID audioId = CocoAudioID.None, string key = null) where T : CocoGenericPopupBase
        {
            T popup = CocoLoad.Instantiate<T>(path, Canvas_UI.transform, CocoLoad.TransStayOption.Local);
            // Without a key the path names the popup; the store popups pass fixed keys instead.
            popup.PopupKey = key ?? path;
            _openPopups.Add(popup);
            Debug.Log("ShowPopup: " + popup.PopupKey);
            return popup;
        }

        public static void OnPopupClosed(CocoGenericPopupBase popup)
        {
            _openPopups.Remove(popup);
        }

        public void ShowMainStorePopup(Vector3 position, CocoStoreID storeId = CocoStoreID.None)
        {
            ShowPopup<CocoGenericPopupBase>(CocoStoreKey.MainStorePopupPath, IModalMaskType.Masked, CocoAudioID.None, "MainStore");
        }

        public static void ShowSceneLockPopup(CocoStoreID storeId)
        {
            ShowPopup<CocoGenericPopupBase>(CocoStoreKey.SceneLockPopupPath, IModalMaskType.Masked, CocoAudioID.None, "SceneLock");
        }

        #endregion
    }

    /// <summary>The app's ads as the game asks for them, over the publisher's ads service.</summary>
    public class CocoAdsControl
    {
        public bool RVReady
        {
            get { return TabTale.Plugins.PSDK.PSDKMgr.Instance.GetRewardedAdsService().IsAdReady(); }
        }

        /// <summary>Asks for an interstitial; done gets whether one was shown.</summary>
        public System.Collections.IEnumerator showInterstitial(Action<bool> done)
        {
            // The result of the location report is what done receives, one frame later.
            bool shown = TabTale.Plugins.PSDK.PSDKMgr.Instance.GetLocationManagerService().ReportLocation("interstitial");
            yield return null;
            if (done != null) done(shown);
        }
    }

    /// <summary>The app's plugins as the game asks for them.</summary>
    public class CocoPluginManager
    {
        public void RegisterNotifications()
        {
            TabTale.Plugins.PSDK.PSDKMgr.Instance.GetNotificationsService().RegisterForNotifications();
        }
    }

    /// <summary>The start module names the scenes: each scene id with its scene name and scene module.</summary>
    public abstract class CocoStartModuleBase : CocoModuleBase
    {
        public Dictionary<CocoSceneID, CocoSceneModuleData> SceneConfigDataDic { get; } = new Dictionary<CocoSceneID, CocoSceneModuleData>();

        protected void RegisterScene(CocoSceneID sceneID, string sceneName, Type moduleType)
        {
            // A second registration of the same id replaces the first.
            SceneConfigDataDic[sceneID] = new CocoSceneModuleData(sceneID, sceneName, moduleType);
        }

        /// <summary>
        /// Called once from Start, after StartModule.
        /// </summary>
        public abstract void EnterFirstScene();
    }
}
