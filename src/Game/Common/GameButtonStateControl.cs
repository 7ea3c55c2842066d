/*
 * Drives the lock and purchase state of one lockable button. Work sends a tap either to an
 * optional debug popup or straight to WorkProcess, which pulses and tries to unlock locked items
 * or purchases unlocked ones. GetLabelState picks the label from several sources: the state
 * model's purchase and temp-unlock records, store purchases, the current day from the save module,
 * and whether an RV is ready. When the base class reports a temporary unlock, OnItemRvReleased
 * runs the RV hook, purchases, refreshes state, plays effects and then calls OnReleased. InitState
 * has to run before Work, because it wires that callback and supplies the item data and model.
 */
using System;
using ZenmeNia;
using UnityEngine;
using Game.SaveModule;
using TabTale;
using UnityEngine.UI;

namespace Game.Common
{
    public class GameButtonStateControl : CocoLockableStateControl
    {
        [Inject]
        public IModalityManager modalityManager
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

        /// <summary>
        /// Both callbacks start as empty lambdas so they can be called without a null check; owners
        /// such as the category button replace OnReleased.
        /// </summary>
        public Action OnReleased = () => { };
        public Action OnRvReleasedAction = () => { };
        /// <summary>
        /// The object that PlayLevelAniamtion pulses when a level-locked button is tapped.
        /// </summary>
        [SerializeField]
        protected GameObject m_LevelShowObj = null;
        public CocoLockableItemData StateData
        {
            get
            {
                return m_StateData;
            }
        }

        /// <summary>
        /// Holds the open debug popup; while it is non-null a decision is pending, and the popup's
        /// handler sets it back to null once the player answers.
        /// </summary>
        private DebugSkipRVPopup m_WatchRVConfirmPopup;

        /// <summary>
        /// Set while the pulse is running so repeated taps don't start overlapping tweens.
        /// </summary>
        private bool m_InPlayLevelAnimation = false;

        public override void InitState(CocoLockableItemData stateData, ICocoLockStateModel dataModel)
        {
            base.InitState(stateData, dataModel);
            // Routes the base class's temp-unlock callback here, so an RV release always goes
            // through OnItemRvReleased.
            onTempUnlocked = OnItemRvReleased;
        }

        public void Work()
        {
            // When the popup is shown or already open, the popup's handler decides later and
            // nothing else happens now.
            if (ShowSkipRVPopup())
            {
                return;
            }

            WorkProcess();
        }

        private bool ShowSkipRVPopup()
        {
            // An open popup swallows further taps, so only one answer is processed.
            if (m_WatchRVConfirmPopup != null)
            {
                return true;
            }
			
			if (!CocoDebugSettingsData.Instance.IsSkipRVPopupEnabled)
			{
				return false; // 在没开开关的情况下不弹出 Skip RV Popup
			}

            // Only locked buttons whose free label is visible qualify; every other button falls
            // through to the normal flow.
            if (!IsLocked || GetFreeLabel == null || !GetFreeLabel.activeSelf)
            {
                return false;
            }

            // A null handle or a missing popup component returns false, so the tap is then handled
            // by WorkProcess instead of being lost.
            IModalHandle handle =
                modalityManager.Add(new AppModalHandle("DebugSkipRVPopup", IModalMaskType.NonMasked), true, false);
            if (handle == null)
            {
                return false;
            }

            m_WatchRVConfirmPopup = handle.Parent.GetComponentInChildren<DebugSkipRVPopup>(true);
            if (m_WatchRVConfirmPopup == null)
            {
                return false;
            }

            // Choosing skip calls the base OnRvReleased, otherwise the normal flow runs; the field
            // is cleared afterwards so the next tap can open a new popup.
            m_WatchRVConfirmPopup.onButtonClicked += (bool skip) =>
            {
                if (skip)
                {
                    OnRvReleased();
                }
                else
                {
                    WorkProcess();
                }

                m_WatchRVConfirmPopup = null;
            };

            return true;
        }

        /// <summary>
        /// Locked items try to unlock, and level-locked ones pulse first; unlocked but unpurchased
        /// items are purchased; purchased items do nothing.
        /// </summary>
        private void WorkProcess()
        {
            if (IsLocked)
            {
                if(m_StateData.lockType == CocoLockType.Level)
                {
                    PlayLevelAniamtion();
                }
                TryUnlock();

            }
            else if (!IsPurchased)
            {
                Purchase();
            }
        }

