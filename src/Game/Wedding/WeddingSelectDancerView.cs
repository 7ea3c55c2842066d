/*
 * Shows the popup where the player picks a dancer for the chosen wedding dance type. Start builds
 * three item buttons for Clap or six for any other type, and notes the newly unlocked ones. Show
 * then scales the popup in with touch disabled. When that tween ends, it starts the tutorial check
 * and PlayButtonLevel, which scrolls to those items, animates them, saves them as seen and
 * re-enables touch. Picking a dancer stores its index in the shared WeddingSceneData and calls
 * Hide, which scales the popup out, destroys it and signals either step completion or a step back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZenmeNia;
using TabTale;
using Game.Schedule;
using Game.FTUE;
using Game.SaveModule;
using System.Collections.Generic;

namespace Game.Wedding
{
    public class WeddingSelectDancerView : GameBackView
    {
        [Inject]
        public WeddingSceneData m_SceneData { get; set; }

        [Inject]
        public CocoUIButtonClickSignal ButtonClickSignal { get; set; }

        [Inject]
        public CocoDressStateModel buttonStateModel { get; set; }

        [Inject]
        public GameRoleStateModel roleStateModel { get; set; }

        [Inject]
        public FTUEGuideSignal FtueGuideSignal { get; set; }

        [Inject]
        public GameSaveModule SaveModule { get; set; }

        [Inject]
        public CocoStoreControl StoreControl{ get; set;}

        [SerializeField]
        private GameObject m_ScaleParent;
        [SerializeField]
        private CocoScrollControl m_ScrollControl;
        [SerializeField]
        private RectTransform m_ItemRoot;
        [SerializeField]
        private RectTransform m_LevelTrans;

        /// <summary>
        /// The back paths set this before calling Hide, so Hide's completion dispatches
        /// StepBackSingal instead of StepCompleteSingal.
        /// </summary>
        private bool m_GoBack = false;

        /// <summary>
        /// Items whose level-unlock effect has not yet been shown; InitItems fills it and
        /// PlayButtonLevel plays it.
        /// </summary>
        private List<WeddingSelectDancerItem> m_ButtonLevelPlayList;

        private WeddingSelectDancerItem m_SelectItem;

        public static WeddingSelectDancerView Create(Transform parent)
        {
            return CocoLoad.Instantiate<WeddingSelectDancerView>("wedding_popup_selectdancer", parent, CocoLoad.TransStayOption.Local);
        }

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

        private void Show()
        {
            CocoAudio.PlaySound("Sfx/Video 1/Ceremony/dance_popup_2-1.38", false);
            // Touch stays off from here until PlayButtonLevel finishes, so no item can be picked
            // while the popup grows or the unlock effect plays.
            CocoMainController.Instance.TouchEnable = false;
            this.m_ScaleParent.transform.localScale = Vector3.zero;
            this.gameObject.SetActive(true);

            LeanTween.cancel(this.m_ScaleParent);
            FtueDDNAExtensions.TutorialStepStart("Mission1_wedding_dancers");
            // Like the Hide tween, this one ignores time scale.
            LeanTween.scale(m_ScaleParent, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                // The tutorial hint and the unlock animation start only once the popup has reached
                // full size.
                CheckFtue();
                StartCoroutine(this.PlayButtonLevel());
            });
        }

        private bool m_InHide = false;
        /// <summary>
        /// m_InHide makes any second call do nothing, such as a close tap during the hide tween, so
        /// the tween does not restart and no second step signal is sent.
        /// </summary>
        private void Hide()
        {
            if (m_InHide)
            {
                return;
            }

            m_InHide = true;
            this.FtueGuideSignal.Dispatch(FtueSubStep.Non);
            CocoMainController.Instance.TouchEnable = false;
            LeanTween.cancel(this.m_ScaleParent);
            LeanTween.scale(m_ScaleParent, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutSine).setIgnoreTimeScale(true).setOnComplete(() =>
            {
                Destroy(this.gameObject);
                // Touch, turned off at the start of Hide, is restored here whichever signal
                // follows.
                CocoMainController.Instance.TouchEnable = true;
                if (m_GoBack)
                {
                    WeddingSignals.StepBackSingal.Dispatch(WeddingSceneStep.SelectDancer);
                }
                else
                {
                    WeddingSignals.StepCompleteSingal.Dispatch(WeddingSceneStep.SelectDancer);
                }
            });
        }

        protected override void Start()
        {
            base.Start();
            this.InitItems();
            this.Show();
        }

        private void InitItems()
        {
            this.m_ScrollControl.ScrollRect.enabled = false;
            // Clap offers three dancers and every other step type offers six. The root width set
            // below grows with count: 3 items give 364*3 + 30*2 + 40 = 1192, and 6 items give
            // 2374.
            int count = m_SceneData.stepType == WeddingStepType.Clap ? 3 : 6;

            // item root
            m_ItemRoot.SetWidth(364 * count + 30 * (count - 1) + 40);
            // Puts the content at x = 0; PlayButtonLevel reads this position as its starting point
            // when it scrolls.
            m_ItemRoot.transform.SetLocal_X(0);

            //判断是否已购买
            var isPurchased = StoreControl.IsPurchased(CocoStoreID.DanceMoves);
            // Test only
            isPurchased = false;
            m_ButtonLevelPlayList = new List<WeddingSelectDancerItem>();
            // Supplies each item's unlock level for the current step type and dancer number i.
            WeddingDancerConfidData config = new WeddingDancerConfidData();
            // items
            for (int i = 1; i <= count; i++)
            {
                WeddingSelectDancerItem item = WeddingSelectDancerItem.Create(m_ItemRoot);
                // Dancer numbers are 1-based and match the loop counter.
                item.Init(m_SceneData.stepType, i);
                item.OnClickAction = this.OnSelect;

                var data = new CocoLockableItemData
                {
                    itemId = m_SceneData.stepType.GetID(i),
                    level = config.GetLockLevel(m_SceneData.stepType, i),
                    storeProductId = CocoStoreID.DanceMoves,
                    lockType = CocoLockType.Level
                };
                // The condition below reads the resulting lock state and level label back through
                // item.ButtonState.
                item.SetLockInfo(data, buttonStateModel);
                var buttonState = item.ButtonState;

                //条件清理
                if (data.level != 1 && !buttonState.IsLocked && data.lockType == CocoLockType.Level && !isPurchased && !this.SaveModule.AchievementData.buttonLevelData.Contains(buttonState.FlurryKey))
                {
                    // An item qualifies only if it needs a level above 1, is already unlocked, has
                    // the Level lock type, and its FlurryKey is not yet in the saved
                    // buttonLevelData. PlayButtonLevel adds that key, so each item's effect plays
                    // once across sessions.
                    buttonState.LevelLabel.gameObject.SetActive(true);
                    this.m_ButtonLevelPlayList.Add(item);
                }
            }

            // The ScrollRect, disabled at the top of this method while items are created and the
            // root is resized, is switched back on one frame later.
            StartCoroutine(CocoWait.WaitForFrame(1, () =>
            {
                this.m_ScrollControl.ScrollRect.enabled = true;
            }));
        }
        
        private void OnSelect(WeddingSelectDancerItem item)
        {
            // Tapping the current selection again, or a null item, does nothing.
            if (item == null || m_SelectItem == item)
                return;

            if (m_SelectItem != null)
            {
                m_SelectItem.SetUnselect();
            }
            this.m_SelectItem = item;
            this.m_SelectItem.SetSelect();

            // The chosen index goes into the shared scene data before Hide, so the next step can
            // read it once StepComplete is dispatched.
            m_SceneData.dancerIndex = item.DancerIndex;
            this.Hide();
            FtueDDNAExtensions.TutorialStepComplete("Mission1_wedding_dancers");
            this.FtueGuideSignal.Dispatch(FtueSubStep.Non);
        }

        private void OnButtonClick(CocoUINormalButton button)
        {
            if (button.ButtonID == CocoUIButtonID.Wedding_Popup_Close)
            {
                // Hide still runs after the scene change request, and because m_GoBack is false
                // its completion dispatches StepCompleteSingal.
                CocoMainController.EnterScene(CocoSceneID.Map);
                this.Hide();
            }

            if(button.ButtonID == CocoUIButtonID.Wedding_Popup_Back)
            {
                // m_GoBack is set before Hide, so the later tween completion dispatches
                // StepBackSingal.
                m_GoBack = true;
                this.Hide();
            }
        }

        protected override void OnBackButtonClick()
        {
            base.OnBackButtonClick();
            // After the base back handling, the popup closes as a step back, the same as the Back
            // button.
            m_GoBack = true;
            Hide();
        }

        #region ftue
        private void CheckFtue()
        {
            // The hint only appears while the tutorial is unfinished and its current step is
            // Ftue_Wedding.
            if (roleStateModel.IsFtueFinished)
            {
                return;
            }

            if (roleStateModel.FtueCurStep == FtueStep.Ftue_Wedding)
            {
                this.FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dance_dancer);
                // The first horizontal scroll beyond 0.1 of the normalized position clears the
                // hint; RemoveAllListeners then detaches this handler, so it acts only once.
                this.m_ScrollControl.ScrollRect.onValueChanged.AddListener((offset) =>
                {
                    if (Mathf.Abs(offset.x) > 0.1f)
                    {
                        this.m_ScrollControl.ScrollRect.onValueChanged.RemoveAllListeners();
                        this.FtueGuideSignal.Dispatch(FtueSubStep.Non);
                    }
                });
            }
        }
        #endregion

        #region Item button level
        private IEnumerator PlayButtonLevel()
        {
            // With nothing to animate, the coroutine only restores touch, ending the lock that
            // Show set.
            if (this.m_ButtonLevelPlayList.Count == 0)
            {
                CocoMainController.Instance.TouchEnable = true;
                yield break;
            }

            // Only the last qualifying item's x is compared with a point 471 to the right of
            // m_LevelTrans; if the item lies beyond that point, the list is scrolled toward it.
            float show_X = m_ButtonLevelPlayList[m_ButtonLevelPlayList.Count - 1].transform.localPosition.x;
            float screen_X = m_LevelTrans.localPosition.x + 471;

            if (show_X > screen_X)
            {
                this.m_ScrollControl.ScrollRect.enabled = false;
                //放一半
                float x = m_ItemRoot.transform.localPosition.x;
                // Example: with the root at x 0, screen_X 471 and show_X 1500, end = 0 + 471 -
                // 1500 - 200 = -1229 and time = 1029 / 1800 ≈ 0.57 s.
                float end = x + screen_X - show_X - 200;
                // maxEnd stops the scroll from passing the end of the content: with six items the
                // root is 2374 wide, so end is never below 944 - 2374 = -1430.
                float maxEnd = 944 - m_ItemRoot.GetComponent<RectTransform>().GetWidth();
                if (end < maxEnd)
                {
                    end = maxEnd;
                }
                float time = Mathf.Abs(screen_X - show_X) / 1800f;
                LeanTween.moveLocalX(m_ItemRoot.gameObject, end, time);

                // Scrolling is re-enabled only 0.1 s after the tween's duration, so the user
                // cannot drag during the move.
                yield return new WaitForSeconds(time + 0.1f);
                this.m_ScrollControl.ScrollRect.enabled = true;
            }

            //ready to play
            foreach (var item in m_ButtonLevelPlayList)
            {
                item.ButtonState.PlayLevelReleaseEffct();
                // Recording the FlurryKey keeps InitItems from selecting this item again; the
                // SaveState below persists all keys at once.
                this.SaveModule.AchievementData.buttonLevelData.AddItem(item.ButtonState.FlurryKey);
            }
            CocoAudio.PlaySound(CocoAudioID.Button_Click_07);
            this.SaveModule.SaveState();
            CocoMainController.Instance.TouchEnable = true;
        }
        #endregion
    }
}
