/*
 * Runs the couple during the makeup scene. InitCharacter takes the girl and boy from CoupleControl
 * and moves them under the scene roots. It gives each a makeup animator and a MakeupAnimationData
 * idle sequence, puts them in the lying clip, adds a capsule collider and swaps their outer
 * clothing for bathrobes. SetCurRole then picks which partner RoleControl treats as current and
 * reads that partner's task target. Each makeup item click reports the use through UseItemSignal
 * and plays a reaction on the current role. PlayEnd returns both roles to their earlier parents
 * with their clothes restored, and InitCharacter must run before SetCurRole, clicks or PlayEnd.
 */
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Game.Dressup;
using System.Collections.Generic;
using System;
using System.Collections;
using Game.Task;
using Object = UnityEngine.Object;

namespace Game.Makeup
{
    //角色管理
    public class MakeupRoleControl : GameView
    {

        [SerializeField] private Transform _girlRoot;
        [SerializeField] private Transform _boyRoot;

        private TallenorRoleEntity _girlPlayer;
        private TallenorRoleEntity _boyPlayer;
        /// <summary>
        /// Kept so that a click can reset the pose counter of the partner it targets.
        /// </summary>
        private MakeupAnimationData _dressupAnimData_girl, _dressupAnimData_boy;

        /// <summary>
        /// Selects the task type, task item and animation data; it stays false until SetCurRole
        /// chooses the girl.
        /// </summary>
        private bool _isNowGirlPlayer;
        /// <summary>
        /// First target item of the current task, or null when the scene has no task item for this
        /// partner.
        /// </summary>
        private string _targetDressId;
        /// <summary>
        /// True while DelayPlayNext waits; it blocks only the random reaction on scenes without a
        /// target.
        /// </summary>
        private bool _isPlaying = false;

        /// <summary>
        /// Parents held before InitCharacter reparents the roles, so that PlayEnd can put them
        /// back.
        /// </summary>
        private Transform _girlPlayerOriginParent;
        private Transform _boyPlayerOriginParent;

        [Inject]
        public GameCoupleControl CoupleControl { get; set; }
        [Inject]
        public TallenorRoleControl RoleControl { get; set; }
        [Inject]
        public GameMakeupItemClickSignal MakeupItemClickSignal { get; set; }
        [Inject]
        public UseItemSignal UseItemSignal { get; set; }
        [Inject]
        public GameTaskManager TaskManager { get; set; }

        protected override void AddListeners()
        {
            base.AddListeners();
            MakeupItemClickSignal.AddListener(OnItemButtonClick);
        }

        protected override void RemoveListeners()
        {
            MakeupItemClickSignal.RemoveListener(OnItemButtonClick);
            base.RemoveListeners();
        }

        public TallenorRoleEntity GirlPlayer
        {
            get { return _girlPlayer; }
        }

        public TallenorRoleEntity BoyPlayer
        {
            get { return _boyPlayer; }
        }

        //初始化男生和女生
        public void InitCharacter(RoleGender gender)
        {
            //初始化女生
            _girlPlayer = CoupleControl.Girl;
            _girlPlayer.gameObject.SetActive(true);
            _girlPlayerOriginParent = _girlPlayer.transform.parent;
            // worldPositionStays false keeps the role's local position and rotation, placing it
            // relative to _girlRoot.
            _girlPlayer.transform.SetParent(_girlRoot, false);
            _girlPlayer.Animation.SetAnimatorController("makeup_animator_girl");
            _dressupAnimData_girl = new MakeupAnimationData(RoleGender.Female);
            // The role's idle sequence now comes from this data object, the same one PlayAnimation
            // later resets.
            _girlPlayer.Animation.SetAnimationData(_dressupAnimData_girl);
            _girlPlayer.Animation.SetAutoSwithEnable(false);
            _girlPlayer.Animation.Play(AnimationConfig.SPA_LYING_PLAYER01);
            InitPlayerCollider(_girlPlayer);

            //初始化男生
            _boyPlayer = CoupleControl.Boy;
            _boyPlayer.gameObject.SetActive(true);
            _boyPlayerOriginParent = _boyPlayer.transform.parent;
            _boyPlayer.transform.SetParent(_boyRoot, false);
            _boyPlayer.Animation.SetAnimatorController("makeup_animator_boy");
            _dressupAnimData_boy = new MakeupAnimationData(RoleGender.Male);
            _boyPlayer.Animation.SetAnimationData(_dressupAnimData_boy);
            _boyPlayer.Animation.SetAutoSwithEnable(false);
            _boyPlayer.Animation.Play(AnimationConfig.SPA_LYING_PLAYER02);
            InitPlayerCollider(_boyPlayer);

            // _isNowGirlPlayer is still its default false here unless SetCurRole ran earlier, so
            // this reads the boy's task item on first entry; SetCurRole reads it again for the partner chosen.
            TaskItem taskItem = TaskManager.GetCurSceneTaskItem(_isNowGirlPlayer);
            if (taskItem != null && taskItem.TaskTargetItems.Count > 0)
            {
                TaskTargetItem taskTargetItem = taskItem.TaskTargetItems[0];
                _targetDressId = taskTargetItem.TargetItem;
            }


            // Passing false hides the listed clothing layers and adds the bathrobes.
            SetGirlAndBoyDress(false);
        }

