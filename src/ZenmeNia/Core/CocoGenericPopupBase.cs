/*
 * Base for popups, built on GameBackView: defaults are set before the base Awake, content is
 * prepared on Start, clicks arrive through a shared signal and are filtered to this popup, and
 * every close route ends in ClosePopup, which runs only once.
 */
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A popup: on Start it is set up and shown; closing it removes it and tells the popup-closed
    /// listeners its key.
    /// </summary>
    public class CocoGenericPopupBase : GameBackView
    {
        [Inject]
        public CocoUIButtonClickSignal uiButtonClickSignal { get; set; }

        [Inject]
        public CocoPopupClosedSignal popupClosedSignal { get; set; }

        public string PopupKey;

        /// <summary>The popup's content, scaled and moved by its show and hide.</summary>
        [SerializeField] protected Transform m_ScaleParent;

        protected CocoMainController m_MainController;
        private bool _closed;

        protected override void Awake()
        {
            m_MainController = CocoMainController.Instance;
            // Without a set key, the instance name minus Unity's clone suffix is used, e.g.
            // "ShopPopup(Clone)" gives "ShopPopup".
            if (string.IsNullOrEmpty(PopupKey)) PopupKey = gameObject.name.Replace("(Clone)", string.Empty);
            // With nothing assigned, the popup's own transform is what show and hide move.
            if (m_ScaleParent == null) m_ScaleParent = transform;
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            // Init runs before OnShowFinished, so a subclass can count on its setup when the show
            // ends.
            Init();
            OnShowFinished();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            uiButtonClickSignal.AddListener(OnUIButtonClick);
        }

        protected override void RemoveListeners()
        {
            uiButtonClickSignal.RemoveListener(OnUIButtonClick);
            base.RemoveListeners();
        }

        protected virtual void Init() { }

        protected virtual void OnShowFinished() { }

        /// <summary>The device's back key closes the popup.</summary>
        protected override void OnBackButtonClick()
        {
            CloseBtnClick();
        }

        /// <summary>Only this popup's own buttons are handled here.</summary>
        protected virtual void OnUIButtonClick(CocoUINormalButton button)
        {
            // The click signal reaches every listening popup, so a button outside this popup's
            // hierarchy is ignored; IsChildOf also accepts the popup's own transform.
            if (button == null || !button.transform.IsChildOf(transform)) return;
            // Both handlers get the click, by name first, then by id.
            OnButtonClickWithButtonName(button.ButtonKey);
            OnButtonClickWithButtonId(button.ButtonID);
        }

        protected virtual void OnButtonClickWithButtonId(CocoUIButtonID buttonID)
        {
        }

        protected virtual void OnButtonClickWithButtonName(string buttonName)
        {
            if (buttonName == "close" || buttonName == "Close" || buttonName == "back")
            {
                CloseBtnClick();
            }
        }

        public virtual void CloseBtnClick()
        {
            ClosePopup();
        }

        protected virtual void ClosePopup()
        {
            // The back key, a close button and a subclass may all close the popup; the flag makes
            // the later calls do nothing.
            if (_closed) return;
            _closed = true;
            CocoMainController.OnPopupClosed(this);
            Destroy(gameObject);
            // Unity's Destroy takes effect after the frame's updates, so the popup still exists
            // while listeners handle its key.
            popupClosedSignal.Dispatch(PopupKey);
        }
    }
}
