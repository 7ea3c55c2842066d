/*
 * Shows a DJ choice popup for the current wedding task, where picking a DJ plays its music and
 * saves the choice at once. Start wires each item button to OnItemSelect and preselects the button
 * matching the saved DJ index, which also shows OK and starts that DJ's music. The first preview
 * pauses the background music through ControlMusic and sets havePlay, so OnHide knows to resume
 * it. Pressing OK hides the view, and OnHide then completes the DJ task if an item is selected.
 */
using UnityEngine;

using ZenmeNia;
using Game.Task;
using TabTale;

namespace Game.Wedding
{
    public class WeddingSelectDJView : WeddingSelectBaseView<WeddingSelectItemButton>
    {
        [SerializeField]
        GameObject m_SelectObj;
        [SerializeField]
        GameObject m_ItemRoot;

        WeddingSaveData m_SaveData;
        /// <summary>
        /// Set by the first ControlMusic call; it tells OnHide that the background music was paused
        /// and needs to be resumed.
        /// </summary>
        bool havePlay;
        public WeddingSelectDJView()
        {
        }
        public static WeddingSelectDJView Create(Transform parent)
        {
            return TallenorLoad.Instantiate<WeddingSelectDJView>("wedding_popup_selectdj", parent, TallenorLoad.TransStayOption.Local);
        }
        protected override void Start()
        {
            // OK stays hidden until a DJ is selected, either by preselection below or by a click.
            m_ButtonOK.gameObject.SetActive(false);
            m_SelectObj.gameObject.SetActive(false);

            m_SaveData = TaskManager.TaskRecordModel.CurSelectTask.WeddingData;
            {
                WeddingSelectItemButton[] itemButtons = this.m_ItemRoot.GetComponentsInChildren<WeddingSelectItemButton>();
                foreach (var button in itemButtons)
                {
                    button.OnClickAction = OnItemSelect;

                    if (button.ItemTag.index == m_SaveData.index_DJ)
                    {
                        m_SelectItem = button;
                        m_SelectObj.transform.position = button.transform.position;
                        m_SelectObj.SetActive(true);
                        m_ButtonOK.gameObject.SetActive(true);
                        ControlMusic(m_SelectItem.gameObject, true);
                    }
                }
            }
            base.Start();
        }
        protected override void OnShow()
        {
            base.OnShow();

            var TaskObj = TaskModule.CurSelectTask.GetTaskItem(TaskType.DJs);
            m_TaskTip.ShowTip(TaskObj);
        }
        void OnItemSelect(WeddingSelectItemButton item)
        {
            // Clicking the current item again does nothing, so its music keeps playing without a
            // restart.
            if(m_SelectItem == item)
            {
                return;
            }
            if(m_SelectItem != null)
            {
                // The previous item's sound is stopped before the new one starts, so only one
                // preview plays.
                ControlMusic(m_SelectItem.gameObject, false);
            }
            m_SelectItem = item;
            m_SelectObj.transform.position = item.transform.position;
            m_SelectObj.SetActive(true);

            ControlMusic(m_SelectItem.gameObject, true);

            m_ButtonOK.gameObject.SetActive(true);

            // The choice is written and saved immediately, so it persists even if the view closes
            // without OK.
            m_SaveData.index_DJ = m_SelectItem.ItemTag.index;
            TaskManager.TaskRecordModel.SaveCurTask();

            // The dispatch carries the task id looked up for the DJ type and the chosen index.
            UseSignal.Dispatch(TaskType.DJs, 
                WeddingTaskConfigData.GetTaskID(TaskType.DJs , item.ItemTag.index));
        }
        protected override void OnButtonClick(TallenorUINormalButton button)
        {
            base.OnButtonClick(button);

            if (button.ButtonID == TallenorUIButtonID.Wedding_Popup_OK)
            {
                _clickOkButton = true;
                this.Hide();
            }

        }
        protected override void OnHide()
        {
            base.OnHide();

            // Only the OK path completes the DJ task; other closes just keep the saved choice.
            if (_clickOkButton)
            {
                if(m_SelectItem != null)
                {
                    TaskManager.CompleteTask(TaskType.DJs);
                }
            }

            if (havePlay)
            {
                TallenorAudio.PauseBgMusic(false);
            }

        }
        void ControlMusic(GameObject target, bool play)
        {
            // Background music is paused once per view, no matter how many previews follow.
            if (!havePlay)
            {
                TallenorAudio.PauseBgMusic(true);
                havePlay = true;
            }

            if (play)
            {
                TallenorAudio.PlayTargetSound(target, true);
            }
            else
            {
                TallenorAudio.StopTargetSound(target);
            }
        }
    }
}
