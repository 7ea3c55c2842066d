/*
 * Runs the makeup scene: it picks the active gender from the started task, moves the camera to
 * that role, sits the couple up and opens the makeup popup, and lets the player switch roles or go
 * back to the middle view. Switches come from the girl and boy buttons, from tapping a role's
 * collider or from the back button, and all go through OnRoleClick into the SelectRole coroutine,
 * which hides any open popup, turns both roles to the camera, sets the current role and starts
 * MoveCamera. _isAutoWorking is set at the start of SelectRole and cleared at the end of
 * MoveCamera, and while it is set, role switches and drag rotation are refused.
 */
using ZenmeNia;
using Game.Common;
using Game.Dressup;
using Game.Task;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using Game.FTUE;

namespace Game.Makeup
{
    public class GameMakeupSceneManager : GameGenericSceneBase
    {
        [SerializeField]
        private MakeupRoleControl _makeupRoleControl;
        [SerializeField]
        private MakeupCameraControl _makeupCameraControl;
        [SerializeField]
        private Camera _mainCamera;

        [SerializeField]
        private Transform _uiRoot;

        private RoleGender _curRoleGender;
        private bool _isAutoWorking = false;   //正在作业
        private bool _isCoupleSitUp = false;   // 找新娘还新郎时情侣是站起来状态
        /// <summary>
        /// Becomes Middle after the couple has returned in the None view; a role selection sets
        /// NotMiddle, and SelectRole turns the roles to the camera only when not Middle.
        /// </summary>
        private PpState _curPpState = PpState.NotMiddle;
        /// <summary>
        /// Set once loading has finished; Update ignores all input until then.
        /// </summary>
        private bool _havenInit = false;

        /// <summary>
        /// Popup currently open, if any; SelectRole hides it before a new one is created by
        /// ShowPop.
        /// </summary>
        private GameMakeupPopupView _makeupPopupObj;
        /// <summary>
        /// Pointer position at button down, compared at button up so that drags are not taken as
        /// taps.
        /// </summary>
        private Vector3 _pressPosition;

        [Inject]
        public TallenorRoleControl RoleControl { get; set; }
        [Inject]
        public DragGestureSignal DragGestureSignal { get; set; }
        [Inject]
        public GameMakeupItemClickSignal MakeupItemClickSignal { get; set; }
        [Inject]
        public GroupItemStateModel GroupItemStateModel { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            DragGestureSignal.AddListener(OnSceneDrag);
            MakeupItemClickSignal.AddListener(OnItemButtonClick);
        }

        protected override void RemoveListeners()
        {
            DragGestureSignal.RemoveListener(OnSceneDrag);
            MakeupItemClickSignal.RemoveListener(OnItemButtonClick);
            base.RemoveListeners();
        }

        /// <summary>
        /// Maps the started task's type to a gender: three female types, three male types, and any
        /// other type falls back to Female, as does having no started task.
        /// </summary>
        private void Init()
        {
            if (TaskRecordModel.CurStartTaskItem != null)
            {
                TaskType type = TaskRecordModel.CurStartTaskItem.TaskType;
                Debug.LogError("--------init ----------" + type);
                switch (type)
                {
                    case TaskType.BeautyArtist:
                    case TaskType.Bridesmaids:
                    case TaskType.BridalSaloon:
                        _curRoleGender = RoleGender.Female;
                        break;
                    case TaskType.BeautyArtist_boy:
                    case TaskType.BestMan:
                    case TaskType.GroomSaloon:
                        _curRoleGender = RoleGender.Male;
                        break;
                    default:
                        _curRoleGender = RoleGender.Female;
                        Debug.LogError("current task is wrong!!!");
                        break;
                }
            }
            else
            {
                _curRoleGender = RoleGender.Female;
            }
        }

        /// <summary>
        /// The gender is resolved here, before the role control builds characters for it.
        /// </summary>
        protected override void initCharacter()
        {
            base.initCharacter();
            Init();
            _makeupRoleControl.InitCharacter(_curRoleGender);
        }

        /// <summary>
        /// The camera starts on the None setting, then the selection for the gender from Init moves
        /// it to that role and opens the popup.
        /// </summary>
        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();
            _makeupCameraControl.SetCamera(RoleGender.None);
            StartCoroutine(SelectRole(_curRoleGender));
            _havenInit = true;
        }

