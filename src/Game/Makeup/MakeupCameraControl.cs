/*
 * Moves the makeup camera between three marker transforms chosen by RoleGender: Female uses the
 * girl marker, Male the boy marker and None the origin. SetCamera jumps there at once.
 * MoveCameraByRole instead tweens rotation and position over _time seconds and finishes when the
 * wait ends, exposing _isCameraMoving as InMove while a move runs.
 */
using ZenmeNia;
using Game.Dressup;
using TabTale;
using UnityEngine;
using System.Collections;

namespace Game.Makeup
{
    public class MakeupCameraControl : GameView
    {
        [SerializeField] private Transform _girlCameraPos;
        [SerializeField] private Transform _boyCameraPos;
        [SerializeField] private Transform _cameraOriginPos;

        [Inject]
        public TallenorUIButtonClickSignal ButtonClickSignal {get ; set;}

        protected override void AddListeners()
        {
            base.AddListeners();
            // Paired with RemoveListeners, which unsubscribes before the base teardown.
            ButtonClickSignal.AddListener(OnButtonClick);
        }

        protected override void RemoveListeners()
        {
            ButtonClickSignal.RemoveListener(OnButtonClick);
            base.RemoveListeners();
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Tween and wait length in seconds. Both tweens and the WaitForSeconds use it, so the flag
        /// clears as the motion ends.
        /// </summary>
        private float _time = 1f;
        private bool _isCameraMoving = false;

        private void OnButtonClick(TallenorUINormalButton button)
        {
            switch (button.ButtonKey)
            {
                case "middle":
                case "dressupClose":
                    break;
            }
        }

        public bool InMove
        {
            get { return _isCameraMoving; }
        }

        private RoleGender _curRoleGender;

        public void SetCamera(RoleGender gender)
        {
            _curRoleGender = gender;
            switch (gender)
            {
                case RoleGender.None:
                    SetCameraPos(_cameraOriginPos);
                    break;
                case RoleGender.Female:
                    SetCameraPos(_girlCameraPos);
                    break;
                case RoleGender.Male:
                    SetCameraPos(_boyCameraPos);
                    break;
            }
        }

        /// <summary>
        /// Returns an enumerator for StartCoroutine or for nesting. Any other RoleGender value
        /// records the gender but does not move the camera.
        /// </summary>
        public IEnumerator MoveCameraByRole(RoleGender gender)
        {
            _curRoleGender = gender;
            switch (gender)
            {
                case RoleGender.None:
                    yield return CameraMove(_cameraOriginPos);
                    break;
                case RoleGender.Female:
                    yield return CameraMove(_girlCameraPos);
                    break;
                case RoleGender.Male:
                    yield return CameraMove(_boyCameraPos);
                    break;
            }
        }

        private IEnumerator CameraMove(Transform target)
        {
            // A request made while a move is running ends at once without moving. The second
            // target is dropped even though MoveCameraByRole has already stored its gender.
            if (_isCameraMoving)
            {
                yield break;
            }
            _isCameraMoving = true;
            // Rotation runs linearly while the move eases in and out on a sine curve. Both take
            // the marker's world-space angles and position as their targets.
            LeanTween.rotateLocal(gameObject, target.eulerAngles, _time);
            LeanTween.moveLocal(gameObject, target.position, _time).setEaseInOutSine();
            yield return new WaitForSeconds(_time);
            _isCameraMoving = false;
        }

        private void SetCameraPos(Transform target)
        {
            // Instant version: sets the local angles from the marker's world angles and sets the
            // world position, with no tween and no change to InMove.
            gameObject.transform.localEulerAngles = target.eulerAngles;
            gameObject.transform.position = target.position;
        }
    }
}
