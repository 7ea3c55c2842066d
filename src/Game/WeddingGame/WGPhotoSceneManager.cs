/*
 * Runs the wedding photo-shoot scene. After the loading-finished signal it plays an intro camera
 * move and lets the player pick a photo type. The player then picks poses one at a time until a
 * type-dependent shot count is reached. Each pose click hides the pose panel, moves the main
 * camera to a shot position, plays the role animation, starts the card maker after the pose's
 * shoot time, and then returns the camera. m_InPlay blocks overlapping shots, and m_ShootCount
 * against m_MaxShootCount decides when the card editor opens. Back either saves the card into the
 * wedding result and dispatches the game-finish signal, or clears the result and returns to the
 * map.
 */
using System;
using System.Collections;
using ZenmeNia;
using Game.Wedding;
using strange.extensions.command.impl;
using UnityEngine;
using Game.SaveModule;

namespace Game.WeddingGame
{
	public class WGPhotoSceneManager : GameGenericSceneBase
	{
		[SerializeField]
		private WGPhotoRoleControl m_RoleControl;
		[SerializeField]
		private float camera_move_speed = 1f;
		[SerializeField]
		private float maxTime = 1f;
		[SerializeField]
		private WeddingCameraControl m_CameraControl;
		[SerializeField]
		private GameObject m_UIRoot;
		[SerializeField]
		private GameObject m_CameraRoot;
		[SerializeField]
		private TallenorUINormalButton m_ButtonPhoto;
		[SerializeField]
		private WGCardMakerControl m_CardMakerControl;
		[SerializeField]
		private GameUIScaleButton m_ButtonFinish;
		[SerializeField]
		private Transform[] m_CameraShootPositionArray;
		[SerializeField]
		private Transform m_DefaultTrans;
		[SerializeField]
		private Transform m_ShootTrans;
		[SerializeField]
		private Camera m_MainCamera;
		[SerializeField]
		private Camera m_ShootCamera;
		[SerializeField]
		private Animator m_PhotoAnimation;
		[SerializeField]
		private PhotoSelectTypeView m_SelectTypeView;
		
		/// <summary>
		/// True from the start of PlayPhotoAction until 0.3 s after the camera starts returning;
		/// OnSelectButtonClick ignores pose clicks while it is set.
		/// </summary>
		private bool m_InPlay;
		private WGPhotoItemData m_ItemData;
		private bool m_RoleLoaded;
		private bool m_InPhotoShoot;
		private PhotoType m_PhotoType;
		/// <summary>
		/// Set when the last shot is taken and cleared by the photo-delete signal;
		/// OnBackButtonClick saves only while it is true.
		/// </summary>
		private bool m_Finish;
		private int m_MaxShootCount;
		private int m_ShootCount;
		private WGPhotoItemButton m_SelectButton;
		/// <summary>
		/// 1-based index of the current shot position; 0 means the default position, so the next
		/// MoveCamera call always moves.
		/// </summary>
		private int m_CameraIndex;
		[SerializeField]
		private float minTime;
		
		[Inject]
		public WeddingSceneData m_SceneData {get; set;}
		
		[Inject]
		public GameSaveModule SaveModule { get; set; }
		
		protected override void AddListeners()
		{
			base.AddListeners();
			WeddingSignals.WiddingLoadingFinishSingal.AddListener (OnGameStart);
			WeddingSignals.WiddingPhotoDeleteSingal.AddListener (SetFinishedDisabel);
			// Detaches the base OnLoadingStart handler, so loadStartSignal does not call it in
			// this scene.
			loadStartSignal.RemoveListener (OnLoadingStart);
		}
		
		protected override void RemoveListeners()
		{
			base.RemoveListeners();
			WeddingSignals.WiddingLoadingFinishSingal.RemoveListener (OnGameStart);
			WeddingSignals.WiddingPhotoDeleteSingal.RemoveListener (SetFinishedDisabel);
		}
		
		private string m_BgMusic = string.Empty;
		protected override void PlaySceneBgMusic()
		{
			// The track is chosen once and cached, so later calls replay the same one;
			// Random.Range with int bounds excludes the upper bound, giving index 0 or 1.
			if (string.IsNullOrEmpty (m_BgMusic)) 
			{
				string[] bgmArray = new string[]{"bgm/music_walkingdowntheaisle_1.19","bgm/music_walkingdowntheaisle2_1.19"};
				m_BgMusic = bgmArray[UnityEngine.Random.Range (0, bgmArray.Length)];
			}
			TallenorAudio.PlayBgMusic(m_BgMusic);
			GameSoundControl.Instance.PlayDown ();
		}
		
		/// <summary>
		/// Handler for the photo-delete signal: hides the finish button and clears m_Finish, so a
		/// later back press goes to the map without saving.
		/// </summary>
		private void SetFinishedDisabel()
		{
			m_ButtonFinish.gameObject.SetActive (false);
			m_Finish = false;
		}
		
