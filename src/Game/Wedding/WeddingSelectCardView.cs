/*
 * A thank-you-card picker built on the sliding wedding popup. On Start it restores the card saved
 * in the current task's wedding data and gives each card a level lock from a fixed table. It also
 * lists unlocked cards whose level label has not yet been shown. On show it scrolls to the last
 * such card, plays each card's unlock effect, records each card key in the achievement data, and
 * turns touch back on. Each pick is saved and dispatched at once. The ThanksCard task is completed
 * only when OK closes the popup with a card selected, and the tutorial step moves along with these
 * clicks.
 */
using UnityEngine;
using TabTale;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game.Task;
using Game.FTUE;
using Game.SaveModule;

namespace Game.Wedding {

    public class WeddingSelectCardView : WeddingSelectBaseView<WeddingCardItem> {


        [SerializeField]
        private CocoScrollControl m_ScrollControl;
        [SerializeField]
        private GameObject m_ItemRoot;
        [SerializeField]
        private GameObject m_LevelPos;

        private WeddingSaveData m_SaveData;//记录数据的


        [Inject]
        public GameRoleStateModel RoleStateModel { get; set; }

        [Inject]
        public FTUEGuideSignal FtueGuideSignal { get; set; }

        
        [Inject]
        public CocoDressStateModel ButtonStateModel { get; set; }

        [Inject]
        public CocoStoreControl StoreControl{ get; set; }

        [Inject]
        public GameSaveModule SaveModule{ get; set; }

        /// <summary>
        /// Cards whose level label should play its reveal this time. Filled in Start and used by
        /// PlayButtonLevel.
        /// </summary>
        private List<WeddingCardItem> m_ButtonLevelPlayList;

        public static WeddingSelectCardView Create(Transform parent) {
            return CocoLoad.Instantiate<WeddingSelectCardView>("wedding_popup_selectcard", parent, CocoLoad.TransStayOption.Local);
        }

        protected override void Start() {
            base.Start();
            m_ButtonOK.gameObject.SetActive(false);
            m_SaveData = TaskManager.TaskRecordModel.CurSelectTask.WeddingData;
            m_ButtonLevelPlayList = new List<WeddingCardItem>();

            bool buttonPurchased = StoreControl.IsPurchased(CocoStoreID.DanceMoves);
            buttonPurchased = false;

            //准备子类
            WeddingCardItem[] itemButtons = m_ItemRoot.GetComponentsInChildren<WeddingCardItem>();
            // The table is indexed by ButtonData - 1, so card data must run from 1 to 12. For
            // example, card 4 reads index 3 and gets lock level 3.
            int[] lockArray = new int[]{2, 2, 2, 3, 5, 8, 10,13, 16, 19,22, 24};
            for (int i = 0; i < itemButtons.Length; i++) {
                WeddingCardItem item = itemButtons[i];
                item.OnClickAction = OnItemSelect;
                int showLevel = lockArray[item.ButtonData - 1];

                item.InitState(ButtonStateModel, showLevel);
                // Restores the saved choice, so the OK button shows at once when a card was picked
                // before.
                if (item.ButtonData == m_SaveData.index_Card) {
                    m_SelectItem = item;
                    m_SelectItem.SetSelectState(true);
                    m_ButtonOK.gameObject.SetActive(true);
                }

                DancerButtonState buttonState = item.ButtonState;
                // A card joins the reveal list only if it is unlocked and its FlurryKey is not yet
                // in buttonLevelData. PlayButtonLevel adds that key, so each card's reveal plays
                // once across sessions.
                if (showLevel != 1 && !buttonState.IsLocked && !buttonPurchased && !SaveModule.AchievementData.buttonLevelData.Contains(buttonState.FlurryKey)) {
                    buttonState.LevelLabel.gameObject.SetActive(true);
                    m_ButtonLevelPlayList.Add(item);
                }


            }
        }

        protected override void OnShow() {
            base.OnShow();
            TaskItem curTask = TaskModule.CurSelectTask.GetTaskItem(TaskType.ThanksCard);
            m_TaskTip.ShowTip(curTask);
            CheckFtue();

            // Started after the slide-in ends. Both paths of the coroutine set TouchEnable back to
            // true.
            StartCoroutine(PlayButtonLevel());
        }

