/*
 * Runs the popup where the player builds a dance routine from a scrolling row of step items, built
 * from the lock config, into a fixed set of slots. Start wires the slot and item callbacks, builds
 * the items, then slides the panel in; when the slide ends it may show the tutorial hand, then
 * plays the unlock reveal for newly unlocked steps. Every slot change goes through UpdateGoButton,
 * which recounts step use, greys out steps used twice, and enables Go only when every slot is
 * filled. Go stores the slots in the shared scene data and signals completion, while Back signals
 * a step back, and both destroy the popup.
 */
using ZenmeNia;
using Game.Common;
using Game.FTUE;
using Game.SaveModule;
using System;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Wedding
{
    /// <summary>
    /// Step selection popup; Back and the base class's back hook both end in OnBackButtonClick,
    /// while Go ends in OnGoButtonClick.
    /// </summary>
    public class ContestStepControl : GameBackView
    {
        [SerializeField]
        private TallenorUINormalButton m_BackButton;

        [SerializeField]
        private ContestStepGoButton m_GoButton;

        [SerializeField]
        private Transform m_LevelTrans;

        [SerializeField]
        private GameObject m_SelectRoot;

        [SerializeField]
        private TallenorScrollControl m_ScrollControl;

        /// <summary>
        /// Target slots of the routine: their count is how many steps Go requires, and their order
        /// is the order GetStepData hands to the scene data.
        /// </summary>
        [SerializeField]
        private List<ContestStepSelectItem> m_SelectedList;

        [SerializeField]
        private RectTransform m_OriginRoot;

        private List<ContestStepItem> m_OriginList;

        /// <summary>
        /// Fixed once in Start from whether the tutorial is finished; while true, slot changes hide
        /// the hand and dispatch tutorial sub-steps.
        /// </summary>
        private bool m_InGuide;

        /// <summary>
        /// Items whose level lock has been passed but whose reveal is not yet recorded in save
        /// data; filled by InitOriginButton and consumed once by PlayButtonLevel.
        /// </summary>
        private List<ContestStepItem> m_ButtonLevelPlayList;

        /// <summary>
        /// Must be set through SetRoleControl before the player taps a step, Go or Back, since all
        /// three paths call into it.
        /// </summary>
        private WeddingRoleControl m_RoleControl;

        private StepLockConfigData m_LockConfigData;

        public bool InGuide
        {
            get
            {
                return this.m_InGuide;
            }
        }


        /// <summary>
        /// Item whose progress bar is running; a new preview stops it first so only one bar fills
        /// at a time.
        /// </summary>
        private ContestStepItem m_PlayButton;

        [Inject]
        public WeddingSceneData m_SceneData
        {
            get;
            set;
        }

        [Inject]
        public TallenorDressStateModel buttonStateModel
        {
            get;
            set;
        }

        [Inject]
        public GameRoleStateModel roleStateModel
        {
            get;
            set;
        }

        [Inject]
        public FTUEGuideSignal FtueGuideSignal
        {
            get;
            set;
        }

        [Inject]
        public GameSaveModule SaveModule
        {
            get;
            set;
        }

        [Inject]
        public TallenorStoreControl StoreControl
        {
            get;
            set;
        }

        /// <summary>
        /// Keyed by the 1-based step index (lock-list index plus one), matching
        /// ContestStepData.index; count is how many slots hold that step and is rebuilt from zero
        /// by UpdateSlectedCount.
        /// </summary>
        private Dictionary<int, StepCountItem> m_SelectedCountDict;

        /// <summary>
        /// Created lazily by PlayGuide and stays null outside the tutorial, so every hide call
        /// checks it first.
        /// </summary>
        private CCGuideManager m_GuideManager;

        public static ContestStepControl Create(Transform parent)
        {
            return TallenorLoad.Instantiate<ContestStepControl>("wedding_popup_selectstep", parent, TallenorLoad.TransStayOption.Non);
        }

        public void SetRoleControl(WeddingRoleControl roleControl)
        {
            this.m_RoleControl = roleControl;
        }

        /// <summary>
        /// Order matters: slot callbacks and step items must exist before Show, because Show's
        /// tween callback reads the guide button and the level reveal list.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            this.m_InGuide = !this.roleStateModel.IsFtueFinished;
            this.m_GoButton.OnClickEvent += this.OnGoButtonClick;
            this.m_BackButton.handleClick = true;
            this.m_BackButton.OnClickEvent += this.OnBackClick;
            this.InitSelectedButton();
            this.InitOriginButton();
            // Show blocks touch input; it is restored by the tween callback in guide mode or at
            // the end of PlayButtonLevel.
            StartCoroutine(this.Show());
            TallenorAudio.PlaySound("Sfx/Video 1/Ceremony/dance_popup_3-2.04", false);
            this.CheckFtue();
        }

        /// <summary>
        /// Blocks input and slides the select panel from local Y 120 down to 0 over 0.4 s. The
        /// coroutine itself ends at once; guide and reveal start only in the tween's completion
        /// callback.
        /// </summary>
        private IEnumerator Show()
        {
            TallenorMainController.Instance.TouchEnable = false;
            this.m_SelectRoot.transform.SetLocal_Y(120f);
            LeanTween.moveLocalY(this.m_SelectRoot, 0f, 0.4f).setEaseInSine().setOnComplete(delegate
            {
                if (this.m_InGuide)
                {
                    // In guide mode input comes back right away so the player can follow the hand
                    // while the reveal runs.
                    TallenorMainController.Instance.TouchEnable = true;
                    this.PlayGuide(this.GetGuideButton());
                    // The first horizontal scroll past 0.1 of normalized position (for example
                    // offset.x 0.15) hides the hand and removes every listener on this event, so
                    // it fires only once.
                    this.m_ScrollControl.ScrollRect.onValueChanged.AddListener(delegate(Vector2 offset)
                    {
                        if (Mathf.Abs(offset.x) > 0.1f)
                        {
                            this.m_ScrollControl.ScrollRect.onValueChanged.RemoveAllListeners();
                            if (this.m_GuideManager != null)
                            {
                                this.m_GuideManager.HideHandClick();
                            }
                        }
                    });
                }
                StartCoroutine(PlayButtonLevel());
            });
            // Runs immediately, before the slide ends, so Go starts disabled and all use counts
            // start at zero.
            this.UpdateGoButton();
            yield break;
        }

        /// <summary>
        /// Slot drags go to the swap logic, and clearing a slot by tapping it refreshes Go and
        /// counts through OnClearAction.
        /// </summary>
        private void InitSelectedButton()
        {
            foreach (ContestStepSelectItem obj in this.m_SelectedList)
            {
                obj.OnDragEndAction = new Action<ContestStepSelectItem, Vector2>(this.OnSelectButtonDragEnd);
                obj.OnClearAction = new Action(this.UpdateGoButton);
            }
        }

        /// <summary>
        /// Creates one item per entry of the sort array for the current level number, giving each a
        /// 1-based step index and its lock state from the config.
        /// </summary>
        private void InitOriginButton()
        {
            this.m_ButtonLevelPlayList = new List<ContestStepItem>();
            bool movesPurchased = this.StoreControl.IsPurchased(TallenorStoreID.DanceMoves);

            movesPurchased = false;
            this.m_LockConfigData = new StepLockConfigData(this.m_SceneData.stepType);
            // Entries are 0-based indices into lockDataList; for example entry 4 creates item_005
            // with step index 5.
            List<int> sortArray = this.m_LockConfigData.GetSortArray(this.SaveModule.LevelData.LevelNum);
            this.m_SelectedCountDict = new Dictionary<int, StepCountItem>();
            this.m_OriginList = new List<ContestStepItem>();
            foreach (int i in sortArray)
            {
                ContestStepItem contestStepItem = ContestStepItem.Create(this.m_OriginRoot);
                contestStepItem.Init(new ContestStepData
                {
                    type = this.m_SceneData.stepType,
                    index = i + 1
                }, this.m_ScrollControl.DragRootObj.transform);
                contestStepItem.name = string.Format("item_{0:D3}", i + 1);
                StepLockInfo lockInfo = this.m_LockConfigData.lockDataList[i];
                contestStepItem.SetLockState(this.buttonStateModel, lockInfo);
                contestStepItem.OnDragEndAction = new Action<ContestStepItem, Vector2>(this.OnOriginButtonDragEnd);
                contestStepItem.OnClickAction = new Action<ContestStepItem>(this.OnOriginButtonClick);
                // Dictionary.Add throws on a repeated key, so the sort array must hold each index
                // once.
                this.m_SelectedCountDict.Add(i + 1, new StepCountItem
                {
                    itemButton = contestStepItem,
                    count = 0
                });
                DancerButtonState buttonState = contestStepItem.ButtonState;
                // A step joins the reveal list only if it is level-locked above level 1, already
                // unlocked, and its FlurryKey is not yet in buttonLevelData, so each reveal plays
                // once per save.
                if (lockInfo.level != 1 && !buttonState.IsLocked && lockInfo.LockType == TallenorLockType.Level && !movesPurchased && !this.SaveModule.AchievementData.buttonLevelData.Contains(buttonState.FlurryKey))
                {
                    buttonState.LevelLabel.gameObject.SetActive(true);
                    this.m_ButtonLevelPlayList.Add(contestStepItem);
                }
            }
        }

        /// <summary>
        /// Drops the dragged step into the first slot whose rect contains the release point,
        /// replacing what it held; a release outside every slot changes nothing.
        /// </summary>
        private void OnOriginButtonDragEnd(ContestStepItem stepButton, Vector2 screenPos)
        {
            foreach (ContestStepSelectItem contestStepSelectItem in this.m_SelectedList)
            {
                if (contestStepSelectItem.Contains(screenPos))
                {
                    contestStepSelectItem.SetStepData(stepButton.StepData);
                    this.UpdateGoButton();
                    return;
                }
            }
        }

        /// <summary>
        /// A tap always previews the step's animation, then fills the first empty slot; with all
        /// slots full only the preview plays.
        /// </summary>
        private void OnOriginButtonClick(ContestStepItem stepButton)
        {
            this.PlayAnimation(stepButton);
            foreach (ContestStepSelectItem contestStepSelectItem in this.m_SelectedList)
            {
                if (contestStepSelectItem.StepData == null)
                {
                    this.StopGuide();
                    contestStepSelectItem.SetStepData(stepButton.StepData);
                    this.UpdateGoButton();
                    break;
                }
            }
        }

        /// <summary>
        /// Picks the first unlocked step among keys 1 to 12 that is used fewer than twice, falling
        /// back to step 1; the dictionary must hold those keys for the lookups to succeed.
        /// </summary>
        public Transform GetGuideButton()
        {
            for (int i = 1; i <= 12; i++)
            {
                StepCountItem stepCountItem = this.m_SelectedCountDict[i];
                if (stepCountItem.itemButton.LockType == TallenorLockType.Non && stepCountItem.count < 2)
                {
                    return stepCountItem.itemButton.transform;
                }
            }
            return this.m_SelectedCountDict[1].itemButton.transform;
        }

        /// <summary>
        /// A tap on the item already playing is ignored so its bar does not restart; otherwise the
        /// previous bar is stopped and the new one fills over the role's animation length.
        /// </summary>
        private void PlayAnimation(ContestStepItem stepButton)
        {
            if (stepButton.InPlay)
            {
                return;
            }
            if (this.m_PlayButton != null)
            {
                this.m_PlayButton.StopPlay();
            }
            this.m_PlayButton = stepButton;
            this.m_RoleControl.PlayAnimation(stepButton.StepData);
            this.m_PlayButton.Play(this.m_RoleControl.AnimationLength);
        }

        /// <summary>
        /// Dropping on another slot swaps contents, for example A dropped on empty C leaves C
        /// holding A and the source cleared; dropping on itself leaves it unchanged, and dropping
        /// outside every slot empties the source.
        /// </summary>
        private void OnSelectButtonDragEnd(ContestStepSelectItem stepButton, Vector2 screenPos)
        {
            foreach (ContestStepSelectItem contestStepSelectItem in this.m_SelectedList)
            {
                if (contestStepSelectItem.Contains(screenPos))
                {
                    ContestStepData stepData = contestStepSelectItem.StepData;
                    contestStepSelectItem.SetStepData(stepButton.StepData);
                    stepButton.SetStepData(stepData);
                    this.UpdateGoButton();
                    return;
                }
            }
            stepButton.SetStepData(null);
            this.UpdateGoButton();
        }

        /// <summary>
        /// Go is enabled only when every slot holds a step, for example 3 of 4 filled keeps it
        /// disabled. In guide mode the hand is hidden, and once all are filled the sub-step
        /// pointing the guide at Go is dispatched.
        /// </summary>
        private void UpdateGoButton()
        {
            int count = this.m_SelectedList.Count;
            int filledCount = 0;
            foreach (ContestStepSelectItem contestStepSelectItem in this.m_SelectedList)
            {
                if (contestStepSelectItem.StepData != null)
                {
                    filledCount++;
                }
            }
            bool allFilled = filledCount >= count;
            this.m_GoButton.SetButtonEnable(allFilled);
            this.UpdateSlectedCount();
            if (this.m_InGuide)
            {
                this.StopGuide();
                if (allFilled)
                {
                    this.FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dance_gobutton);
                }
            }
        }

        private bool ContainsDifferent(List<ContestStepData> left, List<ContestStepData> right)
        {
            using (List<ContestStepData>.Enumerator enumerator = left.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ContestStepData left_data = enumerator.Current;
                    foreach (ContestStepData contestStepData in right)
                    {
                        if (contestStepData.index == left_data.index)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        private bool IsItemDataSelected(ContestStepData itemData)
        {
            foreach (ContestStepSelectItem contestStepSelectItem in this.m_SelectedList)
            {
                ContestStepData stepData = contestStepSelectItem.StepData;
                if (stepData != null && stepData == itemData)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Disables further clicks, stops the preview, stores the slot steps in slot order, signals
        /// the select step as complete, destroys the popup, then records the chosen item IDs under
        /// key_choreographer.
        /// </summary>
        private void OnGoButtonClick(TallenorUINormalButton button)
        {
            button.handleClick = false;
            this.m_RoleControl.Stop();
            List<ContestStepData> stepData = this.GetStepData();
            this.m_SceneData.SetStepData(stepData);
            WeddingSignals.StepCompleteSingal.Dispatch(WeddingSceneStep.SelectStep);
            // Object.Destroy takes effect after the current frame's update, so the lines below
            // still run.
            UnityEngine.Object.Destroy(base.gameObject);
            this.FtueGuideSignal.Dispatch(FtueSubStep.Non);
            List<string> stringList = new List<string>();
            foreach (ContestStepData contestStepData in stepData)
            {
                stringList.Add(contestStepData.GetItemID());
            }
            GameCenterData.Instance.AddUserData("key_choreographer", stringList.ToArray());
        }

        private void OnBackClick(TallenorUINormalButton button)
        {
            this.OnBackButtonClick();
        }

        /// <summary>
        /// Discards the slot choices; stops the preview and signals a step back before destroying
        /// the popup.
        /// </summary>
        protected override void OnBackButtonClick()
        {
            this.StopGuide();
            this.m_BackButton.handleClick = false;
            this.m_RoleControl.Stop();
            WeddingSignals.StepBackSingal.Dispatch(WeddingSceneStep.SelectStep);
            UnityEngine.Object.Destroy(base.gameObject);
        }

        /// <summary>
        /// Empty slots are skipped, so the list can be shorter than the slot count, though Go is
        /// only enabled once all are filled.
        /// </summary>
        private List<ContestStepData> GetStepData()
        {
            List<ContestStepData> list = new List<ContestStepData>();
            foreach (ContestStepSelectItem contestStepSelectItem in this.m_SelectedList)
            {
                if (contestStepSelectItem.StepData != null)
                {
                    list.Add(contestStepSelectItem.StepData);
                }
            }
            return list;
        }

        /// <summary>
        /// Resets all counts, tallies each filled slot by step index, then greys out any step held
        /// twice; for example step 3 in slots 1 and 4 reaches count 2 and its item stops reacting
        /// to taps and drags.
        /// </summary>
        private void UpdateSlectedCount()
        {
            foreach (int key in this.m_SelectedCountDict.Keys)
            {
                this.m_SelectedCountDict[key].count = 0;
            }
            foreach (ContestStepSelectItem contestStepSelectItem in this.m_SelectedList)
            {
                if (!(contestStepSelectItem.StepData == null))
                {
                    this.m_SelectedCountDict[contestStepSelectItem.StepData.index].count++;
                }
            }
            foreach (StepCountItem stepCountItem in this.m_SelectedCountDict.Values)
            {
                stepCountItem.itemButton.SetUseEnable(stepCountItem.count < 2);
            }
        }

        private void CheckFtue()
        {
            if (this.roleStateModel.IsFtueFinished)
            {
                return;
            }
        }

        /// <summary>
        /// Acts only in guide mode; creates the guide manager under this popup on first use and
        /// shows the hand at the button's world position.
        /// </summary>
        private void PlayGuide(Transform buttonTransform)
        {
            if (!this.m_InGuide)
            {
                return;
            }
            if (this.m_GuideManager == null)
            {
                this.m_GuideManager = CCGuideManager.Create(base.transform);
            }
            this.m_GuideManager.ShowHandClick(buttonTransform.transform.position, false);
        }

        /// <summary>
        /// Always dispatches FtueSubStep.Non, so a caller wanting a new sub-step must dispatch it
        /// afterward, as UpdateGoButton does.
        /// </summary>
        private void StopGuide()
        {
            if (this.m_GuideManager != null)
            {
                this.m_GuideManager.HideHandClick();
            }
            this.FtueGuideSignal.Dispatch(FtueSubStep.Non);
        }

        /// <summary>
        /// If the last listed item sits right of m_LevelTrans, scrolls the content to bring it into
        /// view, then plays every unlock effect, records each key in the save, saves, and restores
        /// touch input.
        /// </summary>
        private IEnumerator PlayButtonLevel()
        {
            if (m_ButtonLevelPlayList.Count == 0)
            {
                TallenorMainController.Instance.TouchEnable = true;
                yield break;
            }
            float show_X = m_ButtonLevelPlayList[m_ButtonLevelPlayList.Count - 1].transform.localPosition.x;
            float scroolWidth = m_ScrollControl.GetComponent<RectTransform>().GetWidth();
            float screen_X = m_LevelTrans.localPosition.x;
            if (show_X > screen_X)
            {
                // Scrolling is turned off so the ScrollRect does not move the content during the
                // tween.
                m_ScrollControl.ScrollRect.enabled = false;
                float scoroll_X = m_OriginRoot.localPosition.x;
                // Content shifts by the gap between the item and m_LevelTrans plus a net -6; for
                // example content at 0, m_LevelTrans at 300 and the item at 900 give 0 + 300 - 900
                // - 6 = -606.
                float end_X = scoroll_X + screen_X - show_X + 44f - 50f;

                // Furthest-left content position that still fills the view; for example view width
                // 1000 and content width 1500 give -500, so -606 is clamped to -500.
                float maxEnd = scroolWidth - m_OriginRoot.GetWidth();
                if (end_X < maxEnd)
                {
                    end_X = maxEnd;
                }

                // Duration is the distance at 1800 units per second, so 600 units take a third of
                // a second; the wait adds 0.1 s before scrolling is turned back on.
                float time = Mathf.Abs(screen_X - show_X) / 1800f;
                LeanTween.moveLocalX(m_OriginRoot.gameObject, end_X, time);
                yield return new WaitForSeconds(time + 0.1f);
                m_ScrollControl.ScrollRect.enabled = true;
            }
            foreach (ContestStepItem button in m_ButtonLevelPlayList)
            {
                button.ButtonState.PlayLevelReleaseEffct();
                // Recording the key keeps InitOriginButton from listing this step for reveal
                // again.
                SaveModule.AchievementData.buttonLevelData.AddItem(button.ButtonState.FlurryKey);
            }
            TallenorAudio.PlaySound(TallenorAudioID.Button_Click_07, false);
            SaveModule.SaveState();
            TallenorMainController.Instance.TouchEnable = true;
        }
    }
}

/// <summary>
/// Lock-state control for a step item, adding the unlock reveal effect and reading the game level
/// from the schedule.
/// </summary>
public class DancerButtonState : GameButtonStateControl
{
    [SerializeField]
    private Image m_LevelBg;
    [SerializeField]
    private GameObject m_EffectPrefabs;

    [Inject]
    public GameSaveModule GameSaveModule
    {
        get;
        set;
    }

    /// <summary>
    /// Hides the level badge, spawns the effect prefab as a child at this button's position, and
    /// fades the level background out over 0.1 s if one is assigned.
    /// </summary>
    public void PlayLevelReleaseEffct()
    {
        m_LevelShowObj.gameObject.SetActive(false);
        GameObject obj = UnityEngine.GameObject.Instantiate(m_EffectPrefabs, transform);
        obj.transform.position = transform.position;
        if (m_LevelBg != null)
        {
            LeanTween.alpha(m_LevelBg.rectTransform, 0f, 0.1f);
        }
    }

    /// <summary>
    /// The level used for lock checks is the schedule's current day number.
    /// </summary>
    protected override int GetGameLevel()
    {
        return GameSaveModule.ScheduleData.CurDayNum;
    }
}