		protected override void Start ()
		{
			base.Start ();
			InitButtons ();
			InitRole ();
		}

		private void InitButtons()
		{
			// The pose panel starts 200 units below its rest position; ShowUI and HideUI tween it
			// between local Y 0 and -200.
			m_UIRoot.transform.SetLocal_Y (-200);
			m_ButtonPhoto.transform.SetLocal_X (200);
           
			m_ButtonFinish.OnClickEvent += OnFinishClick;
			WGPhotoItemButton[] buttons = m_UIRoot.GetComponentsInChildren<WGPhotoItemButton> ();
			m_CardMakerControl.SetCardEdit (m_SceneData.cardEditManager);
			// Poses stay hidden until the type view closes: Double allows 3 shots and shows only
			// Type_02 buttons, while any other type allows 4 and shows every button except
			// Type_02.
			m_SelectTypeView.OnCloseAction = delegate (PhotoType photoType) {
				m_PhotoType = photoType;
				bool isDouble = photoType == PhotoType.Double;
				m_MaxShootCount = isDouble ? 3 : 4;
				foreach (WGPhotoItemButton button in buttons )
				{
					button.OnClickAction = OnSelectButtonClick;
					if (isDouble) {
						button.gameObject.SetActive (button.ButtonData.type == WGPhotoType.Type_02);
					} else {
						button.gameObject.SetActive (button.ButtonData.type != WGPhotoType.Type_02);
					}
				}
				ShowUI ();
			};
		}
		
		private void InitRole()
		{
			// m_RoleLoaded keeps the role from being loaded twice.
			if (!m_RoleLoaded) {
				m_RoleControl.LoadRole ();
				m_RoleLoaded = true;
			}
		}

		private void OnGameStart()
		{
			StartCoroutine (WaitForGameStart ());
			PlaySceneBgMusic ();
		}

		IEnumerator WaitForGameStart()
		{
			// The camera clip runs to completion before the type selector opens, and closing the
			// selector leads to the callback set in InitButtons.
			m_RoleControl.PlayReady ();
			yield return m_CameraControl.WaitForPlay ("camera@camera_pose_01");
			m_CameraControl.Stop ();
			m_SelectTypeView.Show ();
			m_RoleControl.HideCamreaman (false);
		}

		public void ShowUI()
		{
			// Disables the button used for the previous shot before the panel slides back in; on
			// the first call no button is selected yet.
			if (m_SelectButton != null) {
				m_SelectButton.SetSelect (false);
				m_SelectButton.SetDisable ();
			}
			// Cancelling first keeps an unfinished HideUI tween from fighting this one.
			LeanTween.cancel (m_UIRoot);
			LeanTween.moveLocalY (m_UIRoot, 0, 0.3f);
		}

		public void HideUI()
		{
			LeanTween.cancel (m_UIRoot);
			LeanTween.moveLocalY (m_UIRoot, -200, 0.3f);
		}
		
		private void OnSelectButtonClick(WGPhotoItemButton button)
		{
			if (m_InPlay) {
				return;
			}
			m_SelectButton = button;
			button.SetSelect (true);
			Play (button.ButtonData);
		}
		
		protected    void Play (WGPhotoItemData itemData)
		{
			m_ItemData = itemData;
			HideUI ();
			StartCoroutine (PlayPhotoAction ());
		}
		
		/// <summary>
		/// The animator loads for the pose type before the camera moves. The card maker is
		/// scheduled shoot-time seconds after that point. The shot is counted only after both the
		/// role animation ends and m_InPhotoShoot is false.
		/// </summary>
		IEnumerator PlayPhotoAction()
		{
			m_InPlay = true;
			m_RoleControl.LoadAnimator (m_ItemData.type);
			yield return new WaitForSeconds (0.3f);
			MoveCamera (m_ItemData.sortIndex);
			yield return new WaitForSeconds (0.1f);
			m_RoleControl.ShowCameraman ();
			float shootTime = m_ItemData.GetShootTime ();
			LeanTween.delayedCall (gameObject, shootTime, () => {
				StartCoroutine(m_CardMakerControl.Play ());
			});

			yield return m_RoleControl.Play (GetAnimationName());
			yield return new WaitUntil (()=>!m_InPhotoShoot);
			m_ShootCount++;
			// The panel returns only while shots remain; e.g. with Double and m_MaxShootCount 3 it
			// shows after shots 1 and 2 only.
			if (m_ShootCount < m_MaxShootCount) {
				ShowUI ();	
			}
			MoveDefault ();
			m_RoleControl.HideCamreaman (true);
			yield return new WaitForSeconds (0.3f);
			m_InPlay = false;
			// After the last shot the card editor opens with the photos, and its OK is routed to
			// OnBackButtonClick, which saves because m_Finish is now true.
			if (m_ShootCount == m_MaxShootCount) {
				m_Finish = true;
				m_CardMakerControl.CardManager.SetPhotoState ();
				m_CardMakerControl.ShowEditManager ();
				m_CardMakerControl.CardManager.SetPhotoMiddle ();
				m_SceneData.cardEditManager.OnOKAction = OnBackButtonClick;
			}
		}
		
