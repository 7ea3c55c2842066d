/*
 * Runs the dress-up scene. At start it picks the role gender from the current task and builds the
 * dress-up popup. A tap on a role collider, or the girl or boy button, switches between the female
 * and male role: it dispatches the role-click signal, hides the popup, and moves role and camera.
 * It also sets _isAutoWorking until the walk-end signal rebuilds and shows a fresh popup. Drags
 * rotate the current role, and item clicks turn the role toward the camera and play a mesh effect
 * on the newly worn item.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.context.api;
using UnityEngine;
using UnityEngine.Rendering;
using ZenmeNia;
using Game.Common;
using Game.FTUE;
using Game.Task;
using TabTale;

namespace Game.Dressup
{
    public class GameDressupSceneManager : GameGenericSceneBase
    {

        [Inject]
        public GameDressupCategoryBtnClickSignal DressupCategoryBtnClickSignal { get; set; }

        [Inject]
        public GameDressupWalkEndSignal WalkEndSignal { get; set; }

        [Inject]
        public TallenorRoleControl RoleControl { get; set; }

        [Inject]
        public DragGestureSignal DragGestureSignal { get; set; }

        [Inject]
        public GameDressupItemBtnClickSignal DressupItemBtnClick { get; set; }

        [Inject]
        public GameDressupOnRoleClickSignal OnRoleClickSignal { get; set; }

        [Inject]
        public GroupItemStateModel GroupItemStateModel { get; set; }

        [SerializeField]
        private DressupRoleControl _dressupRoleControl;

        [SerializeField]
        private DressupCameraControl _dressupCameraControl;

        [SerializeField]
        private DressupBgControl _dressupBgControl;

        [SerializeField]
        private Camera _mainCamera;

        [SerializeField]
        private Camera _uiCamera;

        [SerializeField]
        private Transform _bg;

        [SerializeField]
        private Transform _uiRoot;

        [SerializeField]
        private float _bgMoveFactor = 100f;

        /// <summary>
        /// Passed to every popup that ShowPopupView creates.
        /// </summary>
        [SerializeField]
        private bool _isSecondaryRole = false;

        /// <summary>
        /// Gender of the role being dressed. Init sets it from the task, later only OnRoleClick
        /// changes it, and it drives tip position and popup creation.
        /// </summary>
        private RoleGender _curRoleGender;

        private bool _isLongWalk;

        private bool _isNeedCameraDelay;

        /// <summary>
        /// True from the start of a role switch until OnWalkEnd; while set, further switches and
        /// drag rotation are refused.
        /// </summary>
        private bool _isAutoWorking;

        private bool _canRotateRole = true;

        /// <summary>
        /// Replaced by a new popup on each walk end; the previous one was hidden in
        /// OnSelectUiAction.
        /// </summary>
        private GameDressupPopupView _dressupPopupObj;

        /// <summary>
        /// Collider of the current popup; releases that hit it, through either camera, are not
        /// treated as role taps.
        /// </summary>
        private Collider _popupCollier;

        /// <summary>
        /// Captured when a drag starts, so a drag that began on UGUI never rotates the role even
        /// after it leaves the UI.
        /// </summary>
        private bool _isUguiTouched;
        /// <summary>
        /// Screen position at the last mouse down, compared on release to tell a tap from a drag.
        /// </summary>
        private Vector3 _pressPosition;

        #region UnityCallback

        /// <summary>
        /// Every listener added here is removed in RemoveListeners, which calls the base last,
        /// mirroring the base-first order here.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            WalkEndSignal.AddListener(OnWalkEnd);
            DragGestureSignal.AddListener(OnSceneDrag);
            DressupItemBtnClick.AddListener(OnItemButtonClick);
            DressupCategoryBtnClickSignal.AddListener(OnCategoryClick);
        }

        protected override void RemoveListeners()
        {
            WalkEndSignal.RemoveListener(OnWalkEnd);
            DragGestureSignal.RemoveListener(OnSceneDrag);
            DressupItemBtnClick.RemoveListener(OnItemButtonClick);
            DressupCategoryBtnClickSignal.RemoveListener(OnCategoryClick);
            base.RemoveListeners();
        }

        protected override void Start()
        {
            base.Start();
            Init();
        }

        /// <summary>
        /// With FTUE finished the normal popup is shown; otherwise the guided popup runs its guide.
        /// </summary>
        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();

            if (roleStateModel.IsFtueFinished)
            {
                StartCoroutine(ShowPop());
            }
            else
            {
                StartCoroutine(ShowGuidePop());
            }
        }

        /// <summary>
        /// Touch stays disabled until the panel has shown. Tip X is 0 for female and -68 for male,
        /// the same values Init and OnWalkEnd use, and the tip is shown only for female.
        /// </summary>
        private IEnumerator ShowPop()
        {
            TallenorMainController.Instance.TouchEnable = false;

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            yield return _dressupPopupObj.ShowPanel();

            SetTipPosX(_curRoleGender == RoleGender.Female ? 0 : -68);
            ShowTip(_curRoleGender == RoleGender.Female);
            TallenorMainController.Instance.TouchEnable = true;
        }

        /// <summary>
        /// Same touch lock; the guide starts one second after the panel finishes showing.
        /// </summary>
        private IEnumerator ShowGuidePop()
        {
            TallenorMainController.Instance.TouchEnable = false;
            yield return _dressupPopupObj.ShowPanel();
            yield return new WaitForSeconds(1f);
            _dressupPopupObj.PlayGuide();
            TallenorMainController.Instance.TouchEnable = true;
        }

        #endregion

        #region PublicFuncs

        /// <summary>
        /// Bridesmaids and bridal salon tasks give female; best man and groom salon give male. Any
        /// other task logs an error and falls back to female, as does having no started task. The
        /// gender then goes to background, role and camera controls before the popup is built,
        /// which gives _popupCollier its first value.
        /// </summary>
        private void Init()
        {
            if (TaskRecordModel.CurStartTaskItem != null)
            {
                switch (TaskRecordModel.CurStartTaskItem.TaskType)
                {
                    case TaskType.Bridesmaids:
                    case TaskType.BridalSaloon:
                        _curRoleGender = RoleGender.Female;
                        break;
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

            _dressupBgControl.OnRoleClick(_curRoleGender);
            _dressupRoleControl.Init(_curRoleGender);
            _dressupCameraControl.InitRoleGender(_curRoleGender);
            ShowPopupView(_curRoleGender);
            SetTipPosX(_curRoleGender == RoleGender.Female ? 0 : -68);
            SetTipPosY(0f);

            FtueDDNAExtensions.TutorialStepStart("Mission1_dressup");
        }

        /// <summary>
        /// girl and boy route to OnRoleClick; dressupClose and middle do nothing beyond the base
        /// handling.
        /// </summary>
        protected override void OnButtonClickWithButtonName(TallenorUINormalButton button, string pButtonName)
        {
            base.OnButtonClickWithButtonName(button, pButtonName);
            switch (pButtonName)
            {
                case "girl":
                    OnRoleClick(RoleGender.Female);
                    break;
                case "boy":
                    OnRoleClick(RoleGender.Male);
                    break;
                case "dressupClose":
                case "middle":
                    break;
            }
        }

        /// <summary>
        /// A tap on the current gender, or any tap during a switch, is ignored. Example, female to
        /// male: _isAutoWorking becomes true and _curRoleGender becomes Male before SelectRole
        /// starts. When the walk ends, ShowPop places the tip at X -68.
        /// </summary>
        private void OnRoleClick(RoleGender gender)
        {
            if (gender == _curRoleGender)
            {
                return;
            }

            if (_isAutoWorking)
            {
                Debug.LogError("正在作业，请稍后点击！");
                return;
            }

            _isAutoWorking = true;
            Debug.LogError("自动作业--->开始");

            if (gender == RoleGender.Male || gender == RoleGender.Female)
	        {
                if (_dressupPopupObj != null)
                {
                    _dressupPopupObj.SwitchGenderHandle();
                }

                // Set and saved only on the first switch; later switches skip the save.
                if (!roleStateModel.IsDuGenderTracked)
                {
                    roleStateModel.IsDuGenderTracked = true;
                    roleStateModel.PublicSave();
                }
	        }
           
            _curRoleGender = gender;

            StartCoroutine(SelectRole(gender));
            HideTip();
            
            // Only a switch to the boy completes this tutorial step.
            if(gender == RoleGender.Male)         
                FtueDDNAExtensions.TutorialStepComplete("Mission1_dressup_boy");
        }

        /// <summary>
        /// The signal and popup hide happen at once; role and camera move only after the frame
        /// ends.
        /// </summary>
        private IEnumerator SelectRole(RoleGender gender)
        {
            OnRoleClickSignal.Dispatch(gender);
            OnSelectUiAction(gender);

            yield return new WaitForEndOfFrame();
            _dressupRoleControl.SetCurRole(gender);
            _dressupCameraControl.MoveCameraByRole(gender, _isLongWalk);
            FtueGuideSignal.Dispatch(FtueSubStep.Non);
        }

        /// <summary>
        /// Each call creates a new popup under _uiRoot and refreshes _popupCollier, so the hit
        /// tests in Update and IsUiTouched2 follow the latest popup.
        /// </summary>
        private void ShowPopupView(RoleGender gender)
        {
            _dressupPopupObj = GameDressupPopupView.Create(gender, _uiRoot, _isSecondaryRole);
            _popupCollier = _dressupPopupObj.GetPopupCollider;
        }

        private void OnSelectUiAction(RoleGender gender)
        {
            if (_dressupPopupObj != null)
            {
                _dressupPopupObj.Hide();
                TallenorAudio.PlaySound("Sfx/Video 1/Common/Pop ups/dressup_pop_up-0.23+0.27");
            }
        }

        /// <summary>
        /// The role always turns toward the camera; the effect plays only when the button was not
        /// already selected.
        /// </summary>
        private void OnItemButtonClick(GameDressupItemButton button)
        {
            RoleFaceToCamera();
            if (button.IsSelect)
            {
                return;
            }
            StartCoroutine(PlayEffect(button.DressupItemData.id));
        }

        /// <summary>
        /// Ends a role switch: a fresh popup for the new gender is built and shown, and clearing
        /// _isAutoWorking allows the next switch.
        /// </summary>
        private void OnWalkEnd(PpState state)
        {
            ShowPopupView(_curRoleGender);
            StartCoroutine(ShowPop());
            SetTipPosX(_curRoleGender == RoleGender.Female ? 0 : -68);
            _isAutoWorking = false;
            Debug.LogError("自动作业--->结束");
        }

        void Update()
        {
            // Acts on mouse release. A release over the popup collider (seen through the UI
            // camera) or over UGUI is ignored. A scene hit whose collider name contains girl or
            // boy switches role. A release that ends a drag (the role was turned) switches nothing.
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
                _pressPosition = Input.mousePosition;

            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
            {
                // A move longer than the EventSystem drag threshold counts as a drag; with a
                // threshold of 10, a 15-pixel move returns here.
                if ((Input.mousePosition - _pressPosition).magnitude > UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold)
                {
                    return;
                }
                if (IsUiTouched2())
                {
                    return;
                }
                if (IsUiTouched)
                {
                    return;
                }
                Ray ray = _mainCamera.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    var objName = hit.collider.name;
                    Debug.LogError("当前角色选择：" + hit.collider.name);
                    // The main camera ray can also hit the popup collider, so it is checked again
                    // here.
                    if (hit.collider == _popupCollier)
                    {
                        return;
                    }
                    // Only these two spellings match, so a name such as GIRL would not.
                    if (objName.Contains("girl") || objName.Contains("Girl"))
                    {
                        OnRoleClick(RoleGender.Female);
                    }
                    else if (objName.Contains("boy") || objName.Contains("Boy"))
                    {
                        OnRoleClick(RoleGender.Male);
                        // Runs even when OnRoleClick returned early because the gender was
                        // unchanged or a switch was in progress.
                        FtueGuideSignal.Dispatch(FtueSubStep.Non);
                    }
                }
            }
        }

        /// <summary>
        /// Rotation is around Y by minus half the horizontal delta: a delta of 40 turns the role by
        /// -20 degrees.
        /// </summary>
        void OnSceneDrag(DragGesture pDragGesture)
        {
            switch(pDragGesture.Phase)
            {
                case ContinuousGesturePhase.Started:
                    _isUguiTouched = IsUiTouched;
                    break;
                case ContinuousGesturePhase.Updated:
                    if (!_isUguiTouched)
                    {
                        if (_canRotateRole)
                        {
                            // No rotation during a switch or for the Other gender.
                            if (_isAutoWorking || _curRoleGender == RoleGender.Other)
                            {
                                return;
                            }
                            if (RoleControl.CurRole == null)
                            {
                                return;
                            }
                            RoleControl.CurRole.transform.Rotate(0, -pDragGesture.DeltaMove.x * 0.5f, 0);
                        }
                    }
                    break;
                case ContinuousGesturePhase.Ended:
                    _isUguiTouched = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Tweens the local rotation to Y of -8 over half a second, not to zero.
        /// </summary>
        private void RoleFaceToCamera()
        {
            if (RoleControl.CurRole == null)
            {
                return;
            }
            LeanTween.rotateLocal(RoleControl.CurRole.gameObject, new Vector3(0, -8, 0), 0.5f);
        }

        /// <summary>
        /// eulerAngles.y lies in 0 to 360, so a slight negative turn reads near 360 and still
        /// returns true; only angles within 1 degree of zero return false.
        /// </summary>
        private bool IsNeedFaceToCamera()
        {
            TallenorRoleEntity roleEntity = RoleControl.CurRole;
            if (roleEntity == null)
            {
                return false;
            }
            if (Mathf.Abs(roleEntity.transform.eulerAngles.y) > 1)
            {
                return true;
            }
            return false;
        }

        private void OnCategoryClick(GameDressupCategoryButton pBtn)
        {
            StartCoroutine(OnZoomEndSetTipsPos(pBtn.DressupCategoryData.CategoryID));
        }


        /// <summary>
        /// After one second, and for the male role only, tie and shoes move the tip to (70, -54)
        /// and any other category restores (-68, 0). The female tip is left as it is.
        /// </summary>
        private IEnumerator OnZoomEndSetTipsPos(string id)
        {
            yield return new WaitForSeconds(1f);
            if (_curRoleGender == RoleGender.Male)
            {
                if (id == "tie" || id == "shoes")
                {
                    SetTipPosX(70);
                    SetTipPosY(-54);
                }
                else
                {
                    SetTipPosX(-68);
                    SetTipPosY(0f);
                }
            }
        }

        /// <summary>
        /// 穿上服装后特效
        /// </summary>
        private IEnumerator PlayEffect(string id)
        {
            yield return new WaitForEndOfFrame();
            yield return 0;
            // A tapped item that is not found as worn ends the effect without playing anything.
            TallenorDressItemModelSet dressItemModel = roleControl.CurRole.Dress.GetDressItem(id);
            // A tie put on over a loose shirt is worn in its "_a" form, so the tapped id may not be worn.
            if (dressItemModel == null) yield break;
            // Each renderer of the worn item gets its own skinned-mesh effect.
            dressItemModel.ItemRenderers.ForEach(smr =>
            {
                TallenorSkinnedMeshEffect.Create(smr);
            });
        }

        /// <summary>
        /// On iOS and Android the first touch's finger id is tested; on other platforms the mouse
        /// pointer is tested.
        /// </summary>
        public bool IsUiTouched
        {
            get
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
                }
                return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject();
            }
        }

        /// <summary>
        /// Only a first hit on the current popup collider counts; any other hit, or none, returns
        /// false.
        /// </summary>
        public bool IsUiTouched2()
        {
            Ray ray = _uiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider == _popupCollier)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Once an item has been tracked, leaving sets the FTUE step to the dress-up step and
        /// saves.
        /// </summary>
        protected override void OnBackButtonClick()
        {
            base.OnBackButtonClick();

            if (roleStateModel.IsDuItemHaveTracked)
            {
                roleStateModel.FtueCurStep = FtueStep.Ftue_DU;
                roleStateModel.PublicSave();
            }
        }

        /// <summary>
        /// After the base end handling, the temporary unlock flags on the group item model are
        /// cleared.
        /// </summary>
        protected override void PlayEnd()
        {
            base.PlayEnd();
            GroupItemStateModel.ClearTempUnlockFlags();
        }

        #endregion
    }
}
