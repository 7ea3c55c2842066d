/*
 * Runs the wedding dance scene as a fixed sequence of steps. Start builds the stage, cake, card
 * and characters from the selected task's wedding save data, and the opening kiss plays once
 * loading finishes. After that, each step is started through a lookup from step to handler. Step
 * views report back through the WeddingSignals complete and back signals, which move one place
 * forward or backward in a fixed step array. Test modes cut the sequence short and jump to photo
 * editing or the mini game. The run ends by filling a WeddingResultData object that Start
 * registered on the save module, then entering the map scene.
 */
namespace Game.Wedding
{
    using ZenmeNia;
    using Game.Cake;
    using Game.SaveModule;
    using Game.Task;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TabTale;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;

    public class WeddingDanceSceneManager : GameGenericSceneBase
    {
        [SerializeField]
        private WeddingCameraControl m_CameraControl;
        [SerializeField]
        private CocoUINormalButton m_CompleteButton;
        [SerializeField]
        private WeddingDanceControl m_DanceControl;
        [SerializeField]
        private CardEditManager m_CardEditManager;
        [SerializeField]
        private Camera[] m_HideCamera;
        [SerializeField]
        private Transform m_CakeParent;
        [SerializeField]
        private GameObject m_BgRoot;
        [SerializeField]
        private Transform m_StepUIRoot;
        [SerializeField]
        private Transform m_SceneRoot;
        [SerializeField]
        private WeddingRoleControl m_RoleControl;
        [SerializeField]
        private WeddingScreenShoot m_ShootControl;
        [SerializeField]
        private WeddingTest m_TestControl;
        [SerializeField]
        private WeddingStartBanner _startBanner;
        /// <summary>
        /// Maps each step to the method that starts it. Opening has no entry because PlayOpening
        /// runs it as a coroutine, so PlayStep(Opening) would only record the step.
        /// </summary>
        private Dictionary<WeddingSceneStep, Action> m_StepActionDict;
        /// <summary>
        /// Fixed order read by GetNextStep and GetPreStep; for example, completing Dance yields
        /// DanceEnd, and going back from SelectDancer yields SelectType.
        /// </summary>
        private WeddingSceneStep[] m_StepArray;
        private WeddingSaveData m_SaveData;
        /// <summary>
        /// Step in progress; Complete is set only by PalyEndToMap, and PlayEnd checks it to decide
        /// whether shoot assets are cleared.
        /// </summary>
        private WeddingSceneStep m_CurStep;
        /// <summary>
        /// The same instance is assigned to SaveModule.WeddingResultData in Start, so every field
        /// written here lands in the object the save module holds.
        /// </summary>
        private WeddingResultData m_ResultData;
        /// <summary>
        /// Makes OnLoadingFinished act only once, so the opening and its delayed sound cannot start
        /// twice.
        /// </summary>
        private bool m_LoadingFinished;
        private bool miniGameLoaded;
        /// <summary>
        /// Chosen afresh in LoadGame on each call.
        /// </summary>
        private string miniGameSceneName = string.Empty;

        /// <summary>
        /// RemoveListeners passes delegates built from the same instance methods; these compare
        /// equal, which lets the removal match these subscriptions.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            WeddingSignals.StepCompleteSingal.AddListener(new Action<WeddingSceneStep>(this.OnStepComplete));
            WeddingSignals.StepBackSingal.AddListener(new Action<WeddingSceneStep>(this.OnStepBack));
            WeddingSignals.WiddingGameFinishSingal.AddListener(new Action(this.PalyEndToMap));
        }

