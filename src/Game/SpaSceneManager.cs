#undef CONFIG_DEBUGGABLE
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using System;
using Game.Task;

namespace Game
{
	/// <summary>
	/// SPA场景管理者
	/// </summary>
	public class SpaSceneManager : GameGenericSceneBase
	{
		[SerializeField]private SpaCharacterControl characterController_girl;
		[SerializeField]private SpaCharacterControl characterController_boy;
		private SpaSceneUIControl _sceneUiControl;

		/// <summary>
		/// Injected Signals
		/// </summary>
		[Inject]
		public SelectRoleSignal SelectRoleSignal {get;set;}
		[Inject]
		public NormalStateSignal NormalStateSignal {get;set;}
        [Inject]
        public SpaGuideHideSignal SpaGuideHideSignal { get; set;}
		[Inject]
		public SpaNextSignal SpaNextSingal {get;set;}
		
        private bool CharacterAllFinish = false;
		
		protected override void AddListeners()
		{
			base.AddListeners ();

			SelectRoleSignal.AddListener(OnselectRole);
			NormalStateSignal.AddListener(BackaToNormalState);
			SpaNextSingal.AddListener (OnSpaCategoryFinish);
			GameTaskManager.TargetItemUsedSignal.AddListener (ShowNextButton);
		}

		protected override void RemoveListeners()
		{
			base.RemoveListeners ();


			SelectRoleSignal.RemoveListener(OnselectRole);	
			NormalStateSignal.RemoveListener (BackaToNormalState);
			SpaNextSingal.RemoveListener (OnSpaCategoryFinish);
			GameTaskManager.TargetItemUsedSignal.RemoveListener (ShowNextButton);
		}

		protected override void OnLoadingFinished()
		{
			base.OnLoadingFinished ();

			if (!m_SceneLock)
			{
				AutoSelectRole ();
			}
		}

		private void AutoSelectRole()
		{
			if (GameTaskManager.TaskRecordModel.CurStartTaskItem != null)
			{
                if (GameTaskManager.TaskRecordModel.CurStartTaskItem.TaskType == TaskType.Spa) {
					StartCoroutine (TallenorWait.WaitForTime (1f, () => {
						SelectRoleSignal.Dispatch (true);
					}));
				} else if (GameTaskManager.TaskRecordModel.CurStartTaskItem.TaskType == TaskType.Spa_boy) {
					StartCoroutine (TallenorWait.WaitForTime (1f, () => {
						SelectRoleSignal.Dispatch (false);
					}));
				}
			}
		}

		protected override void OnUnLock()
		{
			base.OnUnLock ();
			AutoSelectRole ();
		}

		void OnSpaCategoryFinish(SpaCategory category)
		{
			GameTaskManager.UseItemSignal.Dispatch (TaskType.Spa, category.GetTypeName());
			GameTaskManager.UseItemSignal.Dispatch(TaskType.Spa_boy, category.GetTypeName());
            StartCoroutine (TallenorWait.WaitForFrame (1, CheckFinish));
		}

        void CheckFinish()
        {
            bool spaFinish = SpaData.AllComplete();
            if(spaFinish != CharacterAllFinish)
            {
                CharacterAllFinish = spaFinish;
                if (CharacterAllFinish)
                {
                    SetNextButtonStatus(true);
                }
            }
        }

        void ShowNextButton()
        {
			SetNextButtonStatus (true);
        }

		void OnselectRole(bool isgirl)
		{
			SpaGuideHideSignal.Dispatch();
			TallenorMainController.Instance.TouchEnable = false;
			HideTip ();
			if (SpaData.Instance.HaveSelectRole == false) {
				_sceneUiControl.Show ();
				_sceneUiControl.SetHidePos ();
			}
			else {
				_sceneUiControl.HideWithAnim ();
			}
			SpaData.CharacterControl.FaceToCamera();
			SpaData.CharacterControl.CleanEffect ();
			SpaData.CharacterControl.DetailPaintKit.Reset ();
			SpaData.Instance.HaveSelectRole = true;
			SpaData.Instance.CurRoleIsGirl = isgirl;
            if (isgirl) {
                characterController_girl.SetSpaState();
                characterController_boy.SetLyingState();
            } else {
                characterController_girl.SetLyingState();
                characterController_boy.SetSpaState();
            }
			StartCoroutine (TallenorWait.WaitForTime (1f, () => {
				_sceneUiControl.ShowWithAnim ();
				InitSpa ();
                ShowTip(isgirl);
                SetTipPosX (370);
				TallenorMainController.Instance.TouchEnable = true;
			}));
		}

