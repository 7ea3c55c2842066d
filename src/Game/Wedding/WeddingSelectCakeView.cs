/*
 * Shows a cake-type choice popup for the current wedding task. Start wires every item button to
 * OnItemSelect and marks the button whose tag matches the saved cake type. If the cake store item
 * has not been bought, a lock popup opens, and the view hides itself if that popup closes with the
 * item still unbought. Picking an item or pressing OK sets m_Selected and calls Hide. Hide slides
 * the panel down; when the slide ends it either resets the task's cake data for a new type and
 * opens the cake popup, or reports the close through OnCloseAction, then destroys the view.
 */
using UnityEngine;
using System;
using ZenmeNia;
using Game.Task;
using Game.Cake;

namespace Game.Wedding
{
    public class WeddingSelectCakeView : WeddingSelectBaseView<WeddingSelectItemButton>
    {
        [SerializeField]
        GameObject m_SelectObj;
        [SerializeField]
        GameObject m_ItemRoot;
        /// <summary>
        /// Holds the current task's cake data from Start; Hide swaps in a fresh default when a
        /// different type is chosen.
        /// </summary>
        CakeData m_CakeData;

        /// <summary>
        /// Set only by an item pick or by OK; while false, Hide treats the close as a cancel and
        /// skips the cake popup.
        /// </summary>
        bool m_Selected = false;

        [Inject]
        public GameGlobalData GlobalData{
            get ;
            set ;
        }
        public WeddingSelectCakeView()
        {
        }
        public static WeddingSelectCakeView Create(Transform parent)
        {
            return TallenorLoad.Instantiate<WeddingSelectCakeView>("wedding_popup_selectcake", parent, TallenorLoad.TransStayOption.Local);
        }
        protected override void Start()
        {
            m_ButtonOK.gameObject.SetActive(false);
            m_SelectObj.gameObject.SetActive(false);

            m_CakeData = TaskManager.TaskRecordModel.CurSelectTask.WeddingData.cakeData;
            m_CakeData.randomEnable = false;

            {
                WeddingSelectItemButton[] itemButtons = this.m_ItemRoot.GetComponentsInChildren<WeddingSelectItemButton>();
                foreach (var button in itemButtons)
                {
                    button.OnClickAction = OnItemSelect;

                    // The button whose tag index equals the saved cake type becomes the
                    // preselected item and gets the marker; if none match, the marker stays
                    // hidden.
                    if (button.ItemTag.index == m_CakeData.type)
                    {
                        m_SelectItem = button;
                        m_SelectObj.transform.position = button.transform.position;
                        m_SelectObj.SetActive(true);
                    }
                }
            }
            base.Start();

            AddPopupLock();
        }
        void AddPopupLock()
        {
            // The lock popup only appears when the cake store item is not purchased.
            if(!GlobalData.IsPurchased(TallenorStoreID.Cake))
            {
                var  soul = TallenorMainController.ShowPopup<PopupLockControl>("PopupLock", TabTale.IModalMaskType.NonMasked, TallenorAudioID.None);
				soul.OpenMiniStoreID = TallenorStoreID.Cake;
                soul.onClose += OnLockClose;
            }
        }
        void OnLockClose()
        {
            // Checks the purchase again after the lock closes. If it is still unbought, m_Selected
            // is false here, so Hide reports the close through OnCloseAction and destroys the
            // view.
            if (!GlobalData.IsPurchased(TallenorStoreID.Cake))
            {
                this.Hide();
            }
        
        }

        protected override void OnShow()
        {
            base.OnShow();

            var TaskObj = TaskModule.CurSelectTask.GetTaskItem(TaskType.Cake);
            if (TaskObj.TaskTargetItems.Count > 0)
            {
                TaskTargetItem itemSource = TaskObj.TaskTargetItems[0];
                // Example: a shop index of 5 gives the icon "choose/ico_bakery_05", because D2
                // pads to two digits.
                int index = WeddingTaskConfigData.GetShopIndex(itemSource.TargetItem);

                // The tip is shown a one-target task item that carries the computed icon together
                // with the source target's item and completion flag.
                TaskTargetItem item = new TaskTargetItem();
                item.IconName = string.Format("choose/ico_bakery_{0:D2}", index);
                item.Complete = TaskObj.TaskTargetItems[0].Complete;
                item.TargetItem = TaskObj.TaskTargetItems[0].TargetItem;
                TaskItem taskItem = new TaskItem(TaskType.Cake);
                taskItem.TaskTargetItems.Add(item);
                m_TaskTip.ShowTip(taskItem);
            }
        }
        void OnItemSelect(WeddingSelectItemButton item)
        {
            // Clicks are ignored once hiding has started, so the marker can't move and Hide can't
            // run again during the slide.
            if (m_InHide)
            {
                return;
            }
            m_SelectItem = item;
            m_SelectObj.transform.position = item.transform.position;
            m_SelectObj.SetActive(true);
            m_Selected = true;
            // A pick closes the view at once, so no OK press is needed.
            Hide();
        }
        protected override void OnButtonClick(TallenorUINormalButton button)
        {
            base.OnButtonClick(button);

            if (button.ButtonID == TallenorUIButtonID.Wedding_Popup_OK)
            {
                _clickOkButton = true;
                m_Selected = true;
                this.Hide();
            }
        }

        protected override void Hide()
        {
            if (m_InHide)
            {
                return;
            }
            m_InHide = true;
            // Stops any running tweens on this object before the 0.4 second slide to local Y of
            // -800.
            LeanTween.cancel(this.gameObject);
            LeanTween.moveLocalY(m_ScaleRoot, -800, 0.4f).setOnComplete(delegate()
            {
                if (m_SelectItem != null && m_Selected)
                {
                    // Only a changed type resets the data; picking the same type again keeps the
                    // existing cake data.
                    if (m_CakeData.type != m_SelectItem.ItemTag.index)
                    {
                        m_CakeData = CakeData.GetDefaultData();
                        m_CakeData.type = m_SelectItem.ItemTag.index;
                        m_CakeData.SetIndex(CakeCategory.Shape,
                            m_SelectItem.ItemTag.index == 3 ? 2 : 1);
                        m_CakeData.randomEnable = false;
                        TaskModule.CurSelectTask.WeddingData.cakeData = m_CakeData;

                        UseSignal.Dispatch(TaskType.Cake, "shop_change");
                    }
                    WeddingCakePopup popup = WeddingCakePopup.Create(m_CakeData, this.transform.parent);
                    // The caller's close callback is handed to the cake popup, so the caller hears
                    // about the close when that popup closes.
                    popup.OnCloseAction += this.OnCloseAction;
                }
                else if (OnCloseAction != null)
                {
                    OnCloseAction(_clickOkButton);
                }
                
                // Both branches end by destroying this view once the slide completes.
                UnityEngine.Object.Destroy(this.gameObject);
            });
            // OnHide runs right away, before the slide has finished.
            OnHide();
        }
    }
}
