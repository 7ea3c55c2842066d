/*
 * Sets up a girl and a boy character for dress-up and plays their reactions when items are picked.
 * Init picks the pair: the couple itself, or a bridesmaid and groomsman when the view is marked
 * secondary. It puts the chosen gender at its origin and the other at its hide spot, and reads the
 * task's target part id; it must run before the later calls, which use those two characters. Item
 * clicks go to DressupTools.UseItem and then start a pose clip, and a cooldown flag blocks
 * reactions to non-target parts until the clip plus half a second has passed. Focus switches and
 * walks report the shared DressupStaticData.CurPpState through GameDressupWalkEndSignal, and on
 * destroy the characters are hidden, their shadows restored and the spawned objects destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenmeNia;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using TabTale;
using Game.Task;
using UnityEngine;

/// <summary>
/// Signal carrying the pair's PpState, sent when a focus switch or a walk has finished so listeners
/// can read where the characters now stand.
/// </summary>
public class GameDressupWalkEndSignal : Signal<Game.Dressup.PpState>
{
}

namespace Game.Dressup
{
    public class DressupRoleControl : GameView
    {
        /// <summary>
        /// Filled by injection. CoupleControl supplies or creates the two characters, and
        /// RoleControl.CurRole is the character whose clips PlayAnimation plays.
        /// </summary>
        [Inject] public GameCoupleControl CoupleControl { get; set; }
        [Inject] public TallenorRoleControl RoleControl { get; set; }
        [Inject] public TaskRecordModel TaskRecordModel { get; set; }
        [Inject] public GameDressupItemBtnClickSignal DressupItemBtnClick { get; set; }
        [Inject] public UseItemSignal UseItemSignal { get; set; }
        [Inject] public DressupTools DressupTools { get; set; }
        [Inject] public GameTaskManager TaskManager { get; set; }

        /// <summary>
        /// The two characters staged here, set by InitCharacter; every later method reads them
        /// without a null check, except PlayEnd.
        /// </summary>
        private TallenorRoleEntity _girlPlayer, _boyPlayer;
        /// <summary>
        /// Shadow freeze heights the characters had before this view changed them, kept so PlayEnd
        /// can restore them.
        /// </summary>
        private float _originGirlShadowPosY, _originBoyShadowPosY;

        /// <summary>
        /// Per-gender pose data handed to each character's animation; PlayAnimation marks the
        /// focused one as played after each reaction.
        /// </summary>
        private DressupAnimationData _dressupAnimData_girl, _dressupAnimData_boy;
        /// <summary>
        /// True while the girl is focused; it selects the clip set and the data passed to
        /// DressupTools.UseItem.
        /// </summary>
        private bool _isNowGirlPlayer;

        /// <summary>
        /// Set in the inspector; when true the bridesmaid and groomsman are created instead of
        /// using the couple.
        /// </summary>
        [SerializeField] private bool _isSecondaryRole;

        private GameObject _headBubbleGirl, _headBubbleBoy;
        private GameObject _girlLight, _boyLight;
        /// <summary>
        /// Pivot point that Update orbits both characters around while _canRotate is set.
        /// </summary>
        [SerializeField] private Transform _rotateCenter;
        private bool _canRotate;

        /// <summary>
        /// Character currently in focus, updated only after a focus tween finishes so checks see
        /// the settled character.
        /// </summary>
        private TallenorRoleEntity _focusRole;


        /// <summary>
        /// Serialized tween paths: lists 1 move the girl and lists 2 move the boy, with the Reverse
        /// pair used when focusing the boy.
        /// </summary>
        [SerializeField] private Vector3[] _pointList1, _pointList2, _pointList1Reverse, _pointList2Reverse;

        /// <summary>
        /// Part id from the first target item of the scene task; reactions to this part ignore the
        /// cooldown. It keeps its previous value when the task has no target.
        /// </summary>
        private string _targetDressId;

        protected override void AddListeners()
        {
            base.AddListeners();
            DressupItemBtnClick.AddListener(OnItemButtonClick);
        }

        protected override void RemoveListeners()
        {
            DressupItemBtnClick.RemoveListener(OnItemButtonClick);
            base.RemoveListeners();
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Must be called before any other use: sets up the characters, then the focus flags, then
        /// reads the target part from the task for this gender.
        /// </summary>
        public void Init(RoleGender gender)
        {
            InitCharacter(_isSecondaryRole, gender);
            _focusRole = gender == RoleGender.Female ? _girlPlayer : _boyPlayer;
            _isNowGirlPlayer = gender == RoleGender.Female;
            var taskItem = TaskManager.GetCurSceneTaskItem(_isNowGirlPlayer);
            if (taskItem != null)
            {
                if (taskItem.TaskTargetItems.Count > 0)
                {
                    var taskItemData = taskItem.TaskTargetItems[0];
                    _targetDressId = taskItemData.TargetItem;
                }
            }
        }


        /// <summary>
        /// Shared setup for both characters, in a fixed order: activate, place, pin the shadow,
        /// swap the animator and pose data, start standby, then add the head bubble and collider.
        /// </summary>
        private void InitCharacter(bool isSecondaryRole, RoleGender gender)
        {
            if (isSecondaryRole == false)
            {
                _girlPlayer = CoupleControl.Girl;
                _boyPlayer = CoupleControl.Boy;
            }
            else
            {
                _girlPlayer = CoupleControl.CreateOtherRole(GameRoleID.Bridesmaid, transform);
                _boyPlayer = CoupleControl.CreateOtherRole(GameRoleID.Groomsman, transform);

                // Only the secondary girl gets a bouquet, using the index stored on the selected
                // task.
                var bouquetIndex = TaskRecordModel.CurSelectTask.BouquetIndex;
                DressupTools.AddBouquets(_girlPlayer, bouquetIndex);
            }

            _girlPlayer.gameObject.SetActive(true);
            // Female puts the girl at her origin and hides the boy; Male does the reverse for both
            // characters.
            var tfOriginPos = gender == RoleGender.Female ? _girlOriginPos : _girlHidePos;
            _girlPlayer.transform.localPosition = tfOriginPos.position;
            _originGirlShadowPosY = _girlPlayer.Shadow.FollowFreezeY;
            // Pins the shadow height for this scene (girl -0.02, boy -0.05); the value read just
            // before is restored in PlayEnd.
            _girlPlayer.Shadow.EnableFollowFreezeY(-0.02f);
            _girlPlayer.Animation.SetAnimatorController("dressup_animator_girl");
            _dressupAnimData_girl = new DressupAnimationData(RoleGender.Female);
            _girlPlayer.Animation.SetAnimationData(_dressupAnimData_girl);
            _girlPlayer.Animation.SetAutoSwithEnable(true);
            _girlPlayer.Animation.Play(AnimationConfig.COMMON_STANDBY_PLAYER01);

            _headBubbleGirl = TallenorLoad.Instantiate("headBubble_girl", _girlPlayer.transform);
            InitPlayerCollider(_girlPlayer);

            _boyPlayer.gameObject.SetActive(true);
            tfOriginPos = gender == RoleGender.Female ? _boyHidePos : _boyOriginPos;
            _boyPlayer.transform.localPosition = tfOriginPos.position;
            _originBoyShadowPosY = _boyPlayer.Shadow.FollowFreezeY;
            _boyPlayer.Shadow.EnableFollowFreezeY(-0.05f);
            _boyPlayer.Animation.SetAnimatorController("dressup_animator_boy");
            _dressupAnimData_boy = new DressupAnimationData(RoleGender.Male);
            _boyPlayer.Animation.SetAnimationData(_dressupAnimData_boy);
            _boyPlayer.Animation.SetAutoSwithEnable(true);
            _boyPlayer.Animation.Play(AnimationConfig.COMMON_STANDBY_PLAYER02);

            _headBubbleBoy = TallenorLoad.Instantiate("headBubble_boy", _boyPlayer.transform);
            InitPlayerCollider(_boyPlayer);


            // The lights must exist before SetPlayerOutLine toggles them, so this call has to come
            // first.
            InitPlayerAvatar();
            StartCoroutine(SetPlayerOutLine(gender));
            // Keeps RoleControl.CurRole on the focused gender, because PlayAnimation plays its
            // clips on CurRole.
            RoleControl.CurRole = gender == RoleGender.Female ? _girlPlayer : _boyPlayer;
        }

        /// <summary>
        /// Adds a capsule so the character can be hit by raycasts; center 0.8 and height 2 give a
        /// span from y -0.2 to 1.8 in local space.
        /// </summary>
        void InitPlayerCollider(TallenorRoleEntity roleEntity)
        {
            var capsuleCollider = roleEntity.gameObject.AddComponent<CapsuleCollider>();
            capsuleCollider.center = new Vector3(0, 0.8f, 0);
            capsuleCollider.radius = 0.3f;
            capsuleCollider.height = 2;
        }

        /// <summary>
        /// 设置DH默认角色，并让人物转起来
        /// </summary>
        public void SetCurRole(RoleGender gender)
        {
            // None leaves CurRole and the flag unchanged, but the tween below still runs and, not
            // being Female, takes the boy path.
            switch (gender)
            {
                case RoleGender.None:
                    //  Do nothing...
                    break;
                case RoleGender.Female:
                    RoleControl.CurRole = _girlPlayer;
                    _isNowGirlPlayer = true;
                    break;
                case RoleGender.Male:
                    RoleControl.CurRole = _boyPlayer;
                    _isNowGirlPlayer = false;
                    break;
            }

            StartCoroutine(RotateAroundRole2(gender));
        }

        /// <summary>
        /// 创建光圈
        /// </summary>
        void InitPlayerAvatar()
        {
            _girlLight = TallenorLoad.Instantiate("light_cylinder", _girlPlayer.transform);
            _girlLight.SetActive(false);
            _boyLight = TallenorLoad.Instantiate("light_cylinder", _boyPlayer.transform);
            _boyLight.SetActive(false);
        }

        /// <summary>
        /// Lights the character not named by gender: Female turns on the boy's light and hides the
        /// girl's. The end-of-frame wait comes after the change and delays nothing.
        /// </summary>
        IEnumerator SetPlayerOutLine(RoleGender gender)
        {
            if (gender == RoleGender.Female)
            {
                _girlLight.SetActive(false);
                _boyLight.SetActive(true);
            }
            else
            {
                _girlLight.SetActive(true);
                _boyLight.SetActive(false);
            }

            yield return new WaitForEndOfFrame();
        }


        /// <summary>
        /// 绕着角色旋转
        /// </summary>
        IEnumerator RotateAroundRole()
        {
            // Turns the character toward the camera first when needed, then orbits for _rotateTime
            // seconds; Update does the orbiting while _canRotate is set.
            if (IsNeedFaceToCamera())
            {
                if (_focusRole == null)
                    yield break;
                FaceToCamera();
                yield return new WaitForSeconds(0.5f);
            }

            _canRotate = true;
            yield return new WaitForSeconds(_rotateTime);
            _canRotate = false;
            RotateEnd();
        }

        private void RotateEnd()
        {
            // Chooses the origin by the focus flag; the tween callback refreshes _focusRole and
            // reports the state only after the 0.3 second move ends.
            var originPos = _isNowGirlPlayer ? _girlOriginPos : _boyOriginPos;
            LeanTween.moveLocal(_girlPlayer.gameObject, originPos.position, 0.3f).setOnComplete(() =>
            {
                _focusRole = _isNowGirlPlayer ? _girlPlayer : _boyPlayer;
                WalkEndSignal.Dispatch(DressupStaticData.CurPpState);
            });

            var boyTffOriginPos = _isNowGirlPlayer ? _boyOriginPos : _girlOriginPos;
            LeanTween.moveLocal(_boyPlayer.gameObject, boyTffOriginPos.position, 0.3f);
        }

        /// <summary>
        /// 是否需要转正人物朝向，人物朝向小于1时就说明不需要转正人物朝向
        /// </summary>
        /// <returns></returns>
        bool IsNeedFaceToCamera()
        {
            // With no focus role it answers false. A character already turned to -8 degrees reads
            // 352 in eulerAngles, so anything within 351 to 353 counts as facing.
            TallenorRoleEntity roleEntity = _focusRole;
            if (roleEntity == null)
                return false;
            float eulerY = roleEntity.transform.eulerAngles.y;
            //左摆头，和右摆头时的判断
            if (Mathf.Abs(eulerY + 8f) <= 1f || Mathf.Abs(eulerY - 352f) <= 1f)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 正对摄像机
        /// </summary>
        void FaceToCamera()
        {
            // -8 degrees is the facing angle that IsNeedFaceToCamera accepts, so after this 0.5
            // second turn the check returns false.
            LeanTween.rotateLocal(_focusRole.gameObject, new Vector3(0, -8, 0), 0.5f);
        }

        /// <summary>
        /// Both paths run for 0.8 seconds; waiting 0.9 lets them finish before the focus role is
        /// refreshed, the state is reported and the lights are swapped.
        /// </summary>
        IEnumerator RotateAroundRole2(RoleGender gender)
        {
            if (gender == RoleGender.Female)
            {
                FocusGirl();
            }
            else
            {
                FocusBoy();
            }

            yield return new WaitForSeconds(0.9f);
            _focusRole = _isNowGirlPlayer ? _girlPlayer : _boyPlayer;
            WalkEndSignal.Dispatch(DressupStaticData.CurPpState);
            StartCoroutine(SetPlayerOutLine(gender));
        }

        /// <summary>
        /// Moves each character along its serialized point path, so the path contents decide where
        /// the girl ends in front.
        /// </summary>
        void FocusGirl()
        {
            LeanTween.move(_girlPlayer.gameObject, _pointList1.ToArray(), 0.8f);
            LeanTween.move(_boyPlayer.gameObject, _pointList2, 0.8f);
        }

        void FocusBoy()
        {
            LeanTween.move(_girlPlayer.gameObject, _pointList1Reverse, 0.8f);
            LeanTween.move(_boyPlayer.gameObject, _pointList2Reverse, 0.8f);
        }

        /// <summary>
        /// Orbits both characters around _rotateCenter at 150 degrees per second; at 60 fps that is
        /// 2.5 degrees a frame, or 150 degrees over a 1 second _rotateTime. LookAt then turns each
        /// toward the world point (0,0,1).
        /// </summary>
        void Update()
        {
            if (_canRotate)
            {
                _girlPlayer.transform.RotateAround(_rotateCenter.position, Vector3.up, 150 * Time.deltaTime);
                _boyPlayer.transform.RotateAround(_rotateCenter.position, Vector3.up, 150 * Time.deltaTime);
                _girlPlayer.transform.LookAt(Vector3.forward);
                _boyPlayer.transform.LookAt(Vector3.forward);
            }
        }

        private void OnItemButtonClick(GameDressupItemButton button)
        {
            PlayAnimation(button);
        }

        /// <summary>
        /// A selected button only sends "itemcancel" and plays nothing. Otherwise the part id of
        /// the linked holder's parent is used, first as UseItem input and then to pick a pose.
        /// </summary>
        void PlayAnimation(GameDressupItemButton button)
        {
            if (button.IsSelect)
            {
                DressupTools.UseItem(_isNowGirlPlayer, _isSecondaryRole, "itemcancel");
                return;
            }
            
            var linkedDressItemHolder = button.DressupItemData.LinkedDressItemHolder;
            var parentHolder = linkedDressItemHolder.ParentHolder;
            var dressPartId = parentHolder.id;
            DressupTools.UseItem(_isNowGirlPlayer, _isSecondaryRole, dressPartId);

            // The task target (a category id, as the task stores it) always plays its reaction, even
            // during the cooldown. Shoes get the shoe pose and any other target gets the like pose,
            // from the focused character's own clips.
            if (!_targetDressId.IsNullOrEmpty() && dressPartId.Equals(_targetDressId))
            {
                // The shoe check tests the item id, not the part id, so any target item whose id
                // contains "shoes" gets the shoe pose.
                RoleControl.CurRole.Animation.Play(button.DressupItemData.id.Contains("shoes")
                    ? (_isNowGirlPlayer ? AnimationConfig.DU_SHOES_PLAYER01 : AnimationConfig.DU_SHOES_PLAYER02)
                    : (_isNowGirlPlayer ? AnimationConfig.DU_LIKE_PLAYER01 : AnimationConfig.DU_LIKE_PLAYER02));
            }
            else
            {
                // Non-target parts are ignored during the cooldown, and the early return also
                // skips restarting it.
                if (_isPlaying)
                    return;

                if (_isNowGirlPlayer)
                {
                    // Parts not listed here play nothing new, yet the cooldown below still starts
                    // from whatever clip is playing.
                    switch (dressPartId)
                    {
                        case "earrings":
                        case "necklaces":
                        case "veil":
                            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_HEAD_PLAYER01);
                            break;
                        case "dress":
                            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_TOP_PLAYER01);
                            break;
                        case "shoes":
                            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_SHOES_PLAYER01);
                            break;
                    }
                }
                else
                {
                    switch (dressPartId)
                    {
                        case "jacket":
                        case "shirt":
                        case "tie":
                            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_TOP_PLAYER02);
                            break;
                        case "pants":
                            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_BOTTOM_PLAYER02);
                            break;
                        case "shoes":
                            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_SHOES_PLAYER02);
                            break;
                    }
                }
            }

            // Restarts the cooldown from the length of the clip now playing; a 1.2 second clip
            // blocks non-target reactions for 1.7 seconds.
            var animData = _isNowGirlPlayer ? _dressupAnimData_girl : _dressupAnimData_boy;
            animData.HavePlayedPoseData();
            var length = RoleControl.CurRole.Animation._CurPlayingClip.length;
            StartCoroutine(DelayPlayNext(length));
        }

        private bool _isPlaying;

        /// <summary>
        /// Holds _isPlaying true for time plus 0.5 seconds; with the default 0 that is half a
        /// second.
        /// </summary>
        IEnumerator DelayPlayNext(float time = 0)
        {
            _isPlaying = true;
            yield return new WaitForSeconds(time + 0.5f);
            _isPlaying = false;
        }

        /// <summary>
        /// Undoes InitCharacter: hides both characters, restores their saved shadow heights and
        /// destroys the bubbles and lights parented to them.
        /// </summary>
        void PlayEnd()
        {
            if (_girlPlayer != null)
            {
                _girlPlayer.gameObject.SetActive(false);
                _girlPlayer.Shadow.EnableFollowFreezeY(_originGirlShadowPosY);
            }

            if (_boyPlayer != null)
            {
                _boyPlayer.gameObject.SetActive(false);
                _boyPlayer.Shadow.EnableFollowFreezeY(_originBoyShadowPosY);
            }

            Destroy(_headBubbleGirl);
            Destroy(_headBubbleBoy);
            Destroy(_girlLight);
            Destroy(_boyLight);
        }

        /// <summary>
        /// Runs the base teardown first, then hides and restores the characters.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            PlayEnd();
        }

        /// <summary>
        /// Seconds the orbit in RotateAroundRole lasts.
        /// </summary>
        [SerializeField] private float _rotateTime = 1;

        #region mObjInfo部分代码

        /// <summary>
        /// From Middle the pair takes a short walk to the right spots, and from Left a long one; in
        /// any other state nothing happens. Only the girl's walk carries the callback, so the state
        /// changes when she finishes.
        /// </summary>
        private void GirlPlayerClick()
        {
            switch (DressupStaticData.CurPpState)
            {
                case PpState.Middle:
                    StartCoroutine(GirlWalkToRight(false, _girlRightPos,
                        () =>
                        {
                            DressupStaticData.CurPpState = PpState.Right;
                            WalkEnd();
                        }));
                    StartCoroutine(BoyWalkToRight(false, _boyRightPos));
                    break;
                case PpState.Left:
                    StartCoroutine(GirlWalkToRight(true, _girlRightPos,
                        () =>
                        {
                            DressupStaticData.CurPpState = PpState.Right;
                            WalkEnd();
                        }));
                    StartCoroutine(BoyWalkToRight(true, _boyRightPos));
                    break;
            }
        }

        /// <summary>
        /// Mirror of GirlPlayerClick: from Middle or Right the pair walks to the left spots and the
        /// state becomes Left.
        /// </summary>
        private void BoyPlayerClick()
        {
            switch (DressupStaticData.CurPpState)
            {
                case PpState.Middle:
                    StartCoroutine(GirlWalkToLeft(false, _girlLeftPos,
                        () =>
                        {
                            DressupStaticData.CurPpState = PpState.Left;
                            WalkEnd();
                        }));
                    StartCoroutine(BoyWalkToLeft(false, _boyLeftPos));
                    break;
                case PpState.Right:
                    StartCoroutine(GirlWalkToLeft(true, _girlLeftPos,
                        () =>
                        {
                            DressupStaticData.CurPpState = PpState.Left;
                            WalkEnd();
                        }));
                    StartCoroutine(BoyWalkToLeft(true, _boyLeftPos));
                    break;
            }
        }

        /// <summary>
        /// Walks the pair back to their origins from whichever side they are on and sets the state
        /// to Middle; in Middle or NotMiddle nothing moves.
        /// </summary>
        private void ResetPlayerPos()
        {
            if (DressupStaticData.CurPpState == PpState.Right)
            {
                StartCoroutine(GirlWalkToLeft(false, _girlOriginPos,
                    () =>
                    {
                        DressupStaticData.CurPpState = PpState.Middle;
                        WalkEnd();
                    }));
                StartCoroutine(BoyWalkToLeft(false, _boyOriginPos));
            }
            else if (DressupStaticData.CurPpState == PpState.Left)
            {
                StartCoroutine(GirlWalkToRight(false, _girlOriginPos,
                    () =>
                    {
                        DressupStaticData.CurPpState = PpState.Middle;
                        WalkEnd();
                    }));
                StartCoroutine(BoyWalkToRight(false, _boyOriginPos));
            }
        }

        #endregion

        #region 走位部分

        /// <summary>
        /// Dispatched with DressupStaticData.CurPpState after focus tweens and walks, so the value
        /// must be set before dispatch.
        /// </summary>
        [Inject] public GameDressupWalkEndSignal WalkEndSignal { get; set; }

        //女生动作走位
        IEnumerator GirlWalkToRight(bool isLongWalk = false, Transform targePos = null, System.Action endAction = null)
        {
            // Each walk is turn clip, walk clip, back-to-front clip, waiting for each clip's
            // length. A long walk stretches the move over two walk lengths and replays the walk
            // clip once; an 0.8 second clip gives a 1.6 second move.
            _girlPlayer.Animation.Play(AnimationConfig.DU_RIGHT_TURN_PLAYER01);
            yield return new WaitForSeconds(_girlPlayer.Animation._CurPlayingClip.length);
            _girlPlayer.Animation.Play(AnimationConfig.DU_RIGHT_WALK_PLAYER01);
            var length = _girlPlayer.Animation._CurPlayingClip.length;
            if (isLongWalk)
            {
                GirlMove(length * 2f, targePos);
                yield return new WaitForSeconds(length);
                _girlPlayer.Animation.Play(AnimationConfig.DU_RIGHT_WALK_PLAYER01);
            }
            else
            {
                GirlMove(length, targePos);
            }

            yield return new WaitForSeconds(length);
            _girlPlayer.Animation.Play(AnimationConfig.DU_RIGHT_BACK_PLAYER01);
            yield return new WaitForSeconds(_girlPlayer.Animation._CurPlayingClip.length);
            Debug.LogError("女生走位完毕！");
            endAction?.Invoke();
        }

        IEnumerator GirlWalkToLeft(bool isLongWalk = false, Transform targePos = null, System.Action endAction = null)
        {
            _girlPlayer.Animation.Play(AnimationConfig.DU_LEFT_TURN_PLAYER01);
            yield return new WaitForSeconds(_girlPlayer.Animation._CurPlayingClip.length);
            _girlPlayer.Animation.Play(AnimationConfig.DU_LEFT_WALK_PLAYER01);
            var length = _girlPlayer.Animation._CurPlayingClip.length;
            if (isLongWalk)
            {
                GirlMove(length * 2f, targePos);
                yield return new WaitForSeconds(length);
                _girlPlayer.Animation.Play(AnimationConfig.DU_LEFT_WALK_PLAYER01);
            }
            else
            {
                GirlMove(length, targePos);
            }

            yield return new WaitForSeconds(length);
            _girlPlayer.Animation.Play(AnimationConfig.DU_LEFT_BACK_PLAYER01);
            yield return new WaitForSeconds(_girlPlayer.Animation._CurPlayingClip.length);
            Debug.LogError("女生归位完毕！");
            endAction?.Invoke();
        }

        //男生动作走位

        IEnumerator BoyWalkToRight(bool isLongWalk = false, Transform targePos = null, System.Action endAction = null)
        {
            // The boy starts 0.3 seconds after the girl so the pair does not move in lockstep; his
            // left walk waits 0.2.
            yield return new WaitForSeconds(0.3f);
            _boyPlayer.Animation.Play(AnimationConfig.DU_RIGHT_TURN_PLAYER02);
            yield return new WaitForSeconds(_boyPlayer.Animation._CurPlayingClip.length);
            _boyPlayer.Animation.Play(AnimationConfig.DU_RIGHT_WALK_PLAYER02);
            var length = _boyPlayer.Animation._CurPlayingClip.length;
            if (isLongWalk)
            {
                BoyMove(length * 2, targePos);
                yield return new WaitForSeconds(length);
                _boyPlayer.Animation.Play(AnimationConfig.DU_RIGHT_WALK_PLAYER02);
            }
            else
            {
                BoyMove(length, targePos);
            }

            yield return new WaitForSeconds(length);
            _boyPlayer.Animation.Play(AnimationConfig.DU_RIGHT_BACK_PLAYER02);
            yield return new WaitForSeconds(_boyPlayer.Animation._CurPlayingClip.length);
            Debug.LogError("男生走位完毕！");
            endAction?.Invoke();
        }

        IEnumerator BoyWalkToLeft(bool isLongWalk = false, Transform targePos = null, System.Action endAction = null)
        {
            yield return new WaitForSeconds(0.2f);
            _boyPlayer.Animation.Play(AnimationConfig.DU_LEFT_TURN_PLAYER02);
            yield return new WaitForSeconds(_boyPlayer.Animation._CurPlayingClip.length);
            _boyPlayer.Animation.Play(AnimationConfig.DU_LEFT_WALK_PLAYER02);
            var length = _boyPlayer.Animation._CurPlayingClip.length;
            if (isLongWalk)
            {
                BoyMove(length * 2f, targePos);
                yield return new WaitForSeconds(length);
                _boyPlayer.Animation.Play(AnimationConfig.DU_LEFT_WALK_PLAYER02);
            }
            else
            {
                BoyMove(length, targePos);
            }

            yield return new WaitForSeconds(length);
            _boyPlayer.Animation.Play(AnimationConfig.DU_LEFT_BACK_PLAYER02);
            yield return new WaitForSeconds(_boyPlayer.Animation._CurPlayingClip.length);
            Debug.LogError("男生归位完毕！");
            endAction?.Invoke();
        }

        /// <summary>
        /// The tween runs for the given time toward the target Transform, so its length matches the
        /// walk clip or twice it for long walks.
        /// </summary>
        void GirlMove(float time, Transform targetPos)
        {
            Debug.LogError("girl行走时长：" + time);
            LeanTween.move(_girlPlayer.gameObject, targetPos, time);
        }

        void BoyMove(float time, Transform targetPos)
        {
            Debug.LogError("boy行走时长：" + time);
            LeanTween.move(_boyPlayer.gameObject, targetPos, time);
        }

        /// <summary>
        /// Reports the state set by the walk callback just before this call.
        /// </summary>
        private void WalkEnd()
        {
            WalkEndSignal.Dispatch(DressupStaticData.CurPpState);
        }

        #endregion

        //起始-起始位置
        [SerializeField] private Transform _girlOriginPos;
        /// <summary>
        /// Where the unfocused girl is placed at setup; _boyHidePos plays the same role for the
        /// boy.
        /// </summary>
        [SerializeField] private Transform _girlHidePos;

        [SerializeField] private Transform _boyOriginPos;
        [SerializeField] private Transform _boyHidePos;

        //右-靠右位置
        [SerializeField] private Transform _girlRightPos;
        [SerializeField] private Transform _boyRightPos;


        //左-靠左位置
        [SerializeField] private Transform _girlLeftPos;
        [SerializeField] private Transform _boyLeftPos;

        private bool _isGirlOriginPos;
    }
}