        /// <summary>
        /// Two frame ends pass before ShowPanel, giving the new view a frame to run its Start,
        /// which builds the categories and parks the panel at the hide position; touch stays off
        /// until the slide and the tip at x 80 are done.
        /// </summary>
        private IEnumerator ShowPop()
        {
            TallenorMainController.Instance.TouchEnable = false;
            CreatePopupView(_curRoleGender);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return _makeupPopupObj.ShowPanel();
            SetTipPosX(80);
            ShowTip(_curRoleGender == RoleGender.Female);
            TallenorMainController.Instance.TouchEnable = true;
        }

        /// <summary>
        /// middle and dressupClose get only the base handling; girl and boy switch roles.
        /// </summary>
        protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
        {
            base.OnButtonClickWithButtonName(button, pButtonName);
            switch (pButtonName)
            {
                case "middle":
                case "dressupClose":
                    break;
                case "girl":
					OnRoleClick (RoleGender.Female);
                    break;
                case "boy":
                    OnRoleClick(RoleGender.Male);
                    break;
            }
        }

        /// <summary>
        /// The gender is stored before SelectRole starts, so MoveCamera and the drag check already
        /// see the new value; the FTUE guide is reset to no step and
        /// roleStateModel.IsMuGenderTracked is set and saved.
        /// </summary>
        private void OnRoleClick(RoleGender gender)
        {
            Debug.LogError("--------------------");
            if (gender == _curRoleGender)
            {
                return;
            }

            if (_isAutoWorking)
            {
                Debug.LogError("正在作业，请稍后点击！");
                return;
            }

            _curRoleGender = gender;
            FtueGuideSignal.Dispatch(Game.FTUE.FtueSubStep.Non);
            StartCoroutine(SelectRole(gender));

            roleStateModel.IsMuGenderTracked = true;
            roleStateModel.PublicSave();
        }

        /// <summary>
        /// In the None case nothing more happens unless the couple is sitting up; then both couple
        /// roles play SPA_UP_LIE_PLAYER01 with auto switching off, the state becomes Middle and the
        /// current gender None.
        /// </summary>
        private IEnumerator SelectRole(RoleGender gender)
        {
            _isAutoWorking = true;
            HideTip();
            if (_makeupPopupObj != null)
            {
                TallenorAudio.PlaySound("Sfx/Video 1/Common/Pop ups/dressup_pop_up2-0.44+0.48", false);
                _makeupPopupObj.Hide();
            }

            if (_curPpState != PpState.Middle)
            {
                RoleFaceToCamera();

                yield return new WaitForSeconds(0.3f);
            }

            if (gender == RoleGender.None)
            {
                if (!_isCoupleSitUp)
                    yield break;

                _isCoupleSitUp = false;
                CoupleControl.CurCouple.ForEach(role =>
                {
                    role.Animation.Play(AnimationConfig.SPA_UP_LIE_PLAYER01);
                    role.Animation.SetAutoSwithEnable(false);
                });

                // The current role's clip length serves as the wait for both couple roles.
                float length = RoleControl.CurRole.Animation._CurPlayingClip.length;
                yield return new WaitForSeconds(length);

                _curPpState = PpState.Middle;
                _curRoleGender = RoleGender.None;
            }
            else
            {
                _curPpState = PpState.NotMiddle;
            }
            _makeupRoleControl.SetCurRole(gender);

            StartCoroutine(MoveCamera());
            yield return new WaitForEndOfFrame();
        }

        private void CreatePopupView(RoleGender gender)
        {
            _makeupPopupObj = GameMakeupPopupView.Create(gender, _uiRoot);
        }

        private void OnItemButtonClick(MakeupRoleItemData button)
        {
            RoleFaceToCamera();
        }

