using System;
using System.Collections.Generic;
using TabTale;
using TabTale.Plugins.PSDK;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Which items are bought (kept) and which are unlocked for now (until cleared).</summary>
    public interface ICocoLockStateModel
    {
        void TempUnlockItem(string itemId);
        bool IsTempUnlocked(string itemId);
        void PurchaseItem(string itemId);
        bool IsItemPurchased(string itemId);
    }

    /// <summary>Saved data of a lockable state model: the bought item ids.</summary>
    public class CocoLockableStateData : IStateData
    {
        public List<string> purchasedItemIds = new List<string>();

        public virtual string GetStateName()
        {
            return "CocoLockableState";
        }
    }

    /// <summary>The dress state: bought items and, per role id, the dress item ids it wears.</summary>
    public class CocoDressStateData : CocoLockableStateData
    {
        public Dictionary<string, List<string>> roleDressItems = new Dictionary<string, List<string>>();

        public override string GetStateName()
        {
            return "CocoDressState";
        }

        public void UpdateRoleDressItems(string roleId, List<string> dressItemIds)
        {
            roleDressItems[roleId] = dressItemIds == null ? new List<string>() : new List<string>(dressItemIds);
        }

        public List<string> GetRoleDressItems(string roleId)
        {
            List<string> ids;
            return roleDressItems.TryGetValue(roleId, out ids) ? new List<string>(ids) : null;
        }
    }

    /// <summary>A state model of lockable items: purchases are saved at once, temp unlocks live in memory.</summary>
    public class CocoLockableStateModel<T> : StateModel<T>, ICocoLockStateModel where T : CocoLockableStateData, new()
    {
        private readonly HashSet<string> m_TempUnlockedIds = new HashSet<string>();

        public void TempUnlockItem(string itemId)
        {
            m_TempUnlockedIds.Add(itemId);
        }

        public bool IsTempUnlocked(string itemId)
        {
            return m_TempUnlockedIds.Contains(itemId);
        }

        public void ClearTempUnlockFlags()
        {
            m_TempUnlockedIds.Clear();
        }

        public void PurchaseItem(string itemId)
        {
            if (_data == null) Init();
            if (_data.purchasedItemIds.Contains(itemId)) return;
            _data.purchasedItemIds.Add(itemId);
            Save();
        }

        public bool IsItemPurchased(string itemId)
        {
            if (_data == null) Init();
            return _data.purchasedItemIds.Contains(itemId);
        }
    }

    /// <summary>
    /// The lock state of one item button: from the item's lock data and the state model it picks a
    /// label (none, get, price, level, lock, get-free) and shows that label's object.
    /// </summary>
    public class CocoLockableStateControl : GameView
    {
        public enum LabelState
        {
            None,
            Get,
            Price,
            Level,
            Lock,
            GetFree,
        }

        [Inject]
        public CocoStoreControl storeControl { get; set; }

        [Inject]
        public CocoStoreUpdateStateSignal storeUpdateStateSignal { get; set; }

        [Inject]
        public UpdateRvStatusSignal updateRvStatusSignal { get; set; }

        /// <summary>A purchase or a change in the ads shows at once on the label.</summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            if (storeUpdateStateSignal != null) storeUpdateStateSignal.AddListener(UpdateState);
            if (updateRvStatusSignal != null) updateRvStatusSignal.AddListener(UpdateState);
        }

        protected override void RemoveListeners()
        {
            if (storeUpdateStateSignal != null) storeUpdateStateSignal.RemoveListener(UpdateState);
            if (updateRvStatusSignal != null) updateRvStatusSignal.RemoveListener(UpdateState);
            base.RemoveListeners();
        }

        [SerializeField] protected GameObject m_GetLabel;
        [SerializeField] protected GameObject m_PriceLabel;
        [SerializeField] protected GameObject m_LevelLabel;
        [SerializeField] protected GameObject m_LockLabel;
        [SerializeField] protected GameObject m_GetFreeLabel;

        protected CocoLockableItemData m_StateData;
        protected ICocoLockStateModel m_StateModel;
        protected LabelState m_LabelState = LabelState.None;
        protected Action onTempUnlocked;

        public LabelState CurLabelState { get { return m_LabelState; } }
        public GameObject GetFreeLabel { get { return m_GetFreeLabel; } }
        public GameObject LevelLabel { get { return m_LevelLabel; } }

        public string FlurryKey
        {
            get { return m_StateData == null ? null : string.IsNullOrEmpty(m_StateData.flurryKey) ? m_StateData.itemId : m_StateData.flurryKey; }
        }

        public bool IsLocked
        {
            get { return m_LabelState == LabelState.Lock || m_LabelState == LabelState.Level || m_LabelState == LabelState.GetFree; }
        }

        /// <summary>True when the item can be used: free, unlocked, or bought.</summary>
        public bool IsPurchased
        {
            get
            {
                if (m_LabelState == LabelState.None || m_LabelState == LabelState.Get) return true;
                return m_StateModel != null && m_StateData != null && m_StateModel.IsItemPurchased(m_StateData.itemId);
            }
        }

        public virtual void InitState(CocoLockableItemData stateData, ICocoLockStateModel dataModel)
        {
            m_StateData = stateData;
            m_StateModel = dataModel;
            onTempUnlocked = UpdateState;
            UpdateState();
        }

        public void UpdateState()
        {
            if (m_StateData == null) return;
            m_LabelState = GetLabelState();
            SetLabelActive(m_GetLabel, LabelState.Get);
            SetLabelActive(m_PriceLabel, LabelState.Price);
            SetLabelActive(m_LevelLabel, LabelState.Level);
            SetLabelActive(m_LockLabel, LabelState.Lock);
            SetLabelActive(m_GetFreeLabel, LabelState.GetFree);
            InitLevelLabel();
        }

        private void SetLabelActive(GameObject label, LabelState state)
        {
            if (label != null) label.SetActive(m_LabelState == state);
        }

        /// <summary>Records the purchase if the item is sold for a price.</summary>
        public virtual bool Purchase()
        {
            if (m_LabelState != LabelState.Price || m_StateModel == null) return false;
            m_StateModel.PurchaseItem(m_StateData.itemId);
            UpdateState();
            return true;
        }

        /// <summary>
        /// A locked item asks to be unlocked: the store opens for a store lock; a get-free item shows a rewarded
        /// video and is unlocked only when the video reports it was watched; a level lock waits for the level.
        /// </summary>
        protected void TryUnlock()
        {
            switch (m_LabelState)
            {
                case LabelState.Lock:
                    if (CocoMainController.Instance != null)
                        CocoMainController.Instance.ShowMainStorePopup(transform.position, m_StateData.storeProductId);
                    break;
                case LabelState.GetFree:
                    ShowRewardedVideo();
                    break;
            }
        }

        private void ShowRewardedVideo()
        {
            PsdkRewardedAdsService ads = PSDKMgr.Instance.GetRewardedAdsService();
            Action<bool> closed = null;
            closed = watched =>
            {
                ads.onRewardedAdClosed -= closed;
                if (watched && this != null) OnRvReleased();
            };
            ads.onRewardedAdClosed += closed;
            if (!ads.ShowAd())
            {
                ads.onRewardedAdClosed -= closed;
                Debug.Log("CocoLockableStateControl: no rewarded video ready for " + m_StateData.itemId);
            }
        }

        /// <summary>The rewarded video was watched: the item is unlocked for now.</summary>
        protected void OnRvReleased()
        {
            if (m_StateModel != null) m_StateModel.TempUnlockItem(m_StateData.itemId);
            if (onTempUnlocked != null) onTempUnlocked();
        }

        protected virtual int GetGameLevel()
        {
            return 0;
        }

        protected virtual void InitLevelLabel()
        {
        }

        protected virtual LabelState GetLabelState()
        {
            if (m_StateModel != null && m_StateModel.IsItemPurchased(m_StateData.itemId)) return LabelState.None;
            if (m_StateData.lockType == CocoLockType.Non || (storeControl != null && storeControl.IsPurchased(m_StateData.storeProductId)))
                return m_StateData.price <= 0 ? LabelState.Get : LabelState.Price;
            if (m_StateModel != null && m_StateModel.IsTempUnlocked(m_StateData.itemId)) return LabelState.Get;
            if (m_StateData.lockType == CocoLockType.Level)
                return GetGameLevel() >= m_StateData.level ? LabelState.Get : LabelState.Level;
            return LabelState.Lock;
        }
    }
}
