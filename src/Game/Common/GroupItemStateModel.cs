/*
 * Keeps temporary unlock records per named group, and every ICocoLockStateModel call acts only on
 * the current group. PurchaseItem and TempUnlockItem write to the same set, so purchased and
 * temp-unlocked mean the same thing here. SwitchGroup selects the group and sets its cap. When the
 * count of unlocked items reaches that cap, the whole group reports as unlocked and
 * UpdateRvStatusSignal is dispatched once.
 */
using System.Collections.Generic;
using System;
using ZenmeNia;

namespace Game.Common
{
    using System;
    using System.Collections.Generic;

    public class GroupItemStateModel : ICocoLockStateModel
    {
        public void TempUnlockItem(string itemId)
        {
            TempUnlockCurrGroupItem(itemId);
        }

        public bool IsTempUnlocked(string itemId)
        {
            return IsCurrGroupItemTempUnlocked(itemId);
        }

        public void ClearTempUnlockFlags()
        {
            ClearCurrGroupTempUnlockInfos();
        }

        /// <summary>
        /// A purchase is recorded as a temporary unlock, so IsItemPurchased and IsTempUnlocked
        /// always agree.
        /// </summary>
        public void PurchaseItem(string itemId)
        {
            TempUnlockCurrGroupItem(itemId);
        }

        public bool IsItemPurchased(string itemId)
        {
            return IsCurrGroupItemTempUnlocked(itemId);
        }

        #region Group

        private TempUnlockInfo _currGroupTempUnlockInfo;

        /// <summary>
        /// Lazily recreates the current group's record, which is needed after
        /// ClearAllGroupTempUnlockInfos has nulled the cached one.
        /// </summary>
        private TempUnlockInfo CurrGroupTempUnlockInfo
        {
            get
            {
                return _currGroupTempUnlockInfo ?? (_currGroupTempUnlockInfo = GetGroupTempUnlockInfo(_currGroupId));
            }
        }

        private class TempUnlockInfo
        {
            private readonly HashSet<string> _unlockedItemIds = new HashSet<string>();

            /// <summary>
            /// Zero or any negative value means no cap.
            /// </summary>
            private int _maxLockCount = -1;

            public int MaxLockCount
            {
                get { return _maxLockCount; }
                set { _maxLockCount = value; }
            }

            /// <summary>
            /// Returns true only on the call that makes the count equal the cap; duplicates return
            /// false. Example with cap 2: the first new id gives false, the second true, and a
            /// third gives false.
            /// </summary>
            public bool UnlockItem(string itemId)
            {
                if (_unlockedItemIds.Contains(itemId))
                {
                    return false;
                }
                _unlockedItemIds.Add(itemId);
                return _maxLockCount > 0 && _unlockedItemIds.Count == _maxLockCount;
            }

            public bool IsItemUnlocked(string itemId)
            {
                // 判断是否已经达到上限
                if (_maxLockCount > 0 && _unlockedItemIds.Count >= _maxLockCount)
                {
                    return true;
                }

                return _unlockedItemIds.Contains(itemId);
            }

            /// <summary>
            /// Clears the ids but keeps MaxLockCount.
            /// </summary>
            public void ClearAllUnlockItems()
            {
                _unlockedItemIds.Clear();
            }
        }

        #endregion

        #region 分操作不同组(如衣服、饰品...)的item状态

        private readonly Dictionary<string, TempUnlockInfo> _groupTempUnlockInfos = new Dictionary<string, TempUnlockInfo>();
        private string _currGroupId = DEFAULT_GROUP_ID;
        public string CurrGroupId
        {
            get { return _currGroupId; }
        }

        private const string DEFAULT_GROUP_ID = "default";

        /// <summary>
        /// A null or empty id maps to "default". The cap is overwritten on every switch, so
        /// returning to a group without passing maxLockCount resets it to -1, meaning no cap.
        /// </summary>
        public void SwitchGroup(string groupId, int maxLockCount = -1)
        {
            _currGroupId = groupId == null || groupId == string.Empty ? DEFAULT_GROUP_ID : groupId;
            _currGroupTempUnlockInfo = GetGroupTempUnlockInfo(_currGroupId);
            _currGroupTempUnlockInfo.MaxLockCount = maxLockCount;
        }

        private TempUnlockInfo GetGroupTempUnlockInfo(string groupId)
        {
            TempUnlockInfo tempUnlockInfo;

            if (_groupTempUnlockInfos.ContainsKey(groupId))
            {
                tempUnlockInfo = _groupTempUnlockInfos[groupId];
            }
            else
            {
                tempUnlockInfo = new TempUnlockInfo();
                _groupTempUnlockInfos.Add(groupId, tempUnlockInfo);
            }

            return tempUnlockInfo;
        }

        /// <summary>
        /// After this, the next access recreates the current group with no cap.
        /// </summary>
        public void ClearAllGroupTempUnlockInfos()
        {
            _groupTempUnlockInfos.Clear();
            _currGroupTempUnlockInfo = null;
        }

        #endregion

        #region private UnlockItemMethods

        private void TempUnlockCurrGroupItem(String itemId)
        {
            bool shouldDispatch = CurrGroupTempUnlockInfo.UnlockItem(itemId);

            // The signal goes out only when this unlock has just reached the cap.
            if (!shouldDispatch)
            {
                return;
            }

            UpdateRvStatusSignal updateRvStatusSignal = CocoRoot.GetInstance<UpdateRvStatusSignal>();
            if (updateRvStatusSignal != null)
            {
                updateRvStatusSignal.Dispatch();
            }
        }

        private bool IsCurrGroupItemTempUnlocked(String itemId)
        {
            return CurrGroupTempUnlockInfo.IsItemUnlocked(itemId);
        }

        private void ClearCurrGroupTempUnlockInfos()
        {
            CurrGroupTempUnlockInfo.ClearAllUnlockItems();
        }

        #endregion
    }
}
