/*
 * Shows the popup for choosing the wedding dance type from the items already placed under it.
 * Start sets up those items and scales the popup in. Once it is full size, it starts the tutorial
 * hint and PlayButtonLevel, which plays the release effect on the items a single time, from day 2
 * on. Selecting an item writes its type into the shared WeddingSceneData and marks it. After 0.2
 * s, Hide scales the popup out, destroys it and signals that the SelectType step is complete.
 * Closing or backing out goes to the map instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZenmeNia;
using System.Linq;
using System.Collections.Generic;
using Game.Schedule;
using Game.FTUE;
using Game.SaveModule;

namespace Game.Wedding
{
    public class WeddingSelectTypeView : GameBackView
    {

        [SerializeField]
        private GameObject m_ScaleParent;
        [SerializeField]
        private GameObject m_SelectedSign;

        /// <summary>
        /// Lock overlay that WaitForReLock turns on while the one-time effect is still pending,
        /// from day 2 on.
        /// </summary>
        [SerializeField]
        private GameObject _item2LevelLock;

        private WeddingSelectTypeItem m_SelectItem;

        /// <summary>
        /// Holds every child item; PlayButtonLevel walks all of them.
        /// </summary>
        private List<WeddingSelectTypeItem> _playLevelEffectitems;

        [Inject]
        public WeddingSceneData m_SceneData { get; set; }

        [Inject]
        public CocoUIButtonClickSignal ButtonClickSignal { get; set; }

        [Inject]
        public GameRoleStateModel roleStateModel { get; set; }

        [Inject]
        public FTUEGuideSignal FtueGuideSignal { get; set; }

        [Inject]
        public CocoStoreControl StoreControl { get; set; }

        [Inject]
        public GameSaveModule GameSaveModule { get; set; }

        [Inject]
        public CocoDressStateModel buttonStateModel { get; set; }

        public static WeddingSelectTypeView Create(Transform parent)
        {
            return CocoLoad.Instantiate<WeddingSelectTypeView>("wedding_popup_selecttype", parent, CocoLoad.TransStayOption.Local);
        }

        #region View lifecycle

        protected override void AddListeners()
        {
            base.AddListeners();
            this.ButtonClickSignal.AddListener(OnButtonClick);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            this.ButtonClickSignal.RemoveListener(OnButtonClick);
        }

        protected override void Start()
        {
            base.Start();
            this.InitItems();
            this.Show();
        }

        private void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.A))
            {
                Debug.LogError("试验");
                this._item2LevelLock.SetActive(true);
            }
        }

        #endregion

        #region 动画显示

        private void Show()
        {
            CocoAudio.PlaySound("Sfx/Video 1/Ceremony/dance_popup-1.29", false);
            this.m_ScaleParent.transform.localScale = Vector3.zero;
            this.gameObject.SetActive(true);

            LeanTween.cancel(this.m_ScaleParent);
            FtueDDNAExtensions.TutorialStepStart("Mission1_wedding_dance_type");
            LeanTween.scale(m_ScaleParent, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                CheckFtue();
                StartCoroutine(this.PlayButtonLevel());
            });
        }

        private bool m_InHide = false;
        /// <summary>
        /// Because of the m_InHide guard, repeated calls do nothing after the first, so the tween
        /// and the StepComplete signal happen only once.
        /// </summary>
        private void Hide()
        {
            if (m_InHide)
            {
                return;
            }

            m_InHide = true;

            // Touch stays off until the hide tween ends and the popup is destroyed.
            CocoMainController.Instance.TouchEnable = false;
            LeanTween.cancel(this.m_ScaleParent);
            LeanTween.scale(m_ScaleParent, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                Destroy(this.gameObject);
                CocoMainController.Instance.TouchEnable = true;
                WeddingSignals.StepCompleteSingal.Dispatch(WeddingSceneStep.SelectType);
            });
        }

        #endregion

        #region Init & OnItemClick

        private void InitItems()
        {
            // Items are found among this popup's existing children, not created here.
            var items = GetComponentsInChildren<WeddingSelectTypeItem>();
            foreach (var item in items)
            {
                item.Init();
                item.OnClickAction = this.OnSelect;
            }

            m_SelectedSign.SetActive(false);
            this._playLevelEffectitems = items.ToList();
            StartCoroutine(this.WaitForReLock());
        }

        //玩法教程是在最优方案之后播放，很有可能在锁的前面，所以需要等两帧重绘一下
        private IEnumerator WaitForReLock()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            // This is the inverse of PlayButtonLevel's early-exit condition: the lock shows only
            // when the effect is due.
            if (!this.GameSaveModule.IsSoloStepPlayedEffect && this.GameSaveModule.ScheduleData.CurDayNum >= 2)
            {
                this._item2LevelLock.SetActive(true);
            }
        }

        private void OnSelect(WeddingSelectTypeItem item)
        {
            if (item == null || m_SelectItem == item)
                return;

            this.m_SelectItem = item;

            // The chosen type later decides how many dancers WeddingSelectDancerView builds: 3 for
            // Clap, 6 otherwise.
            m_SceneData.stepType = item.type;
            this.m_SelectedSign.transform.position = item.transform.position;
            this.m_SelectedSign.SetActive(true);
            // Touch goes off at once, so no second item or back press acts during the 0.2 s before
            // Hide; Hide restores touch when its tween ends.
            CocoMainController.Instance.TouchEnable = false;
            LeanTween.delayedCall(0.2f, this.Hide);

            this.FtueGuideSignal.Dispatch(FtueSubStep.Non);

            // Only choosing Clap completes the dance-type tutorial step.
            if (item.type == WeddingStepType.Clap)
            {
                FtueDDNAExtensions.TutorialStepComplete("Mission1_wedding_dance_type");
            }
        }

        private void OnButtonClick(CocoUINormalButton button)
        {
            if (button.ButtonID == CocoUIButtonID.Wedding_Popup_Close)
            {
                // Close goes straight to the map, with no hide tween and no step signal.
                this.EnterMap();
            }
        }

        #endregion

        #region Back

        protected override void OnBackButtonClick()
        {
            base.OnBackButtonClick();

            // A back press is ignored while touch is off, for example after a selection and during
            // the hide, so it cannot leave for the map mid-transition.
            if (!CocoMainController.Instance.TouchEnable)
            {
                return;
            }
            
            this.EnterMap();
        }

        private void EnterMap()
        {
            CocoMainController.EnterScene(CocoSceneID.Map);
        }

        #endregion

        #region ftue
        private void CheckFtue()
        {
            if (roleStateModel.IsFtueFinished)
            {
                return;
            }

            if (roleStateModel.FtueCurStep == FtueStep.Ftue_Wedding)
            {
                this.FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dance_type);
            }
        }
        #endregion

        #region Item button level
        private IEnumerator PlayButtonLevel()
        {
            if (this._playLevelEffectitems.Count == 0)
            {
                // This early return only happens when there are no child items, and it re-enables
                // touch.
                CocoMainController.Instance.TouchEnable = true;
                yield break;
            }

            //条件清理
            if(this.GameSaveModule.IsSoloStepPlayedEffect || this.GameSaveModule.ScheduleData.CurDayNum < 2)
            {
                // Once the effect has played, or before day 2, nothing plays; this path leaves
                // touch as it is.
                yield break;
            }

            foreach (var item in this._playLevelEffectitems)
            {
                // Only items whose ButtonState converts to true play the effect.
                if (!!item.ButtonState)
                {
                    item.ButtonState.PlayLevelReleaseEffct();
                }

                // The flag is set and saved inside the loop, once per item; after this run, the
                // early exit above skips the effect in every later opening.
                this.GameSaveModule.IsSoloStepPlayedEffect = true;
                this.GameSaveModule.SaveState();
            }

            CocoAudio.PlaySound(CocoAudioID.Button_Click_07);
            CocoMainController.Instance.TouchEnable = true;
        }
        #endregion
    }
}
