using TabTale;
using UnityEngine;
using Game;

namespace ZenmeNia
{
    /// <summary>
    /// A scene's manager: on Start it builds the scene (scene, UI, characters) and reports the load
    /// finished; buttons come in by id and by key; leaving the scene ends play and cleans up.
    /// </summary>
    public class CocoGenericSceneBase : GameBackView
    {
        [Inject]
        public GameGlobalData GlobalData { get; set; }

        [Inject]
        public CocoUIButtonClickSignal uiButtonClickSignal { get; set; }

        [Inject]
        public CocoSceneLoadingStartSignal loadStartSignal { get; set; }

        [Inject]
        public CocoSceneLoadingFinishSignal sceneLoadingFinishSignal { get; set; }

        [Inject]
        public CocoSceneInitFinishSignal sceneInitFinishSignal { get; set; }

        protected CocoMainController m_MainController;
        protected CocoSceneID m_SceneID;
        private bool _left;
        private bool _initFinished;

        /// <summary>A scene that sends the init-finished signal finishes its load once it has sent it.</summary>
        protected virtual bool SendsInitFinish { get { return false; } }

        protected override void Awake()
        {
            m_MainController = CocoMainController.Instance;
            base.Awake();
            m_SceneID = GlobalData != null ? GlobalData.CurSceneID : CocoSceneID.None;
        }

        protected override void Start()
        {
            base.Start();
            if (m_MainController != null) m_MainController.OnSceneStarted(this);
            initScene();
            initUI();
            initCharacter();
            StartCoroutine(FinishLoading());
        }

        /// <summary>The load finishes the frame after the scene is built, once every Start has run,
        /// and not before the scene's init-finished signal where it sends one.</summary>
        private System.Collections.IEnumerator FinishLoading()
        {
            yield return null;
            if (SendsInitFinish) yield return new WaitUntil(() => _initFinished);
            OnLoadingFinished();
            sceneLoadingFinishSignal.Dispatch();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            uiButtonClickSignal.AddListener(OnUIButtonClick);
            loadStartSignal.AddListener(OnLoadingStart);
            sceneInitFinishSignal.AddListener(OnSceneInitFinish);
        }

        private void OnSceneInitFinish(bool finished)
        {
            _initFinished = finished;
        }

        protected override void RemoveListeners()
        {
            uiButtonClickSignal.RemoveListener(OnUIButtonClick);
            loadStartSignal.RemoveListener(OnLoadingStart);
            sceneInitFinishSignal.RemoveListener(OnSceneInitFinish);
            base.RemoveListeners();
        }

        /// <summary>The main controller calls this as the scene is left.</summary>
        public void LeaveScene()
        {
            if (_left) return;
            _left = true;
            PlayEnd();
            cleanUI();
            cleanCharacter();
            cleanScene();
        }

        protected virtual void initScene() { }
        protected virtual void initUI() { }
        protected virtual void initCharacter() { }
        protected virtual void cleanScene() { }
        protected virtual void cleanUI() { }
        protected virtual void cleanCharacter() { }

        protected virtual void OnLoadingStart(CocoSceneID nextSceneID) { }
        protected virtual void OnLoadingFinished() { }

        /// <summary>The scene's play ends as it is left.</summary>
        protected virtual void PlayEnd() { }

        private void OnUIButtonClick(CocoUINormalButton button)
        {
            if (button == null || !m_MainController.TouchEnable) return;
            OnButtonClickWithButtonName(button, button.ButtonKey);
            OnButtonClickWithButtonId(button, button.ButtonID);
        }

        protected virtual void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName) { }

        protected virtual void OnButtonClickWithButtonId(CocoUINormalButton button, CocoUIButtonID buttonID) { }
    }

    /// <summary>A loading screen shown between scenes: it covers the screen, then uncovers it.</summary>
    public class CocoSceneTransitionBase : GameView
    {
        public float transitionTime = 0.5f;

        public System.Collections.IEnumerator TransitionInAsync()
        {
            gameObject.SetActive(true);
            yield return new WaitForSeconds(transitionTime);
        }

        public System.Collections.IEnumerator TransitionOutAsync()
        {
            yield return new WaitForSeconds(transitionTime);
            gameObject.SetActive(false);
        }
    }
}
