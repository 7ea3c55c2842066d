/*
 * Describes makeup items and turns them into clickable, lockable buttons. MakeupRoleItemData pairs
 * a category with an index and maps it to an icon path. A button is built with Create, then
 * InitInfo stores its data and runs Init. Init loads the icons and sets up lock state on a child
 * GameButtonStateControl. OnClick then either starts the lock flow or reports the pick through
 * onItemClick and GameMakeupItemClickSignal. SetSelected toggles the highlight and the scale.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

using Game.Common;

namespace Game.Makeup
{
    public class MakeupRoleItemData
    {
        public GameMakeupCategory category = GameMakeupCategory.Non;
        public int index = 0;
        
        /// <summary>
        /// Builds an id such as "Lipstick_7" from the category name and index, the same format Init
        /// uses to name the GameObject.
        /// </summary>
        public string GetItemOnlyId()
        {
            return category.ToString() + "_" + index.ToString();
        }

        public string GetIconPath()
        {
            string result = string.Empty;
            switch (category)
            {
                case GameMakeupCategory.Eyecolor:
                    result = "Sprite/eyes/eye";
                    break;
                case GameMakeupCategory.Eyelash:
                    result = "Sprite/eyelash/eyelash";
                    break;
                case GameMakeupCategory.Lipstick:
                    result = "Sprite/lipstick/lipstick";
                    break;
                case GameMakeupCategory.Beard:
                    result = "Sprite/beards/beards";
                    break;
                case GameMakeupCategory.Eyebrow:
                    result = "Sprite/brow/boy_brow";
                    break;
                case GameMakeupCategory.Moustache:
                    result = "Sprite/moustache/boy_moustache";
                    break;
                case GameMakeupCategory.Bouquets:
                    result = "Sprite/bouquets/bouquets";
                    break;
                default:
                    break;
            }
            // Pads the index to three digits, so Lipstick with index 7 gives
            // "Sprite/lipstick/lipstick_007". Categories with no case give just "_007".
            return string.Format("{0}_{1:D3}", result, index);
        }
    }

    /// <summary>
    /// Makeup item button.
    /// </summary>
    public class MakeupItemButton : CocoUINormalButton
    {
        #region InjectModels && Signal

        [Inject] public CocoDressStateModel DressStateModel { get; set; }
        [Inject] public GameMakeupItemClickSignal GameMakeupItemClickSignal { get; set; }
        [Inject] public FTUEGuideSignal FtueGuideSignal { get; set; }
        [Inject] public GameRoleStateModel RoleStateModel { get; set; }
        [Inject] public GameGlobalData GlobalData { get; set; }
        #endregion

        #region member

        protected GameButtonStateControl m_StateControl;
        protected MakeupRoleItemData m_ItemData;

        [SerializeField] private Image m_Icons;
        [SerializeField] private Image _iconsOutline;
        [SerializeField] private Image m_selectedIcon;
        /// <summary>
        /// Static, so all buttons share it, and each Create call overwrites it with the newest
        /// instance's scale.
        /// </summary>
        private static Vector3 _originItemScale;
        /// <summary>
        /// Gets a value indicating whether this item is selected.
        /// </summary>
        public bool IsSelected
        {
            get { return m_IsSelect; }
        }

        public MakeupRoleItemData ItemData
        {
            get { return m_ItemData; }
        }
        
        public MakeupRoleItemData ClearData
        {
            // Asks GameMakeupData for the clearing item of this button's category. It throws until
            // InitInfo has set m_ItemData.
            get { return GameMakeupData.GetClearItemData(m_ItemData.category); } 
        }
        #endregion

        #region static api
        public static MakeupItemButton Create(string prefabsPath, Transform parent)
        {
            MakeupItemButton button =  CocoLoad.Instantiate<MakeupItemButton>(prefabsPath, parent, CocoLoad.TransStayOption.Local);
            _originItemScale = button.transform.localScale;
            return button;
        }
        #endregion

        public bool m_IsSelect = false;
        public System.Action<MakeupItemButton> onItemClick;
        public int RandomSelectIndex = 1;
        /// <summary>
        /// Call after Create and before use: it stores the data first because Init reads it.
        /// </summary>
        public void InitInfo(MakeupRoleItemData data,int randomSelectIndex = 1)
        {
            m_ItemData = data;
            RandomSelectIndex = randomSelectIndex;
            Init();
        }

        #region Override cocobutton

        protected virtual void Init()
        {
            // Set before InitStatusControl runs, because GetButtonStateData reads name as the lock
            // item id.
            name = m_ItemData.category + "_" + m_ItemData.index.ToString();
            CocoSprite.SetSprite(m_Icons, m_ItemData.GetIconPath(), true); //set sprite local (avoid only Asset load)
            if (m_ItemData.category == GameMakeupCategory.Bouquets)
            {
                _iconsOutline.gameObject.SetActive(true);
                CocoSprite.SetSprite(_iconsOutline, m_ItemData.GetIconPath() + "_a", false);
            }

            InitStatusControl();
        }

        protected void InitStatusControl()
        {
            // Caches the first GameButtonStateControl in the children. Without one, no lock state
            // is kept and LockType reports Non.
            if (m_StateControl == null)
            {
                m_StateControl = GetComponentInChildren<GameButtonStateControl>();
            }
            if (m_StateControl == null)
                return;
            CocoLockableItemData itemData = GetButtonStateData();
            m_StateControl.InitState(itemData, DressStateModel);
            m_StateControl.OnReleased = OnClick;
        }

        private CocoLockableItemData GetButtonStateData()
        {
            CocoLockableItemData itemData = new CocoLockableItemData();
            itemData.itemId = name;
            itemData.storeProductId = GlobalData.CurSceneID == CocoSceneID.MakeUp ? CocoStoreID.Makeup : CocoStoreID.PhotoDressup;
            itemData.lockType = CocoLockType.Non;
            itemData.level = 15;

            // RV-locked categories stay unlocked per item. The others look up each item's lock
            // with a zero-based index, so index 3 passes 2, and only Beard counts as a boy item.
            CocoLockType categoryLockType = GameMakeupData.GetMakeupCategoryLockType(m_ItemData.category);
            if (categoryLockType == CocoLockType.RV)
            {
                itemData.lockType = CocoLockType.Non;

            }
            else
            {
                bool isBoy = m_ItemData.category == GameMakeupCategory.Beard;
                itemData.lockType = DressupItemLockTypeTool.GetMakeupItemLockType(m_ItemData.index - 1, isBoy);
            }


            return itemData;
        }

        //处理点击事件
        protected override void OnClick()
        {
            // Clicking the current selection again does nothing, so no duplicate signal is sent.
            if (m_IsSelect)
            {
                return;
            }
            base.OnClick();

            // An unpurchased item hands over to the state control and stops, so neither the
            // callback nor the signal fires.
            if (m_StateControl != null && !m_StateControl.IsPurchased)
            {
                m_StateControl.Work();
                return;
            }
            // The owner's callback runs before the makeup click signal is dispatched.
            onItemClick(this);
          
            GameMakeupItemClickSignal.Dispatch(m_ItemData);

        }
        #endregion

        public void SetSelected(bool pValue)
        {
            // Without a selected-icon image the call does nothing, and m_IsSelect never changes.
            if (m_selectedIcon == null)
                return;
            if (m_IsSelect == pValue)
            {
                return;
            }
            m_IsSelect = pValue;
            m_selectedIcon.gameObject.SetActive(m_IsSelect);
            // A selected button gets unit scale; a deselected one returns to the shared scale
            // saved in Create.
            transform.localScale = pValue ? Vector3.one : _originItemScale;
        }

        public CocoLockType LockType
        {
            get { return m_StateControl == null ? CocoLockType.Non : m_StateControl.StateData.lockType; }
        }
    }
}
