/*
 * Go button for the step popup that starts inert and is switched by SetButtonEnable once every
 * slot is filled. A change toggles the component, press scaling, click handling and sprite
 * together, starting the effect on enable and stopping the scale tween on disable.
 */
using UnityEngine;

namespace Game.Wedding
{
    public class ContestStepGoButton : GameUIScaleButton
    {
        [SerializeField]
        private Sprite m_IconEnable;

        [SerializeField]
        private Sprite m_IconDisable;

        private bool m_ButtonEnable;

        public bool ButtonEnable
        {
            get
            {
                return this.m_ButtonEnable;
            }
        }

        protected override void Start()
        {
            base.Start();
            base.pressScale.Used = false;
            base.handleClick = false;
            base.enabled = false;
        }

        public void SetButtonEnable(bool button_enable)
        {
            // m_ButtonEnable starts false, so a first SetButtonEnable(false) is a no-op and only a
            // real change is applied.
            if (this.m_ButtonEnable == button_enable)
            {
                return;
            }
            base.enabled = button_enable;
            this.m_ButtonEnable = button_enable;
            base.pressScale.Used = button_enable;
            base.handleClick = button_enable;
            this.MainImage.sprite = (button_enable ? this.m_IconEnable : this.m_IconDisable);
            if (base.enabled)
            {
                this.PlayWithEffect();
            }
            else
            {
                this.StopTweenScale();
            }
        }
    }
}
