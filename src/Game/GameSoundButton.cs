/*
 * A button that switches the global audio on or off and shows a matching on or off sprite. The
 * icon is refreshed on Start, after each click and whenever the injected scene-loading-finished
 * signal fires. The listener is attached and detached through the base class's add and remove
 * hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;


namespace Game
{
	/// <summary>
	/// Change the sound icon base on the sound setting.
	/// </summary>
	public class GameSoundButton : CocoUINormalButton
	{
        [SerializeField]
		private Image _iconImage;

        [SerializeField]
		private Sprite _onSprite;

        [SerializeField]
		private Sprite _offSprite;

        protected override void Start()
        {
            base.Start();

            this.UpdateSprite();
        }

		protected override void AddListeners()
        {
            base.AddListeners();

            this.SceneLoadingFinishSignal.AddListener(this.UpdateSprite);
        }

        protected override void RemoveListeners()
        {
            // Detaches before the base cleanup, the reverse of the order in AddListeners.
            this.SceneLoadingFinishSignal.RemoveListener(this.UpdateSprite);
            
            base.RemoveListeners();
        }

		protected override void OnClick()
        {
			CocoAudio.IsOn = !CocoAudio.IsOn;
			this.UpdateSprite();
		}

		private void UpdateSprite()
        {
			this._iconImage.sprite = CocoAudio.IsOn ? this._onSprite : this._offSprite;
            // Resizes the image to the new sprite's own pixel size, so on and off sprites of
            // different sizes both display correctly.
            this._iconImage.SetNativeSize();
        }

        [Inject]
		public CocoSceneLoadingFinishSignal SceneLoadingFinishSignal
        {
            get;
            set;
        }
    }
}