		private void MoveCamera(int camera_index)
		{
			// Choosing the same position again skips the move and leaves both cameras as they are.
			if (m_CameraIndex == camera_index) {
				return;
			}
			m_CameraIndex = camera_index;
			LeanTween.cancel (m_ShootCamera.gameObject);
			// camera_index is 1-based, so sortIndex 1 uses array element 0; the shoot camera snaps
			// there and uses field of view 47 for index 7 and 35 otherwise.
			Transform posTrans = m_CameraShootPositionArray [camera_index - 1];
			m_ShootCamera.transform.SetPositionAndRotation (posTrans.position, posTrans.rotation);
			m_ShootCamera.fieldOfView = m_CameraIndex == 7 ? 47 : 35;
			LeanTween.cancel (m_MainCamera.gameObject);
			Vector3 formPostion = m_MainCamera.transform.position;
			Vector3 toPosition = m_ShootTrans.position;
			// Duration is distance over speed, clamped to [minTime, maxTime]; e.g. 3 units at
			// speed 1 gives 3 s, clamped to the default maxTime of 1 s.
			float time = (formPostion - toPosition).magnitude / camera_move_speed;
			time = Mathf.Clamp (time, minTime, maxTime);
			LeanTween.move (m_MainCamera.gameObject, toPosition, time).setEaseOutSine ();
			LeanTween.rotateLocal (m_MainCamera.gameObject, m_ShootTrans.localEulerAngles, time).setEaseOutSine ();
			
		}
		
		private void MoveDefault()
		{
			// Resetting the index to 0 makes the next MoveCamera move even when the same pose
			// position is chosen again.
			m_CameraIndex = 0;
			LeanTween.cancel (m_MainCamera.gameObject);
			Vector3 formPostion = m_MainCamera.transform.position;
			Vector3 toPosition = m_DefaultTrans.position;
			float time = (formPostion - toPosition).magnitude / camera_move_speed;
			time = Mathf.Clamp (time, minTime, maxTime);
			LeanTween.move (m_MainCamera.gameObject, toPosition, time).setEaseOutSine ();
			LeanTween.rotateLocal (m_MainCamera.gameObject, m_DefaultTrans.localEulerAngles, time).setEaseOutSine ();
		}
		
		public string GetAnimationName()
		{
			// {1:D3} zero-pads the index, e.g. 5 becomes "005", giving photopose_<type
			// string>_005.
			string animatioName = string.Format ("photopose_{0}_{1:D3}",WGPhotoConfig.GetAnimationString(m_ItemData.type),m_ItemData.index);
			return animatioName;
		}
		
		private void OnFinishClick (TallenorUINormalButton button)
		{
			OnBackButtonClick ();
		}

        protected override bool OnBackButtonPress()
        {
            // While touch is disabled, such as after SaveAndBack, the press is reported as handled
            // and base back handling is skipped.
            if (!m_MainController.TouchEnable)
            {
                return true;
            }
            return base.OnBackButtonPress();
        }

        private bool m_InBack;
		protected override void OnBackButtonClick ()
		{
			// m_InBack lets the back flow run at most once per scene instance.
			if (m_InBack) {
				return;
			}
			m_InBack = true;
			if (m_Finish) {
				SaveAndBack();
			}else{
				// Leaving unfinished drops the wedding result before entering the map scene.
				this.SaveModule.WeddingResultData = null;
				TallenorMainController.EnterScene (TallenorSceneID.Map);
			}
		}
		
		private void SaveAndBack()
		{
			// Touch stays disabled after the finish signal. The card texture is saved before its
			// save data is copied into WeddingResultData, which must be non-null here.
			TallenorMainController.Instance.TouchEnable = false;
			m_SceneData.cardItem.SaveTexture ();
			this.SaveModule.WeddingResultData.cardData = m_SceneData.cardItem.m_SaveData;
			WeddingSignals.WiddingGameFinishSingal.Dispatch ();
			
		}
		private bool m_HideRoleFinished = false;
		private void HidePhotoRole()
		{
			// The guard makes sure the role and photo animation objects are destroyed only once.
			if (m_HideRoleFinished) {
				return;
			}
			m_HideRoleFinished = true;
			Destroy (m_RoleControl.PhotoRole.gameObject);
			Destroy (m_PhotoAnimation.gameObject);
		}
	}
}