        /// <summary>
        /// Girl: Dress, Head_Hat and Bottom_Shoes layers; boy: Top_Coat, Top_Underwear,
        /// Bottom_Pants, Top_Tie and Bottom_Shoes. Passing true shows these layers and removes the
        /// bathrobes, and false hides them and adds the bathrobes.
        /// </summary>
        private void SetGirlAndBoyDress(bool active)
        {
            _girlPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Dress, active);
            _girlPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Head_Hat, active);
            _girlPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Shoes, active);
            _boyPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Coat, active);
            _boyPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Underwear, active);
            _boyPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Pants, active);
            _boyPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Top_Tie, active);
            _boyPlayer.Dress.SetDressItemsActiveByCoverLayer(TallenorDressCoverLayer.Bottom_Shoes, active);

            if (active)
            {
                _girlPlayer.Dress.RemoveDressItem("spa_bathrobe_girl");
                _boyPlayer.Dress.RemoveDressItem("spa_bathrobe_boy");
            }
            else
            {
                _girlPlayer.Dress.AddDressItem("spa_bathrobe_girl");
                _boyPlayer.Dress.AddDressItem("spa_bathrobe_boy");
            }
        }

        //为角色添加碰撞器
        private void InitPlayerCollider(TallenorRoleEntity roleEntity)
        {
            // Adds a new collider on every call, so each role gets one per InitCharacter run. A
            // center y of 0.8 with height 2 spans local y -0.2 to 1.8.
            CapsuleCollider collider = roleEntity.gameObject.AddComponent<CapsuleCollider>();
            collider.center = new Vector3(0f, 0.8f, 0f);
            collider.radius = 0.3f;
            collider.height = 2f;
        }

        //设置当前角色
        public void SetCurRole(RoleGender gender)
        {
            switch (gender)
            {
                // None leaves the current role and _isNowGirlPlayer unchanged, but the task target
                // below is still read again.
                case RoleGender.None:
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
            TaskItem curTaskItem = TaskManager.GetCurSceneTaskItem(_isNowGirlPlayer);
            _targetDressId = curTaskItem != null && curTaskItem.TaskTargetItems.Count > 0 ? curTaskItem.TaskTargetItems[0].TargetItem : null;
        }

        //点击按钮功能
        private void OnItemButtonClick(MakeupRoleItemData button)
        {
            PlayAnimation(button);
        }

        private void PlayAnimation(MakeupRoleItemData button)
        {
            // Every click reports the use before any animation decision, with the category name as
            // the item.
            UseItemSignal.Dispatch(_isNowGirlPlayer ? TaskType.MAKEUP_GIRL : TaskType.MAKEUP_BOY, button.category.ToString());

            string name = button.category.ToString();
            if (_targetDressId != null)
            {
                // A target is a bare category name ("Beard", as the task makes it) or "lipstick_3"
                // with the item index after the last '_'.
                string indexString = _targetDressId.Substring(_targetDressId.LastIndexOf('_') + 1);
                // For a bare target such as "Beard", LastIndexOf gives -1, so the substring is the
                // whole word. TryParse then fails, and only exact equality with the category name
                // can match.
                int index;
                // The nod plays only for the target category (and index, when the target has one);
                // any other item gets no reaction on a task scene.
                if (_targetDressId == name || (_targetDressId.Contains(name) && int.TryParse(indexString, out index) && button.index == index))
                {
                    // Skips replaying when the current clip is already named "face_nod", so
                    // repeated correct clicks do not restart the nod.
                    string playAnimName = RoleControl.CurRole.Animation._CurPlayingClip.name;
                    if (!playAnimName.Equals("face_nod"))
                    {
                        RoleControl.CurRole.Animation.Play(AnimationConfig.FACE_NOD_PLAYER01);
                    }
                }
            }
            else
            {
                // Returns before the pose counter reset and the delay, so a blocked click changes
                // nothing beyond the UseItemSignal dispatch.
                if (_isPlaying)
                {
                    return;
                }
                // Values above 0.3 play the nod and the rest play the refusal, so about 70% and
                // 30% of clicks respectively.
                float randomValue = UnityEngine.Random.Range(0f, 1f);
                if (randomValue > 0.3f)
                {
                    RoleControl.CurRole.Animation.Play(AnimationConfig.FACE_NOD_PLAYER01);
                }
                else
                {
                    RoleControl.CurRole.Animation.Play(AnimationConfig.FACE_NO_PLAYER01);
                }
            }

            // Resets the partner's idle counter so that two standby clips follow this reaction
            // before the next random pose.
            MakeupAnimationData dressupAnimData = _isNowGirlPlayer ? _dressupAnimData_girl : _dressupAnimData_boy;
            dressupAnimData.HavePlayedPoseData();
            // Uses the length of whatever clip is current now: the reaction just started, or the
            // earlier clip when none was started. _isPlaying stays set for that long plus 0.5 s.
            float playTime = RoleControl.CurRole.Animation._CurPlayingClip.length;
            StartCoroutine(DelayPlayNext(playTime));
        }

        private IEnumerator DelayPlayNext(float time = 0)
        {
            _isPlaying = true;
            yield return new WaitForSeconds(time + 0.5f);
            _isPlaying = false;
        }

        public void PlayEnd()
        {
            // The parents are null if InitCharacter never ran, and then the roles are not
            // reparented. SetParent without the flag keeps each role's world position.
            if (_girlPlayerOriginParent != null)
            {
                _girlPlayer.transform.SetParent(_girlPlayerOriginParent);
            }
            if (_boyPlayerOriginParent != null)
            {
                _boyPlayer.transform.SetParent(_boyPlayerOriginParent);
            }

            // Shows the hidden clothing layers again and removes the bathrobes.
            SetGirlAndBoyDress(true);
        }
    }
}