        /// <summary>
        /// Returns at once while the camera is already moving. After the move, a role view sits the
        /// couple up once, playing SPA_LIE_UP_PLAYER01 with auto switching on and waiting the clip
        /// length of the last role in the list, then starts ShowPop and clears _isAutoWorking; the
        /// None view only clears the flag.
        /// </summary>
        private IEnumerator MoveCamera()
        {
            if (_makeupCameraControl.InMove)
                yield break;

            yield return _makeupCameraControl.MoveCameraByRole(_curRoleGender);
            if (_curRoleGender != RoleGender.None)
            {
                if (!_isCoupleSitUp)
                {
                    _isCoupleSitUp = true;

                    float lieToUpTime = 0;
                    CoupleControl.CurCouple.ForEach(role =>
                    {
                        role.Animation.Play(AnimationConfig.SPA_LIE_UP_PLAYER01);
                        role.Animation.SetAutoSwithEnable(true);

                        lieToUpTime = role.Animation._CurPlayingClip.length;
                    });


                    yield return new WaitForSeconds(lieToUpTime);
                }

                // 弹出框
               StartCoroutine( ShowPop());
                _isAutoWorking = false;
                Debug.LogError("自动作业完毕!");
            }
            else
            {
                _isAutoWorking = false;
            }
        }

        /// <summary>
        /// After the base end handling, the temporary unlock flags in the group item model are
        /// cleared and the role control finishes.
        /// </summary>
        protected override void PlayEnd()
        {
            base.PlayEnd();
            GroupItemStateModel.ClearTempUnlockFlags();
            _makeupRoleControl.PlayEnd();
        }


        /// <summary>
        /// A tap is a press and release of either mouse button that moves no more than the event
        /// system's drag threshold and is not over UI at release. It raycasts from the main camera
        /// and switches to the role whose collider name contains girl/Girl or boy/Boy, girl checked
        /// first.
        /// </summary>
        private void Update()
        {
            if (!_havenInit)
                return;

            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                _pressPosition = Input.mousePosition;

            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                if (IsUiTouched || (Input.mousePosition - _pressPosition).magnitude > EventSystem.current.pixelDragThreshold)
                    return;

                Ray ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hitInfo;

                if (Physics.Raycast(ray, out hitInfo))
                {
					if (hitInfo.collider.name.Contains("girl") || hitInfo.collider.name.Contains("Girl")) {
						OnRoleClick (RoleGender.Female);
					} else if (hitInfo.collider.name.Contains("boy") || hitInfo.collider.name.Contains("Boy")) {
						OnRoleClick (RoleGender.Male);
					}
                }
            }
        }

        bool _isUguiTouched;
        bool _canRotateRole = true;
        /// <summary>
        /// Whether the drag began over UI is latched at Started, so that whole drag is ignored.
        /// Updates rotate the current role about Y by minus half the horizontal delta, e.g. a
        /// DeltaMove.x of 40 turns it by -20 degrees.
        /// </summary>
        private void OnSceneDrag(DragGesture pDragGesture)
        {
            switch (pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    _isUguiTouched = IsUiTouched;
                    break;

                case ContinuousGesturePhase.Updated:
                    if (!_isUguiTouched && _canRotateRole)
                    {
                        Debug.LogError("--------" + _isAutoWorking + "---------" + _curRoleGender);
                        if (_isAutoWorking || _curRoleGender == RoleGender.None)
                            return;

                        if (RoleControl.CurRole == null)
                            return;

                        RoleControl.CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * .5f, 0);
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    _isUguiTouched = false;
                    break;
            }
        }

        /// <summary>
        /// Tweens both players' local rotation back to zero over 0.5 s, whichever role is current.
        /// </summary>
        private void RoleFaceToCamera()
        {
			var girlPlayer = _makeupRoleControl.GirlPlayer;
            LeanTween.rotateLocal(girlPlayer.gameObject, Vector3.zero, 0.5f);

			var boyPlayer = _makeupRoleControl.BoyPlayer;
			LeanTween.rotateLocal(boyPlayer.gameObject, Vector3.zero, 0.5f);
        }

        /// <summary>
        /// On iOS and Android the check uses the first touch's finger id, because the check without
        /// an id refers to the mouse pointer; this needs at least one touch present, since
        /// Input.GetTouch(0) throws with none.
        /// </summary>
        public bool IsUiTouched
        {
            get
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer
                    || Application.platform == RuntimePlatform.Android)
                {
                    return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
                }
                else
                {
                    return EventSystem.current.IsPointerOverGameObject();
                }
            }
        }

        /// <summary>
        /// While the couple is sitting up, back returns to the middle view through
        /// OnRoleClick(None) instead of leaving the scene.
        /// </summary>
        protected override void OnBackButtonClick()
        {
			if (_isCoupleSitUp) {
				OnRoleClick (RoleGender.None);
			} else {
				base.OnBackButtonClick ();
			}
        }
    }
}
