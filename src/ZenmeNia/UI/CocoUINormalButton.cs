using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// The framework's UI button. A press scales it by pressScale; a click (while the button is enabled,
    /// handleClick is on and touch is enabled) runs OnClick, which plays the tap sound (on the press or the click, per audioPlayType), raises
    /// OnClickEvent and dispatches the injected CocoUIButtonClickSignal with this button.
    /// </summary>
    public class CocoUINormalButton : GameView, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [SerializeField] protected string m_ButtonKey = string.Empty;
        [SerializeField] protected CocoUIButtonID m_ButtonID = CocoUIButtonID.None;
        [SerializeField] protected Image m_MainImage;

        /// <summary>Scale factor while pressed; off when pressScale.Used is false.</summary>
        public CocoOptionalFloatProperty pressScale = new CocoOptionalFloatProperty(0.9f);

        /// <summary>When false, clicks are ignored: no OnClick, no event, no signal.</summary>
        public bool handleClick = true;

        /// <summary>When the tap sound plays: on the press, on the click, or never.</summary>
        public enum AudioPlayType { None, Press, Click }

        public AudioPlayType audioPlayType = AudioPlayType.Click;

        /// <summary>The tap sound; None plays nothing.</summary>
        public Game.CocoAudioID clickAudio = Game.CocoAudioID.None;

        public event Action<CocoUINormalButton> OnClickEvent;

        [Inject]
        public CocoUIButtonClickSignal ButtonClickSignal { get; set; }

        private bool m_Pressed;
        private bool m_PressScaled;
        private Vector3 m_ScaleBeforePress;

        /// <summary>The key set in the scene, else the object's name.</summary>
        public string ButtonKey
        {
            get { return string.IsNullOrEmpty(m_ButtonKey) ? gameObject.name : m_ButtonKey; }
            set { m_ButtonKey = value; }
        }

        public CocoUIButtonID ButtonID
        {
            get { return m_ButtonID; }
            set { m_ButtonID = value; }
        }

        /// <summary>The button's image: the one set in the scene, else the Image on this object.</summary>
        public Image MainImage
        {
            get
            {
                if (m_MainImage == null) m_MainImage = GetComponent<Image>();
                return m_MainImage;
            }
        }

        /// <summary>Touch is off while the main controller says so.</summary>
        protected virtual bool IsTouchEnabled
        {
            get { return CocoMainController.Instance == null || CocoMainController.Instance.TouchEnable; }
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsTouchEnabled) return;
            OnButtonPress(true);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (m_Pressed) OnButtonPress(false);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !handleClick || !IsTouchEnabled) return;
            OnClick();
        }

        /// <summary>Press and release: scales the button by pressScale and back.</summary>
        protected virtual void OnButtonPress(bool press)
        {
            m_Pressed = press;
            if (press && audioPlayType == AudioPlayType.Press) PlayTapSound();
            if (press && pressScale.Used && !m_PressScaled)
            {
                m_PressScaled = true;
                m_ScaleBeforePress = transform.localScale;
                transform.localScale = m_ScaleBeforePress * pressScale.Value;
            }
            else if (!press && m_PressScaled)
            {
                m_PressScaled = false;
                transform.localScale = m_ScaleBeforePress;
            }
        }

        protected void PlayTapSound()
        {
            if (clickAudio != Game.CocoAudioID.None) CocoAudio.PlaySound(clickAudio);
        }

        protected virtual void OnClick()
        {
            if (audioPlayType == AudioPlayType.Click) PlayTapSound();
            if (OnClickEvent != null) OnClickEvent(this);
            if (ButtonClickSignal != null) ButtonClickSignal.Dispatch(this);
        }
    }
}