        /// <summary>
        /// Runs after the mini game scene is loaded additively, turning off this scene's complete
        /// button, roles and the listed cameras.
        /// </summary>
        private void HideScene()
        {
            this.m_CompleteButton.gameObject.SetActive(false);
            this.m_RoleControl.HideRole();
            foreach (Camera cameraObj in this.m_HideCamera)
            {
                cameraObj.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Must run before PlayStep, GetNextStep or GetPreStep are used; Start calls it before
        /// loading finishes and the opening begins.
        /// </summary>
        private void InitSceneStep()
        {
            this.m_StepArray = new WeddingSceneStep[] { WeddingSceneStep.Opening, WeddingSceneStep.SelectType, WeddingSceneStep.SelectDancer, WeddingSceneStep.SelectStep, WeddingSceneStep.Dance, WeddingSceneStep.DanceEnd, WeddingSceneStep.EditPhoto_Dance, WeddingSceneStep.Game };
            this.m_StepActionDict = new Dictionary<WeddingSceneStep, Action> { 
                { WeddingSceneStep.SelectType, new Action(this.PlaySelectType) }, { WeddingSceneStep.SelectDancer, new Action(this.PlaySelectDancer) }, { WeddingSceneStep.SelectStep, new Action(this.PlaySelectStep) }, { WeddingSceneStep.Dance, new Action(this.PlayDance) }, { WeddingSceneStep.DanceEnd, new Action(this.PlayDanceEnd) }, { WeddingSceneStep.EditPhoto_Dance, new Action(this.PlayPhotoEdit) }, 
                { WeddingSceneStep.Game, new Action(this.PlayGame) }
             };
        }

        /// <summary>
        /// When randomEnable is set, a random cake replaces the saved one for the model, while the
        /// stage height still comes from the first entry of the shape array for the saved cake's
        /// shape index. The achievement item uses the type of the cake actually created, e.g. type
        /// 7 gives "cakeshop_007".
        /// </summary>
        private void LoadCake()
        {
            WeddingCakeControl control;
            CakeData data = this.m_SaveData.cakeData;
            if (data.randomEnable)
            {
                data = CakeData.GetRandomData();
            }
            control = WeddingCakeControl.Create(data, this.m_CakeParent);
            CakeStageControl componentInChildren = this.m_CakeParent.GetComponentInChildren<CakeStageControl>();
            int itemStage = CakeConfigData.GetShapeArray(this.m_SaveData.cakeData.GetIndex(CakeCategory.Shape))[0];
            componentInChildren.SetStage(itemStage);
            if (this.TaskModule.CurSelectTask.GetTaskItem(TaskType.Cake) != null)
            {
                string item = string.Format("cakeshop_{0:D3}", data.type);
                GameCenterData.Instance.AddUserData("achievement_cakedecorator", item);
            }
        }

        /// <summary>
        /// Exposes the card manager through the shared scene data, loads the card for the task's
        /// customer, then hides the editor until the photo edit step activates it.
        /// </summary>
        private void LoadCard()
        {
            this.m_SceneData.cardEditManager = this.m_CardEditManager;
            this.m_CardEditManager.LoadRightCard(this.TaskModule.CurSelectTask.CustomerKey);
            this.m_CardEditManager.gameObject.SetActive(false);
        }

        /// <summary>
        /// A venue index outside 1 to 3 falls back to 1, so 0 or 4 loads "stage/stage_001" and
        /// "stage/viewer_001"; the stage and its viewers always share the same number.
        /// </summary>
        private void LoadStage()
        {
            int resultNum = this.m_SaveData.index_Venue;
            if ((resultNum < 1) || (resultNum > 3))
            {
                resultNum = 1;
            }
            CocoLoad.Instantiate(string.Format("stage/stage_{0:D3}", resultNum), this.m_SceneRoot, CocoLoad.TransStayOption.Local);
            CocoLoad.Instantiate(string.Format("stage/viewer_{0:D3}", resultNum), this.m_SceneRoot, CocoLoad.TransStayOption.Local);
            if (this.TaskModule.CurSelectTask.GetTaskItem(TaskType.Venue) != null)
            {
                string item = string.Format("stage_{0:D3}", resultNum);
                GameCenterData.Instance.AddUserData("achievement_destinationdiva", item);
            }
        }

        /// <summary>
        /// The back button behaves like the complete button: it starts the game at the Game step
        /// and otherwise leaves for the map.
        /// </summary>
        protected override void OnBackButtonClick()
        {
            this.EnterNext();
        }

        /// <summary>
        /// Going back from Opening, or from a step not in the array, gives None, and PlayStep(None)
        /// only records the step.
        /// </summary>
        private void OnStepBack(WeddingSceneStep step)
        {
            this.PlayStep(this.GetPreStep(step));
        }

        /// <summary>
        /// Completing Game, the last step, gives None, because GetNextStep never matches the final
        /// entry.
        /// </summary>
        private void OnStepComplete(WeddingSceneStep step)
        {
            this.PlayStep(this.GetNextStep(step));
        }

        /// <summary>
        /// Hides the dancers and background before the dance control plays; the dance's own
        /// completion is expected to arrive through the step signal.
        /// </summary>
        private void PlayDance()
        {
            this.m_RoleControl.HideFlower();
            this.m_RoleControl.SetShowEnable(true);
            this.m_RoleControl.HideDancer();
            this.m_BgRoot.SetActive(false);
            this.m_DanceControl.Play();
            FtueDDNAExtensions.TutorialStepComplete("Mission1_wedding_move_selection");
        }

        /// <summary>
        /// Touch is disabled here, and after 5.5 seconds the step completes itself, which moves on
        /// to EditPhoto_Dance. The delayed call is bound to this object, and touch comes back at
        /// the end of LoadPhotoEdit.
        /// </summary>
        private void PlayDanceEnd()
        {
            this.m_RoleControl.SetShowEnable(false);
            this.m_CameraControl.MoveDefault();
            this.m_RoleControl.PlayEnd();
            CocoMainController.Instance.TouchEnable = false;
            LeanTween.delayedCall(base.gameObject, 5.5f, delegate {
                WeddingSignals.StepCompleteSingal.Dispatch(WeddingSceneStep.DanceEnd);
            });
        }

        /// <summary>
        /// The "Skip" mini game type bypasses the mini game. The card texture is saved and its data
        /// copied into the result before the scene ends.
        /// </summary>
        private void PlayGame()
        {
            if ("Skip".Equals(this.m_SaveData.miniGameType))
            {
                CardMakerItem cardItem = this.m_CardEditManager.CardItem;
                cardItem.SaveTexture();
                this.m_ResultData.cardData = cardItem.m_SaveData;
                CocoMainController.Instance.TouchEnable = true;
                this.PalyEndToMap();
            }
            else
            {
                base.StartCoroutine(this.LoadGame());
            }
        }

        /// <summary>
        /// The scene name is chosen by priority: the test control's selected button first, then the
        /// saved type unless it is empty or "Skip", then a random pick from the save module. In
        /// result mode the card is saved and the scene ends without loading anything.
        /// </summary>
        private IEnumerator LoadGame()
        {
            CocoMainController.Instance.TouchEnable = false;
            CardMakerItem cardItem = this.m_CardEditManager.CardItem;
            this.m_SceneData.cardItem = cardItem;
            this.miniGameSceneName = string.Empty;
            if (this.m_TestControl.SelectButton != null)
            {
                this.miniGameSceneName = this.m_TestControl.SelectButton.ButtonData.key;
            }
            else if (!StringExtensions.IsNullOrEmpty(this.m_SaveData.miniGameType) && !this.m_SaveData.miniGameType.Equals("Skip"))
            {
                this.miniGameSceneName = this.m_SaveData.miniGameType;
            }
            else
            {
                this.miniGameSceneName = this.SaveModule.weddingGameRandom.GetSceneName();
            }
            if (this.m_TestControl.InResultMode)
            {
                cardItem.SaveTexture();
                this.m_ResultData.cardData = cardItem.m_SaveData;
            }
            if (this.m_TestControl.InResultMode)
            {
                CocoMainController.Instance.TouchEnable = true;
                this.PalyEndToMap();
                yield break;
            }
            // Loaded additively, so this scene, including the card item stored in scene data,
            // stays alive under the mini game. The mini game's finish signal later runs
            // PalyEndToMap.
            yield return SceneManager.LoadSceneAsync(this.miniGameSceneName, LoadSceneMode.Additive);
            this.miniGameLoaded = true;
            this.HideScene();
            this.m_CardEditManager.ClearNoUsedTexture();
            this.m_CardEditManager.gameObject.SetActive(false);
            // Waits one frame end after hiding this scene before touch is re-enabled and listeners
            // hear that loading is done.
            yield return new WaitForEndOfFrame();
            CocoMainController.Instance.TouchEnable = true;
            WeddingSignals.WiddingLoadingFinishSingal.Dispatch();
        }

        /// <summary>
        /// The null check guards scene data that was never injected; otherwise the textures it
        /// holds are released with the scene.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this.m_SceneData != null)
            {
                this.m_SceneData.CleanTexture();
            }
        }

        /// <summary>
        /// Starts the opening coroutine and schedules the kiss sound 4.5 seconds later.
        /// </summary>
        protected override void OnLoadingFinished()
        {
            if (!this.m_LoadingFinished)
            {
                base.OnLoadingFinished();
                this.m_LoadingFinished = true;
                base.StartCoroutine(this.PlayOpening());
                LeanTween.delayedCall(4.5f, delegate {
                    CocoAudio.PlayOnTarget(base.gameObject, "Sfx/Video 1/Ceremony/kiss-1.24", false);
                });
            }
        }

        protected override void OnLoadingStart(CocoSceneID nextSceneID)
        {
            base.OnLoadingStart(nextSceneID);
        }

        /// <summary>
        /// Skips the opening only: StopAllCoroutines ends PlayOpening before it can start
        /// SelectType itself, then SelectType is started directly. Clicks at any other step are
        /// ignored.
        /// </summary>
        private void OnTestClick()
        {
            if (this.m_CurStep == WeddingSceneStep.Opening)
            {
                base.StopAllCoroutines();
                this.PlayStep(WeddingSceneStep.SelectType);
            }
        }

        /// <summary>
        /// Plays the camera and kiss animation and waits for the role's kiss enumerator before
        /// moving to SelectType.
        /// </summary>
        private IEnumerator PlayOpening()
        {
            this.m_CurStep = WeddingSceneStep.Opening;
            CocoAudio.PlayOnTarget(this.m_CameraControl.gameObject, "Sfx/Video 1/Ceremony/crowd_cheer_and_clap-1.19", false);
            this.m_CameraControl.Play("camera/camera@dance_kiss");
            yield return this.m_RoleControl.PlayKiss();
            this.PlayStep(WeddingSceneStep.SelectType);
        }

        private void PlayPhotoEdit()
        {
            base.StartCoroutine(this.LoadPhotoEdit());
        }

        /// <summary>
        /// The loading transition covers the screen while the card editor is activated and the
        /// shots are played. Shot size comes from the card's maximum size and the dance UI's shot
        /// count. After the transition out, the guide shows, touch is restored, and the loading
        /// object is destroyed.
        /// </summary>
        private IEnumerator LoadPhotoEdit()
        {
            CocoSceneTransitionBase ladingControl = CocoLoad.Instantiate<CocoSceneTransitionBase>("Wedding_Loading", null, CocoLoad.TransStayOption.Non);
            CocoMainController.Instance.TouchEnable = false;
            yield return ladingControl.TransitionInAsync();
            this.m_CardEditManager.gameObject.SetActive(true);
            CardMakerItem cardItem = this.m_CardEditManager.CardItem;
            this.m_SceneData.cardItem = cardItem;
            this.m_ShootControl.SetShootSize(cardItem.GetMaxSize(), this.m_DanceControl.UIControl.m_ShootCount);
            yield return this.m_ShootControl.Play(this.m_SaveData.index_Card);
            this.m_CardEditManager.SetDanceState();
            this.m_CardEditManager.PlayList(this.m_SceneData.textureList);
            yield return ladingControl.TransitionOutAsync();
            this.m_CardEditManager.PlayDanceGuide();
            CocoMainController.Instance.TouchEnable = true;
            UnityEngine.Object.Destroy(ladingControl.gameObject);
        }

        /// <summary>
        /// The background stays on for the dancer choice; PlayStep turned it off first.
        /// </summary>
        private void PlaySelectDancer()
        {
            this.m_BgRoot.SetActive(true);
            WeddingSelectDancerView.Create(this.m_StepUIRoot);
        }

        /// <summary>
        /// Reads stepType and dancerIndex from scene data, which earlier steps are expected to
        /// fill. Dancer info is set before the palettes and animators load so they match the
        /// choice.
        /// </summary>
        private void PlaySelectStep()
        {
            GameSoundControl.Instance.PlayDown(1f, 0.3f, 2f);
            this.m_RoleControl.HideFlower();
            this.m_BgRoot.SetActive(false);
            this.m_RoleControl.SetDancerInfo(this.m_SceneData.stepType, this.m_SceneData.dancerIndex);
            this.m_RoleControl.UpdateMainPalace();
            this.m_RoleControl.LoadRoleAnimator();
            this.m_RoleControl.SetShowEnable(true);
            this.m_RoleControl.UpdateDancerPalace();
            this.m_RoleControl.LoadDancerAnimator();
            ContestStepControl control = ContestStepControl.Create(this.m_StepUIRoot);
            control.SetRoleControl(this.m_RoleControl);
            FtueDDNAExtensions.TutorialStepStart("Mission1_wedding_move_selection");
        }

        /// <summary>
        /// Like PlaySelectDancer, it re-enables the background that PlayStep hid and adds the
        /// selection view under the step UI root.
        /// </summary>
        private void PlaySelectType()
        {
            this.m_BgRoot.SetActive(true);
            WeddingSelectTypeView.Create(this.m_StepUIRoot);
        }

        /// <summary>
        /// Reached from the Skip path of PlayGame, from result mode in LoadGame, or from the game
        /// finish signal. Setting Complete tells PlayEnd to keep the shoot assets, because the
        /// result now references the boy and girl textures.
        /// </summary>
        private void PalyEndToMap()
        {
            this.m_CurStep = WeddingSceneStep.Complete;
            this.m_ResultData.roleName = this.TaskModule.CurSelectTask.CustomerKey;
            this.m_ResultData.HeadIcon_Boy = this.m_ShootControl.m_BoyTexture;
            this.m_ResultData.HeadIcon_Girl = this.m_ShootControl.m_GirlTexture;
            this.m_ResultData.bgData = this.m_SceneData.shootData;
            this.m_ResultData.taskData = this.TaskModule.CurSelectTask;
            this.m_ResultData.weddingFinishedEnable = true;
            this.SaveCardTexture();
            GameCenterData.Instance.AddItem("key_weddingguru");
            CocoMainController.EnterScene(CocoSceneID.Map);
        }

        /// <summary>
        /// The card editor is activated before saving, since it may be hidden after LoadCard or
        /// LoadGame. The pair's First is stored as the small path and Second as the big path.
        /// </summary>
        private void SaveCardTexture()
        {
            this.m_TestControl.gameObject.SetActive(false);
            this.m_CardEditManager.gameObject.SetActive(true);
            Pair<string, string> texturePaths = this.m_CardEditManager.SaveTexture();
            this.m_ResultData.cardBigPath = texturePaths.Second;
            this.m_ResultData.cardSmallPath = texturePaths.First;
        }

        private void EnterNext()
        {
            if (this.m_CurStep == WeddingSceneStep.Game)
            {
                this.PlayGame();
            }
            else
            {
                CocoMainController.EnterScene(CocoSceneID.Map);
            }
        }

        /// <summary>
        /// Shoot assets are cleared only when the run did not reach Complete, which covers leaving
        /// early for the map.
        /// </summary>
        protected override void PlayEnd()
        {
            base.PlayEnd();
            if (this.m_CurStep != WeddingSceneStep.Complete)
            {
                this.m_ShootControl.ClearAssets();
            }
        }

        /// <summary>
        /// Scans all entries but the last; for example, SelectStep at index 3 returns Dance at
        /// index 4.
        /// </summary>
        private WeddingSceneStep GetNextStep(WeddingSceneStep step)
        {
            for (int i = 0; i < (this.m_StepArray.Length - 1); i++)
            {
                if (this.m_StepArray[i] == step)
                {
                    return this.m_StepArray[i + 1];
                }
            }
            return WeddingSceneStep.None;
        }

        /// <summary>
        /// Scans from the end down to index 1, so Opening at index 0 has no predecessor and returns
        /// None.
        /// </summary>
        private WeddingSceneStep GetPreStep(WeddingSceneStep step)
        {
            for (int i = this.m_StepArray.Length - 1; i > 0; i--)
            {
                if (this.m_StepArray[i] == step)
                {
                    return this.m_StepArray[i - 1];
                }
            }
            return WeddingSceneStep.None;
        }

        /// <summary>
        /// In result or skip-dance test mode, any step other than Game jumps straight to photo
        /// editing. Scene data is put in skip mode and the roles are set up as in PlaySelectStep,
        /// but with the dancers hidden. Game still runs PlayGame.
        /// </summary>
        private void PlayStep(WeddingSceneStep step)
        {
            if (this.m_TestControl.InResultMode || this.m_TestControl.InSkipDanceMode)
            {
                if (step == WeddingSceneStep.Game)
                {
                    this.m_CurStep = WeddingSceneStep.Game;
                    this.PlayGame();
                }
                else
                {
                    this.m_SceneData.SetSkipMode();
                    this.m_RoleControl.HideFlower();
                    this.m_BgRoot.SetActive(false);
                    this.m_RoleControl.SetDancerInfo(this.m_SceneData.stepType, this.m_SceneData.dancerIndex);
                    this.m_RoleControl.UpdateMainPalace();
                    this.m_RoleControl.LoadRoleAnimator();
                    this.m_RoleControl.SetShowEnable(true);
                    this.m_RoleControl.UpdateDancerPalace();
                    this.m_RoleControl.LoadDancerAnimator();
                    this.m_RoleControl.HideDancer();
                    this.m_CurStep = WeddingSceneStep.EditPhoto_Dance;
                    this.PlayPhotoEdit();
                }
            }
            else
            {
                // In normal mode the background is hidden first; handlers that need it
                // (SelectType, SelectDancer) turn it back on.
                this.m_CurStep = step;
                this.m_BgRoot.SetActive(false);
                if (this.m_StepActionDict.ContainsKey(step))
                {
                    this.m_StepActionDict[step]();
                }
            }
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            WeddingSignals.StepCompleteSingal.RemoveListener(new Action<WeddingSceneStep>(this.OnStepComplete));
            WeddingSignals.StepBackSingal.RemoveListener(new Action<WeddingSceneStep>(this.OnStepBack));
            WeddingSignals.WiddingGameFinishSingal.RemoveListener(new Action(this.PalyEndToMap));
        }

        /// <summary>
        /// The wedding save data must be read before LoadStage, LoadCake and LoadCard use it, and
        /// the result object is registered before any step can write to it.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            this.m_SaveData = this.TaskModule.CurSelectTask.WeddingData;
            this.m_ResultData = new WeddingResultData();
            this.SaveModule.WeddingResultData = this.m_ResultData;
            this.LoadStage();
            this.LoadCake();
            this.LoadCard();
            // The complete button routes through EnterNext, the same path as the back button.
            this.m_CompleteButton.OnClickEvent += delegate (CocoUINormalButton button) {
                this.EnterNext();
            };
            this.m_CompleteButton.gameObject.SetActive(false);
            this.InitSceneStep();
            this.m_RoleControl.LoadFlower();
            this.m_RoleControl.LoadMainRole();
            this.m_RoleControl.LoadDancer();
            this.m_RoleControl.LoadKissAnimator();
            // Gives the shared scene data the test control and routes test clicks to OnTestClick,
            // which only acts during Opening.
            this.m_SceneData.weddingTest = this.m_TestControl;
            this.m_TestControl.OnClickAction = new Action(this.OnTestClick);
            this._startBanner.Hide();
        }

        /// <summary>
        /// Turns back on only the cameras that HideScene turned off; the button and roles stay
        /// hidden.
        /// </summary>
        private void ShowScene()
        {
            foreach (Camera cameraObj in this.m_HideCamera)
            {
                cameraObj.gameObject.SetActive(true);
            }
        }

        [Inject]
        public CocoSceneInitFinishSignal LoadingInitSingal { get; set; }

        [Inject]
        public GameSaveModule SaveModule { get; set; }

        [Inject]
        public GameTaskManager TaskManager { get; set; }

        [Inject]
        public TaskRecordModel TaskModule { get; set; }

        /// <summary>
        /// Shared scene state holding the dance choices, captured textures, shoot data and card
        /// item that the steps pass between each other.
        /// </summary>
        [Inject]
        public WeddingSceneData m_SceneData { get; set; }
    }
}
