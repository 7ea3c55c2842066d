/*
 * Builds and runs one dressup category tab. Create instantiates the prefab, looks up the category
 * by id in the given GameDressupData and draws its icon state. If a GameButtonStateControl child
 * exists, Create also sets it up with the category's lock type against the injected
 * GroupItemStateModel. Taps go to the state control until it reports the item as purchased; after
 * that they fire OnClickAction unless the tab is already selected. SetSelected swaps the
 * background sprite and shifts the icons.
 */
using ZenmeNia;
using Game.Common;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Dressup
{
    public class GameDressupCategoryButton : CocoUIDataButton<GameDressupCategoryButton, GameDressupCategoryButton>
    {
        private const string DefaultDressupCategoryPath = "button/dressupCategory";

        [SerializeField] private Image _icon;
        [SerializeField] private Image _iconBg;
        [SerializeField] private Sprite _iconBgNormal;
        [SerializeField] private Sprite _iconBgFocus;

        private bool _isSelect;
        private GameDressupData _dressupData;
        private GameDressupCategoryData _dressupCategoryData;
        private GameButtonStateControl _buttonState;

        [SerializeField] private float _iconOffsetX = -25f;
        [SerializeField] private float _iconBgOffsetX = -18f;

        public GameDressupCategoryData DressupCategoryData
        {
            get
            {
                return _dressupCategoryData;
            }
        }

        public static GameDressupCategoryButton Create(GameDressupData data, string catergoryId, Transform parent)
        {
            GameDressupCategoryButton category = CocoLoad.Instantiate<GameDressupCategoryButton>(DefaultDressupCategoryPath, parent, CocoLoad.TransStayOption.Non);
            category._dressupData = data;
            // _dressupData has to be set first, because InitInfo looks the category up there; an
            // id that isn't in the data's current list gives null.
            category.InitInfo(catergoryId);

            return category;
        }

        private void InitInfo(string catergoryId)
        {
            _dressupCategoryData = _dressupData.GetCategoryData(catergoryId);
            name = _dressupCategoryData.CategoryID;

            ChangeStatus();
            InitStateControl();
        }

        void InitStateControl()
        {
            _buttonState = GetComponentInChildren<GameButtonStateControl>();
            if (_buttonState == null)
            {
                return;
            }

            CocoLockableItemData stateData = new CocoLockableItemData();
            stateData.itemId = _dressupCategoryData.CategoryID;
            // With NoAds as the product and a price of 0, GetLabelState shows Get for an RV
            // category once NoAds is bought, because the bought-product check comes before the RV
            // check.
            stateData.storeProductId = CocoStoreID.NoAds;
            stateData.price = 0;
            stateData.lockType = _dressupCategoryData.LockType;

            _buttonState.InitState(stateData, GroupItemStateModel);
            // An RV release re-enters OnClick, which passes the tap to OnClickAction once the
            // state control reports the item as purchased.
            _buttonState.OnReleased = OnClick;
        }

        [Inject]
        public GroupItemStateModel GroupItemStateModel
        {
            get;
            set;
        }

        /// <summary>
        /// Replaces the base click entirely; base.OnClick is not called here.
        /// </summary>
        protected override void OnClick()
        {
            if (_buttonState != null && !_buttonState.IsPurchased)
            {
                _buttonState.Work();
            }
            else
            {
                if (_isSelect == true)
                {
                    return;
                }

                if (OnClickAction != null)
                {
                    OnClickAction(this);
                }
            }
        }

        public void SetSelected(bool selectedEnabel)
        {
            _isSelect = selectedEnabel;
            ChangeStatus();
        }

        private void ChangeStatus()
        {
            if (_isSelect)
            {
                _iconBg.sprite = _iconBgFocus;
                TakeOffset();
            }
            else
            {
                // Only the unselected path reloads the icon sprite; selecting keeps the icon and
                // changes just the background.
                _icon.SetSprite(_dressupCategoryData.m_IconNormalPath);
                _iconBg.sprite = _iconBgNormal;
                ResetOffset();
            }
            // Resizes the background to whichever sprite was just assigned.
            _iconBg.SetNativeSize();
        }

        /// <summary>
        /// With the default values, a selected tab shifts its icon 25 units left and its background
        /// 18 units left.
        /// </summary>
        private void TakeOffset()
        {
            _icon.transform.SetLocal_X(_iconOffsetX);
            _iconBg.transform.SetLocal_X(_iconBgOffsetX);
        }

        private void ResetOffset()
        {
            _icon.transform.SetLocal_X(0f);
            _iconBg.transform.SetLocal_X(0f);
        }
    }
}