		void BackaToNormalState()
		{
			TallenorMainController.Instance.TouchEnable = false;
			_sceneUiControl.HideWithAnim ();
			SpaData.Instance.HaveSelectRole = false;
			SpaData.CharacterControl.CleanEffect ();
			SpaData.CharacterControl.DetailPaintKit.Reset ();
			characterController_girl.SetLyingState();
            characterController_boy.SetLyingState();
			HideTip ();

			LeanTween.delayedCall (1f, () => 
				{
					TallenorMainController.Instance.TouchEnable = true;                
				});
		}

		protected override void Start()
		{
			base.Start();
            Input.multiTouchEnabled = false;

		}

		protected override void initUI()
		{
			base.initUI();	
			_sceneUiControl = GetComponent<SpaSceneUIControl>();
			_sceneUiControl.Hide ();
		}

		protected override void initCharacter()
		{
			base.initCharacter ();

			string str_gril = gameGlobalData.GetRoleConfigID(GameRoleID.Girl);
			characterController_girl.Init(str_gril, GameRoleID.Girl);
			SpaData.Instance.m_CharacterControl_girl = characterController_girl;


			string str_boy = gameGlobalData.GetRoleConfigID(GameRoleID.Boy);
			characterController_boy.Init(str_boy, GameRoleID.Boy);
			SpaData.Instance.m_CharacterControl_boy = characterController_boy;

		}
		protected override void PlayEnd ()
		{
			if (SpaData.AllComplete()) {
				GameTaskManager.CompleteTask(TaskType.Spa);
				GameTaskManager.CompleteTask(TaskType.Spa_boy);
			}
            Input.multiTouchEnabled = true;
			characterController_boy = null;
			characterController_girl = null;
			base.PlayEnd ();

		}



		#region SpaFunc
		SpaCategoryControl m_UIControl;
		private void InitSpa()
		{
			if (!control)
			{
				control = GetComponent<SpaCategoryControl>();
			}
			if (control)
			{
				control.m_dragAction = OnDragStartAction;
				SpaCleanserButton.m_callBack = OnDragStartAction;
			}
			SpaData.Instance.canDrag = true;
            if (m_UIControl == null)
            {
                m_UIControl = GetComponentInChildren<SpaCategoryControl>();
            }
			m_UIControl.InitCategory();
		}




		#endregion

		protected override void SceneComplete()
		{
			base.SceneComplete ();
			int eNum = recordStateModel.GetInt (TallenorSceneID.Spa.ToString());
			recordStateModel.SetData (TallenorSceneID.Spa.ToString(), ++eNum);

		}
		SpaCategoryControl control;
		#region UIFunc
		private void OnDragStartAction()
		{

		}


		#endregion

		protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
		{
			if (pButtonName.Equals ("leftside")) {
				SelectRoleSignal.Dispatch (true);
			} else if (pButtonName.Equals ("rightside")) {
				SelectRoleSignal.Dispatch (false);
			} else {
				base.OnButtonClickWithButtonName (button, pButtonName);
			}
		}

		protected override void OnButtonClickWithButtonId(TallenorUINormalButton button, TallenorUIButtonID buttonID)
		{
			if (button.ButtonID == TallenorUIButtonID.Common_Complete) {
				GameTaskManager.CompleteTask (true); 
				GameTaskManager.CompleteTask (false);
				GameTaskManager.DoNextTaskLogic ();
			} else {
				base.OnButtonClickWithButtonId (button, buttonID);
			}
		}

		protected override void OnBackButtonClick ()
		{
			if (!SpaData.Instance.HaveSelectRole) {
				base.OnBackButtonClick ();
			} else {
				NormalStateSignal.Dispatch ();
			}
		}
	}
}
