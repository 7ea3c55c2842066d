/*
 * A category tab button. Create instantiates the tab prefab under a parent, and InitInfo binds one
 * category's data: it names the object after the category, loads the icon, applies the unselected
 * look and wires a lock-state control if the prefab has one. Selection swaps the background sprite
 * and shifts the icon and background left. Clicks are ignored while the tab is selected, go to the
 * state control's Work while it is not purchased, and otherwise pass to the base button click.
 */
using ZenmeNia;
using Game.Common;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Makeup
{
    public class MakeupCategoryButton : TallenorUIDataButton<MakeupCategoryButton, MakeupCategoryButton>    
    {
        private const string DefaultMakeupCategoryPath = "prefabs/Makeup_Category";

        [SerializeField] private Image _icon;
        [SerializeField] private Image _iconBg;
        [SerializeField] private Sprite _iconBgNormal;
        [SerializeField] private Sprite _iconBgFocus;
        /// <summary>
        /// Local X positions applied when the tab is selected; ResetOffset puts both back to 0.
        /// </summary>
        [SerializeField] private float _iconOffsetX = -25f;
        [SerializeField] private float _iconBgOffsetX = -18f;
         
        [Inject] public GameMakeupCategoryClickSignal GameMakeupCategoryBtnClick { get; set; }
        [Inject] public GroupItemStateModel GroupItemStateModel { get; set; }

        
        private GameMakeupCategoryData m_CategoryData;
        private bool m_IsSelect = false;
        
        protected GameButtonStateControl m_StateControl = null;
        
        public static MakeupCategoryButton Create(GameMakeupCategoryData data, Transform parent)
        {
            MakeupCategoryButton itemBtn = TallenorLoad.Instantiate<MakeupCategoryButton>(DefaultMakeupCategoryPath, parent, TallenorLoad.TransStayOption.Non);
            itemBtn.InitInfo(data);            
            return itemBtn;
        }
        
        private void InitInfo(GameMakeupCategoryData data)
        {
            m_CategoryData = data;

            // The object name also serves as itemId in GetButtonStateData, so it must be set
            // before InitStatusControl runs.
            name = m_CategoryData.Category.ToString();
            
            TallenorSprite.SetSprite(_icon, m_CategoryData.IconNormalPath, true);
            
            // ChangeStatus reads m_CategoryData, so the data has to be stored first.
            ChangeStatus();

            InitStatusControl();
        }
         
        protected void InitStatusControl()
        {
            if (m_StateControl == null)
            { m_StateControl = GetComponentInChildren<GameButtonStateControl>(); }

            // Prefabs without a state control skip lock handling; LockType then reports Non, and
            // OnClick goes straight to the base click.
            if (m_StateControl == null)
            { return; }

            TallenorLockableItemData buttonData = GetButtonStateData();

            m_StateControl.InitState(buttonData, GroupItemStateModel);

            // Assigning rather than adding makes OnClick the state control's only release handler,
            // so every release passes through the selection and purchase checks.
            m_StateControl.OnReleased = OnClick;
        }

        private TallenorLockableItemData GetButtonStateData()
        {
            // Price 0 and the NoAds product are fixed; only lockType varies, and it comes from the
            // category.
            return new TallenorLockableItemData()
            {
                itemId = name,
                storeProductId = TallenorStoreID.NoAds,
                price = 0,
                lockType = GameMakeupData.GetMakeupCategoryLockType(m_CategoryData.Category)
            };
        }
        
        public TallenorLockType LockType
        {
            get { return m_StateControl == null ? TallenorLockType.Non : m_StateControl.StateData.lockType; }
        }

        public GameMakeupCategoryData CategoryData
        {
            get { return m_CategoryData; }
        }

        public void SetSelected(bool selectedEnabel)
        {
            m_IsSelect = selectedEnabel;
 
            ChangeStatus();
        }

        private void ChangeStatus()
        {
            if (m_IsSelect)
            {
                // The icon sprite is left unchanged when selected; only the background changes.
                _iconBg.sprite = _iconBgFocus;
                
                TakeOffset();
            }
            else
            {
                TallenorSprite.SetSprite(_icon, m_CategoryData.IconNormalPath, true);

                _iconBg.sprite = _iconBgNormal;
                
                ResetOffset();
            }

            // Resizes the background to the native size of whichever sprite was just set.
            _iconBg.SetNativeSize();
        }
        
        protected override void OnClick()
        {
            if (m_IsSelect)
            { return; }

            if (m_StateControl != null && !m_StateControl.IsPurchased)
            {
                m_StateControl.Work();
            }
            else
            {
                base.OnClick();
            }
        }
        
        private void TakeOffset()
        {
            _icon.transform.SetLocal_X(_iconOffsetX);
            _iconBg.transform.SetLocal_X(_iconBgOffsetX);
        }

        private void ResetOffset()
        {
            _icon.transform.SetLocal_X(0);
            _iconBg.transform.SetLocal_X(0);
        }
    }
}
