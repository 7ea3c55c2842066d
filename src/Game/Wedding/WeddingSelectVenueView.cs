/*
 * A venue picker built on the sliding wedding popup. On Start it finds the venue buttons under the
 * item root and restores the venue saved in the current task's wedding data. It shows the selected
 * venue by moving one shared marker object onto the chosen button. Each new pick is saved and
 * dispatched at once. The Venue task is completed only when OK closes the popup with a venue
 * selected.
 */
using UnityEngine;
using ZenmeNia;
using Game.Task;

namespace Game.Wedding {

    public class WeddingSelectVenueView : WeddingSelectBaseView<WeddingSelectItemButton> {


        [SerializeField]
        private GameObject m_SelectObj;
        [SerializeField]
        private GameObject m_ItemRoot;

        private WeddingSaveData m_SaveData;//记录数据的


        public static WeddingSelectVenueView Create(Transform parent) {
            return CocoLoad.Instantiate<WeddingSelectVenueView>("wedding_popup_selectvenue", parent, CocoLoad.TransStayOption.Local);
        }

        protected override void Start() {
            base.Start();
            m_ButtonOK.gameObject.SetActive(false);
            // The marker and the OK button stay hidden until a saved or newly picked venue gives
            // them a place.
            m_SelectObj.gameObject.SetActive(false);

            m_SaveData = TaskManager.TaskRecordModel.CurSelectTask.WeddingData;
            //准备子类
            WeddingSelectItemButton[] itemButtons = m_ItemRoot.GetComponentsInChildren<WeddingSelectItemButton>();
            foreach (var item in itemButtons) {
                item.OnClickAction = OnItemSelect;
                // A button whose tag index matches the saved index_Venue becomes the current
                // selection. The marker is moved onto it in world space.
                if (item.ItemTag.index == m_SaveData.index_Venue) {
                    m_SelectItem = item;
                    m_SelectObj.transform.position = item.transform.position;
                    m_SelectObj.SetActive(true);
                    m_ButtonOK.gameObject.SetActive(true);
                }
            }
        }

        protected override void OnShow() {
            base.OnShow();
            TaskItem curTask = TaskModule.CurSelectTask.GetTaskItem(TaskType.Venue);
            m_TaskTip.ShowTip(curTask);
        }

        private void OnItemSelect(WeddingSelectItemButton item) {
            if (m_SelectItem == item)
                return;
            m_SelectItem = item;
            m_SelectObj.transform.position = item.transform.position;
            m_SelectObj.SetActive(true);
            // The venue index is written through m_SaveData, then the current task is saved and
            // the use signal is sent with the task id for that venue.
            m_SaveData.index_Venue = m_SelectItem.ItemTag.index;
            TaskManager.TaskRecordModel.SaveCurTask();
            UseSignal.Dispatch(TaskType.Venue, WeddingTaskConfigData.GetTaskID(TaskType.Venue, item.ItemTag.index));
            m_ButtonOK.gameObject.SetActive(true);
        }

        protected override void OnButtonClick(CocoUINormalButton button) {
            base.OnButtonClick(button);
            if (button.ButtonID == CocoUIButtonID.Wedding_Popup_OK) {
                _clickOkButton = true;
                Hide();
            }
        }

        protected override void OnHide() {
            base.OnHide();
            // Back and close leave the task open. Only OK with a selection completes it.
            if (_clickOkButton && m_SelectItem != null) {
                TaskManager.CompleteTask(TaskType.Venue);
            }
        }

    }

}