        /// <summary>
        /// Buys only while the label shows a price; in Get, Lock and every other state it returns
        /// false without touching the model.
        /// </summary>
        public override bool Purchase()
        {
            if (m_LabelState == LabelState.Price)
            {
                m_StateModel.PurchaseItem(m_StateData.itemId);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The RV hook runs before Purchase and UpdateState, and OnReleased fires last, after the
        /// state has been refreshed.
        /// </summary>
        private void OnItemRvReleased()
        {
            if (OnRvReleasedAction != null)
            {
                OnRvReleasedAction();
            }

            Purchase();
            UpdateState();
            CocoLoad.Instantiate("particle_getfree", transform, CocoLoad.TransStayOption.Local);
            CocoAudio.PlaySound(CocoAudioID.Button_Click_07, false);
            OnReleased();
        }

        private void PlayLevelAniamtion()
        {
            if(m_InPlayLevelAnimation)
            {
                return;
            }
            m_InPlayLevelAnimation = true;
            // Scales to 1.1 over 0.2 s with two ping-pong loops; the guard flag is cleared only in
            // the completion callback.
            LeanTween.scale(m_LevelShowObj, Vector3.one * 1.1f, 0.2f).setLoopPingPong(2).setOnComplete(() =>
            {
                m_InPlayLevelAnimation = false;
            });
        }

        /// <summary>
        /// For level locks the current day number from the save schedule is the level that
        /// GetLabelState compares against stateData.level.
        /// </summary>
        protected override int GetGameLevel()
        {
            return SaveModule.ScheduleData.CurDayNum;
        }

        /// <summary>
        /// Writes "Day.N" only for level-locked items with a positive level and an existing label;
        /// for example, level 3 shows "Day.3".
        /// </summary>
        protected override void InitLevelLabel()
        {
            if(m_StateData.lockType != CocoLockType.Level)
            {
                return;
            }

            if( m_StateData.level <= 0)
            {
                return;
            }

            if( m_LevelLabel == null)
            {
                return;
            }

            Text levelLabelText = m_LevelLabel.GetComponentInChildren<Text>(true);
            if(levelLabelText != null)
            {
                levelLabelText.text = string.Format("Day.{0}", m_StateData.level);
            }
        }

        /// <summary>
        /// Example for a level-locked item with level 5: on day 4 it shows Level, on day 5 it shows
        /// Get. Other lock types go through the steps below in order.
        /// </summary>
        protected override LabelState GetLabelState()
        {
            if (m_StateModel != null)
            {
                // An item the model reports as purchased shows no label, whatever its lock type.
                bool isPurchased = m_StateModel.IsItemPurchased(m_StateData.itemId);
                if (isPurchased)
                {
                    return LabelState.None;
                }
            }

            if(m_StateData.lockType == CocoLockType.Level)
            {
                if (storeControl.IsPurchased(m_StateData.storeProductId))
                {
                    return LabelState.None;
                }
                // 根据游戏天数判断
                if(GetGameLevel() >= m_StateData.level)
                {
                    return LabelState.Get;
                }
                else 
                {
                    return LabelState.Level;
                }
            }
            else
            {
                // No lock, or the store product already bought, gives Get when the price is 0 or
                // less and Price otherwise.
                if (m_StateData.lockType == CocoLockType.None ||
                    storeControl.IsPurchased(m_StateData.storeProductId))
                {
                    return m_StateData.price <= 0 ? LabelState.Get : LabelState.Price;
                }

                if (m_StateModel != null && m_StateModel.IsTempUnlocked(m_StateData.itemId))
                {
                    // A temp-unlocked item shows Get when it is free or when tempUnlockAsPurchased
                    // is set.
                    return m_StateData.price <= 0 || m_StateData.tempUnlockAsPurchased
                        ? LabelState.Get
                        : LabelState.Price;
                }

                if (m_StateData.lockType == CocoLockType.RV)
                {
                    bool isNoAdsPurchased = storeControl.IsPurchased(CocoStoreID.NoAds);
                    if (isNoAdsPurchased)
                    {
                        // Once NoAds is bought, an RV item that reaches this point stays Lock
                        // rather than offering GetFree.
                        return LabelState.Lock;
                    }

                    if (CocoMainController.AdsControl.RVReady)
                    {
                        return LabelState.GetFree;
                    }
                }
                return LabelState.Lock;
            }
        }
    }
}
