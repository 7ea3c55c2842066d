/*
 * Moves the dressup camera between a resting pose and close-up poses for single clothing
 * categories. When GameDressupZoomCameraSignal arrives with a category, SetCameraPosByCategory
 * tweens the camera to that category's anchor, or back to the saved origin for any other category.
 * InitCameraZoomData captures the origin at Start and again after each horizontal CameraMove
 * finishes. _curRoleGender, set by InitRoleGender or MoveCameraByRole, picks the shoe anchor, and
 * _isCameraMoving stops a second horizontal move from starting while one runs.
 */
using ZenmeNia;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Dressup
{
    public class DressupCameraControl : TabTale.GameView
    {
        [Inject]
        public GameDressupZoomCameraSignal ZoomCameraSignal { get; set; }

        [Inject]
        public ZenmeNia.CocoUIButtonClickSignal ButtonClickSignal { get; set; }

        [Inject]
        public PinchGestureSignal pinchGestureSignal {get; set;}

        [SerializeField]
        private Canvas _bgCanvas;

        bool _isCameraMoving;
        /// <summary>
        /// Base duration in seconds of a horizontal CameraMove; a long walk doubles it from 2 to 4
        /// seconds.
        /// </summary>
        private float _time = 2f;

        private RoleGender _curRoleGender = RoleGender.Female;

        /// <summary>
        /// Absolute local x target used by MoveLeft and negated by MoveRight; MoveMiddle uses 0.
        /// </summary>
        [SerializeField] private float _offsetPosX = 1.7f;

        /// <summary>
        /// Set once an origin has been captured; CameraMove resets a zoom only while this is true,
        /// and MoveMiddle clears it.
        /// </summary>
        private bool _isCanCameraZooming;
        /// <summary>
        /// World position and Euler angles that ResetCameraZoomPos returns the camera to.
        /// </summary>
        private Vector3 _cameraOriginPos;
        private Vector3 _cameraOriginPosEuler;

        [SerializeField] private Transform _cameraPosShoesGirl;
        [SerializeField] private Transform _cameraPosShoesBoy;
        [SerializeField] private Transform _cameraPosEarrings;
        [SerializeField] private Transform _cameraPosTie;

        protected override void AddListeners()
        {
            base.AddListeners();
            ButtonClickSignal.AddListener(OnButtonClick);
            ZoomCameraSignal.AddListener(SetCameraPosByCategory);
            pinchGestureSignal.AddListener(OnScenePinch);
        }

        protected override void RemoveListeners()
        {
            ButtonClickSignal.RemoveListener(OnButtonClick);
            ZoomCameraSignal.RemoveListener(SetCameraPosByCategory);
            pinchGestureSignal.RemoveListener(OnScenePinch);
            base.RemoveListeners();
        }


        protected override void Start()
        {
            base.Start();
            InitCameraZoomData();
        }

        private void OnButtonClick(CocoUINormalButton button)
        {
            switch (button.ButtonKey)
            {
                case "middle":
                    break;
                case "dressupClose":
                    break;
                default:
                    break;
            }
        }

        public void InitRoleGender(RoleGender gender)
        { 
            _curRoleGender = gender;
        }

        public void MoveCameraByRole(RoleGender gender, bool isLongWalk = false)
        {
            // Stores the gender that the shoes close-up reads when choosing between the girl and
            // boy anchors.
            _curRoleGender = gender;

            switch (gender)
            {
                case RoleGender.None:                    
                    break;
                case RoleGender.Female:
                    break;
                case RoleGender.Male:
                    break;
                default:
                    break;
            }
        }



        void MoveRight(bool isLongWalk)
        {
            StartCoroutine(CameraMove(-_offsetPosX, isLongWalk));
        }

        void MoveLeft(bool isLongWalk)
        {
            StartCoroutine(CameraMove(_offsetPosX, isLongWalk));
        }

        void MoveMiddle()
        {
            StartCoroutine(CameraMove(0f));
            // StartCoroutine runs CameraMove up to its tween before returning, so the zoom reset
            // check still sees the flag as true; the flag is cleared here and set again when the
            // tween completes.
            ClearCameraZoomData();
        }



        IEnumerator CameraMove(float offsetX, bool isLongWalk = false)
        {
            // A request made while a move is running is dropped, not queued.
            if (_isCameraMoving)
                yield break;

            _isCameraMoving = true;

            if (_isCanCameraZooming)
            {
                ResetCameraZoomPos();
            }

            float t = isLongWalk ? _time * 2f : _time;
            // moveLocalX tweens to offsetX as an absolute local x, not by an offset. The
            // completion callback releases the lock and captures the origin again at the new spot,
            // so later resets return there.
            LeanTween.moveLocalX(gameObject, offsetX, t).setEaseInOutSine().setOnComplete(() =>
            {
                _isCameraMoving = false;
                InitCameraZoomData();
            });

        }

        private void InitCameraZoomData()
        {
            // Captures world space values, matching the world space Move and RotateTo calls in
            // ResetCameraZoomPos.
            _cameraOriginPos = this.transform.position;
            _cameraOriginPosEuler = this.transform.eulerAngles;
            _isCanCameraZooming = true;
        }

        private void ClearCameraZoomData()
        {
            _isCanCameraZooming = false;
        }

        private void SetCameraPosByCategory(string button, Action endAction = null)
        {
            // The background canvas is switched to world space before any zoom and is not switched
            // back here.
            if (_bgCanvas.renderMode != RenderMode.WorldSpace)
            {
                _bgCanvas.renderMode = RenderMode.WorldSpace;
            }

            switch (button)
            {
                case "earrings":
                // Earrings and necklaces share one close-up anchor.
                case "necklaces":                    
                    CCAction.Move(gameObject, _cameraPosEarrings.position, 0.8f, LeanTweenType.easeInOutQuad);
                    CCAction.RotateTo(gameObject, _cameraPosEarrings.eulerAngles, 0.8f, LeanTweenType.easeInOutQuad);
                    break;
                case "shoes":
                    var targetTransform = (_curRoleGender == RoleGender.Female) ? _cameraPosShoesGirl : _cameraPosShoesBoy;
                    // endAction runs only in the shoes case, when the position tween finishes;
                    // every other category ignores it.
                    LeanTween.move(gameObject, targetTransform.position, 0.8f).setOnComplete(() =>
                     {
                         if (endAction != null)
                         {
                             endAction();
                         }
                     });

                    CCAction.RotateTo(gameObject, targetTransform.eulerAngles, 0.8f, LeanTweenType.easeInOutQuad);
                    break;
                case "tie":
                    // The tie close-up changes position only and keeps the current rotation.
                    CCAction.Move(gameObject, _cameraPosTie.position, 0.8f, LeanTweenType.easeInOutQuad);
                    break;

                // Any other category, including an empty string, returns the camera to the saved
                // origin.
                default:
                    ResetCameraZoomPos();
                    break;
            }           
        }


        private void Update()
        {
            // Pressing Space returns the camera to the saved origin at any time.
            if (Input.GetKeyDown(KeyCode.Space))
            {
                ResetCameraZoomPos();
            }
        }

        private void ResetCameraZoomPos()
        {
            CCAction.Move(gameObject, _cameraOriginPos, 0.8f, LeanTweenType.easeInOutQuad);
            CCAction.RotateTo(gameObject, _cameraOriginPosEuler, 0.8f, LeanTweenType.easeInOutQuad);
        }

        private void OnScenePinch(PinchGesture pPinchGesture)
        {
                
        }

        public bool IsUiTouched
        {
            get
            {
                // On Android and iOS the check uses the first touch's fingerId, so it needs at
                // least one active touch; on other platforms it checks the mouse pointer.
                if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
                }
                else
                {
                    
                    return EventSystem.current.IsPointerOverGameObject();
                }
            }

        }
    }
}