        private void CheckFtue() {
            if (RoleStateModel.FtueCurStep == FtueStep.Ftue_ThankUCard) {
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_card_item);
            }
        }
        /// <summary>
        /// Picking a different card moves the highlight and writes index_Card to the current task,
        /// then saves it. It also dispatches the use signal with the task id for this card and
        /// moves the tutorial pointer from the card to the OK button.
        /// </summary>
        private void OnItemSelect(WeddingCardItem item) {
            if (m_SelectItem == item)
                return;
            if (m_SelectItem != null) {
                m_SelectItem.SetSelectState(false);
            }
			m_SelectItem = item;
            m_SelectItem.SetSelectState(true);
            TaskManager.TaskRecordModel.CurSelectTask.WeddingData.index_Card = m_SelectItem.ButtonData;
            TaskManager.TaskRecordModel.SaveCurTask();
            m_ButtonOK.gameObject.SetActive(true);
            UseSignal.Dispatch(TaskType.ThanksCard, WeddingTaskConfigData.GetTaskID(TaskType.ThanksCard, item.ButtonData));
            // The current tutorial hint is cleared first, then the OK-button step is dispatched.
            FtueGuideSignal.Dispatch(FtueSubStep.Non);
            FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_card_vbutton);
        }

        protected override void OnButtonClick(CocoUINormalButton button) {
            base.OnButtonClick(button);
            if (button.ButtonID == CocoUIButtonID.Wedding_Popup_OK) {
                _clickOkButton = true;
                Hide();
                // Runs after Hide has started. OnHide has already completed the task by this
                // point.
                CheckFtueCardVButton();
            }
        }

        private void CheckFtueCardVButton() {
            if (RoleStateModel.IsFtueFinished)
                return;
            FtueGuideSignal.Dispatch(FtueSubStep.Non);
			// Only a tutorial still at the MU step is moved to the ThankUCard step. Either way the
			// role state is saved unless the tutorial is finished.
			if (RoleStateModel.FtueCurStep == FtueStep.Ftue_MU) {
                RoleStateModel.FtueCurStep = FtueStep.Ftue_ThankUCard;
            }
            RoleStateModel.PublicSave();
        }

        protected override void OnHide() {
            base.OnHide();
            // Closing by back or close leaves the task open even when a card is selected.
            if (_clickOkButton && m_SelectItem != null) {
                TaskManager.CompleteTask(TaskType.ThanksCard);
            }
        }


        private IEnumerator PlayButtonLevel() {
            if (m_ButtonLevelPlayList.Count == 0) {
                CocoMainController.Instance.TouchEnable = true;
                yield break;
            }
            // The row scrolls only when the last card to reveal sits to the right of the
            // m_LevelPos marker.
            float show_X = m_ButtonLevelPlayList[m_ButtonLevelPlayList.Count - 1].transform.localPosition.x;
            float screen_X = m_LevelPos.transform.localPosition.x;
            if (show_X > screen_X) {
                // The user can't drag the scroll view while the row is tweened. Dragging comes
                // back 0.1 seconds after the tween's duration.
                m_ScrollControl.ScrollRect.enabled = false;
                float begin = m_ItemRoot.transform.localPosition.x;//开始的位置
                // Example: begin 0, screen_X 800 and show_X 1500 give end = 0 + 800 - 1500 - 161 =
                // -861. With a row width of 1600, maxEnd is 946 - 1600 = -654, so end is clamped
                // to -654 and the row doesn't scroll past its right edge.
                float end = begin + screen_X - show_X - 161;
                float maxEnd = 946 - m_ItemRoot.GetComponent<RectTransform>().GetWidth();
                if (end < maxEnd) {
                    end = maxEnd;
                }
                // Example: a gap of 700 units takes 700 / 1800, about 0.39 seconds.
                float time = Mathf.Abs(screen_X - show_X) / 1800;//按照左右,每秒滑动1800的速度
                LeanTween.moveLocalX(m_ItemRoot, end, time);
                yield return new WaitForSeconds(time + 0.1f);
                m_ScrollControl.ScrollRect.enabled = true;

            }
            foreach (WeddingCardItem item in m_ButtonLevelPlayList) {
                item.ButtonState.PlayLevelReleaseEffct();
                // Recording each key here keeps Start from listing this card again. The state is
                // saved once, after the loop.
                SaveModule.AchievementData.buttonLevelData.AddItem(item.ButtonState.FlurryKey);
            }
            CocoAudio.PlaySound(CocoAudioID.Button_Click_07, false);
            SaveModule.SaveState();
            CocoMainController.Instance.TouchEnable = true;
        }


    }

}
