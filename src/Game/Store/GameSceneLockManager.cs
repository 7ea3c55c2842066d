/*
 * Shows a locked-scene popup on the UI canvas that offers a full-version store item and the store
 * item for the current scene, animating them in and out with LeanTween. Create sets the scene
 * before Unity calls Start. Start then runs Init, which zeroes every scale, sets the NPC text and
 * filters the scene items, and then Show, which tweens them in. Back clicks and store state
 * updates both run Hide, whose coroutine tweens everything out, calls the supplied action and
 * dispatches a popup-closed signal. _isShowed gates Hide so it only acts once the show sequence
 * has finished.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using UnityEngine.UI;
using Game.Store;
using System;
using Game;
using System.Collections.Generic;
using TabTale;

namespace Game.Store
{
	public class GameSceneLockManager : GameView
	{
		[SerializeField] private Text _npcName;
		[SerializeField] private Text _npcDialog;

		public Action BackClickAction;

		/// <summary>
		/// Set by Create. Init reads it to pick the NPC text and filter the scene store items, so
		/// it must be assigned before Start runs.
		/// </summary>
		private CocoSceneID _sceneId;
		[SerializeField] private CocoStoreItemButton _fullversionStoreItem;
		[SerializeField] private List<CocoStoreItemButton> _sceneStoreItem;
		[SerializeField] private GameObject _dialogItem;
		[SerializeField] private GameObject _backButton;
		[SerializeField] private Transform _backBtnShowPos;
		[SerializeField] private Transform _backBtnHidePos;
		private Coroutine _showCoroutine;
		[SerializeField] private CocoUINormalButton _closeButton;
		private bool _isShowed = false;
		/// <summary>
		/// Duration in seconds of each tween step. ShowCoroutine waits 0.3 + 0.05 + 0.3 = 0.65
		/// seconds before the popup counts as shown, and HideCoroutine takes the same total before
		/// calling its action.
		/// </summary>
		private float _time = 0.3f;

		/// <summary>
		/// Cleared by the back click and never set again, so OnButtonClick ignores every later
		/// button signal.
		/// </summary>
		bool _isClickEnable = true;


		[Inject]
		public CocoUIButtonClickSignal UiButtonClickSignal { get; set; }

		[SerializeField]
		float _fullVersionScale = 0.74f;


		[Inject]
		public GameGlobalData GlobalData { get; set; }
		[Inject]
		public CocoStoreUpdateStateSignal UpdateStateSingal { get; set; }
		[Inject]
		public CocoPopupClosedSignal popupClosedSignal { get; set; }

        protected override void AddListeners ()
		{
			base.AddListeners();
			UiButtonClickSignal.AddListener(OnButtonClick);
			UpdateStateSingal.AddListener(UpdatePrice);
		}

		protected override void RemoveListeners ()
		{
			UpdateStateSingal.RemoveListener(UpdatePrice);
			UiButtonClickSignal.RemoveListener(OnButtonClick);
			base.RemoveListeners();
		}

		public static GameSceneLockManager Create(CocoSceneID sceneId)
		{
			GameSceneLockManager mgr = CocoLoad.Instantiate<GameSceneLockManager>("GameSceneLockPopup", CocoMainController.Canvas_UI.transform, CocoLoad.TransStayOption.Local);
			mgr._sceneId = sceneId;
			return mgr;
		}

		protected override void Start()
		{
			base.Start ();
			Init();
			Show();
		}

		void OnButtonClick(CocoUINormalButton button)
		{			
			if (!_isClickEnable)
				return;
			
			switch(button.ButtonKey)
			{
			case "back":
				_isClickEnable = false;
				if(_fullversionStoreItem != null)
					_fullversionStoreItem.enabled = false;
				if (_sceneStoreItem [0] != null)
					_sceneStoreItem [0].enabled = false;

				Hide(() => {
					if (BackClickAction != null)
						BackClickAction();
				});
				break;
			case "MainStore":
				CocoMainController.Instance.ShowMainStorePopup (Vector3.zero, CocoStoreID.FullVersion);

				break;
			}
		}

		void Init()
		{
			_dialogItem.transform.localScale = Vector3.zero;
			_fullversionStoreItem.transform.localScale = Vector3.zero;
			foreach (CocoStoreItemButton store in _sceneStoreItem) {
				store.transform.localScale = Vector3.zero;
			}
			if (_sceneId == CocoSceneID.MakeUp) {
				_npcName.text = GameLocalization.Get ("txt_npc_mu");
				_npcDialog.text = GameLocalization.Get ("txt_npc_mu_text_01");
			}
			if (_sceneStoreItem.Count <= 0)
				return;
			// Removes scene items whose StoreID differs from the store ID that GlobalData gives
			// for this scene. Only the item at index 0 is tweened later.
			for(int i = 0; i < _sceneStoreItem.Count; i++)
			{
				if (_sceneStoreItem [i].StoreID!=GlobalData.GetSceneStoreID (_sceneId)) {
					_sceneStoreItem.Remove (_sceneStoreItem [i]);
				}
			}
		}


		void Show()
		{
			_showCoroutine = StartCoroutine(ShowCoroutine());
		}

		public void Hide(Action endAction)
		{
			if (!_isShowed)
				return;
			if(_showCoroutine != null)
				StopCoroutine(_showCoroutine);
			StartCoroutine(HideCoroutine(endAction));
		}

		IEnumerator ShowCoroutine()
		{
			LeanTween.moveLocalY (_backButton, _backBtnShowPos.localPosition.y, _time);
			LeanTween.scale (_dialogItem, Vector3.one, _time).setEaseInOutQuad();
			yield return new WaitForSeconds (_time);
			if (_fullversionStoreItem != null) {
				// The full-version item grows only to _fullVersionScale, 0.74 by default, not to
				// full size.
				LeanTween.scale (_fullversionStoreItem.gameObject, Vector3.one*_fullVersionScale, _time).setEaseInOutQuad();
			}
			yield return new WaitForSeconds (0.05f);
			if(_sceneStoreItem [0] != null)
			{
				LeanTween.scale (_sceneStoreItem [0].gameObject, Vector3.one, _time).setEaseInOutQuad();
			}

			yield return new WaitForSeconds (_time);
			_isShowed = true;
		}

		IEnumerator HideCoroutine(Action endAction)
		{
			// Cleared first so that a second Hide call during the hide animation returns early.
			_isShowed = false;
			LeanTween.moveLocalY(_backButton, _backBtnHidePos.localPosition.y, _time);
			if(_sceneStoreItem [0] != null)
			{
				LeanTween.scale (_sceneStoreItem [0].gameObject, Vector3.zero, _time).setEaseInSine();
			}
			yield return new WaitForSeconds (0.05f);
			if (_fullversionStoreItem != null) {
				LeanTween.scale (_fullversionStoreItem.gameObject, Vector3.zero, _time).setEaseInSine();
			}

			yield return new WaitForSeconds (_time);
			LeanTween.scale(_dialogItem, Vector3.zero, _time).setEaseInSine();
			yield return new WaitForSeconds(_time);

			// endAction is invoked without a null check, so callers must pass a delegate. Both
			// callers here pass a lambda that wraps BackClickAction, which may itself be null.
			endAction();
			popupClosedSignal.Dispatch("MiniStore");
		}

		void UpdatePrice()
		{
			// Any store state update closes the popup the same way the back button does.
			Hide (() => {
				if (BackClickAction != null)
					BackClickAction ();
			});
		}

		public CocoUINormalButton CloseButton {
			get {
				return _closeButton;
			}
		}

		public bool IsShowed {
			get {
				return _isShowed;
			}
		}

		public bool IsBackButtonHolded {
			get {
				return true;
			}
		}
	}
}
