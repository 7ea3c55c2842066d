/*
 * A hair colour swatch. Create instantiates the swatch prefab, and InitInfo stores the colour
 * index, names the object, loads the matching sprite and wires a lock-state control if the prefab
 * has one. Clicks are ignored while the swatch is selected. Otherwise the base click runs,
 * followed by the state control's Work when the item is not purchased, or else by the onItemClick
 * callback and a Hair item-click signal.
 */
using System;
using ZenmeNia;
using Game.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Makeup
{
    public class MakeupHairColorButton : TallenorUINormalButton
    {
        protected GameButtonStateControl m_StateControl = null;
        
        [Inject] public TallenorDressStateModel dressStateModel { get; set; }
        
        [SerializeField] private Image m_Icons;
        [SerializeField] private Image m_selectedIcon;
        [Inject] public GameMakeupItemClickSignal GameMakeupItemClickSignal { get; set; }
        
        /// <summary>
        /// SetSelected changes this flag only when m_selectedIcon is assigned.
        /// </summary>
        public bool m_IsSelect = false;
        private int m_ColorIndex;
        
        
        public bool IsSelected
        {
            get { return m_IsSelect; }
        }
         
        public int ColorIndex
        {
            get { return m_ColorIndex; }
        }

        public Action<MakeupHairColorButton> onItemClick;
        
        public static MakeupHairColorButton Create(int index, Transform parent)
        {
            MakeupHairColorButton itemBtn = TallenorLoad.Instantiate<MakeupHairColorButton>("prefabs/Makeup_Item_HairColor", parent, TallenorLoad.TransStayOption.Non);
            itemBtn.InitInfo(index);
            
            return itemBtn;
        }

        public void InitInfo(int index)
        {
            m_ColorIndex = index;
            Init();
        }

        protected virtual void Init()
        {
            name = string.Format("haircolor_{0}", m_ColorIndex);

            // D3 pads the index to three digits: colour 7 loads "Sprite/haircolor/hair_color_007",
            // and the object is named "haircolor_7".
            TallenorSprite.SetSprite(m_Icons, string.Format("Sprite/haircolor/hair_color_{0:D3}", m_ColorIndex), false);
            
            InitStatusControl();
        }
        
        protected void InitStatusControl()
        {
            if (m_StateControl == null)
                m_StateControl = GetComponentInChildren<GameButtonStateControl>();

            if (m_StateControl == null)
                return;

            TallenorLockableItemData buttonData = GetButtonStateData();

            m_StateControl.InitState(buttonData, dressStateModel);

            m_StateControl.OnReleased = OnClick;
        }
        
        public TallenorLockType ItemLockType
        {
            get { return GetButtonStateData().lockType; }     
        }
        
        private TallenorLockableItemData GetButtonStateData()
        {
            TallenorLockableItemData data = new TallenorLockableItemData();
            data.itemId = name;
            data.storeProductId = TallenorStoreID.AllItems;
            
            // Groups colours in threes by position, so index 5 gives 1. Every branch assigns Non,
            // so the lock type is Non for all indices.
            int index = (m_ColorIndex - 1) % 3;
            data.price = 0;
            switch (index)
            {
                
                case 0:
                    data.lockType = TallenorLockType.Non; 
                    break;
             
                case 1: 
                    data.lockType = TallenorLockType.Non; 
                    break;
             
                default: 
                    data.lockType = TallenorLockType.Non; 
                    break;
            }
            
            return data;
        }
        
        protected override void OnClick()
        {
            if (m_IsSelect)
                return;
            
            // Runs before the lock check, so the base click behaviour happens even when the click
            // ends in Work.
            base.OnClick();
            
            if (m_StateControl != null && !m_StateControl.IsPurchased)
            {
                m_StateControl.Work();
            }
            else
            {
                // Expects the owner to have assigned onItemClick. The signal carries only the Hair
                // category; the chosen colour reaches the owner through the button passed to the
                // callback.
                onItemClick.Invoke(this);
                GameMakeupItemClickSignal.Dispatch(new MakeupRoleItemData()
                {
                    category = GameMakeupCategory.Hair,
                });
            }
        }
        
        public void SetSelected(bool pValue)
        {
            if (m_selectedIcon == null)
                return;

            // A repeated call with the same value returns early and leaves the icon as it is.
            if (m_IsSelect == pValue)
                return;

            m_IsSelect = pValue;

            m_selectedIcon.gameObject.SetActive(m_IsSelect);
        }
    }
}
