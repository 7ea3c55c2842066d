/*
 * Stages the wedding dance by taking the bride and groom from CoupleControl, spawning four random
 * groomsmen and four bridesmaids, placing everyone on scene transforms and driving their
 * animators. Layout and controller choice depend on m_StepType and m_DancerIndex, so SetDancerInfo
 * must run before LoadMainRole and LoadDancer. LoadMainRole assigns m_Girl and m_Boy, which nearly
 * every later method dereferences, and LoadDancer fills the dancer lists that UpdateDancerPalace
 * needs four entries of. UpdateDancerPalace splits dancers into play and hide lists for HideDancer
 * and PlayAnimation.
 */
using ZenmeNia;
using Game.Task;
using TabTale;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

namespace Game.Wedding
{
    public class WeddingRoleControl : GameView
    {
        #region 注入
        /// <summary>
        /// Supplies the bride and groom entities that m_Girl and m_Boy point to, and creates every
        /// dancer.
        /// </summary>
        [Inject]
        public GameCoupleControl CoupleControl { get; set; }
        /// <summary>
        /// Read for dancerIndex in the classical branch of UpdateDancerPalace and for stepType in
        /// PlayEnd, separately from m_DancerIndex and m_StepType.
        /// </summary>
        [Inject]
        public WeddingSceneData m_SceneData { get; set; }
        /// <summary>
        /// Clip length on layer 0 from the last PlayAnimation call; it stays 0 before any call.
        /// </summary>
        public float AnimationLength { get { return m_AnimationLength; } }
        [Inject]
        public TaskRecordModel TaskModule { get; set; }
        #endregion

        #region 角色属性
        /// <summary>
        /// Set to CoupleControl.Girl by LoadMainRole in every classical case and in modern cases 1
        /// to 6; with any other dancer index it stays null and later calls fail.
        /// </summary>
        private CocoRoleEntity m_Girl;
        public CocoRoleEntity Girl { get { return m_Girl; } }
        private CocoRoleEntity m_Boy;
        public CocoRoleEntity Boy { get { return m_Boy; } }
        /// <summary>
        /// Bridesmaids spawned by LoadDancer; each call appends four and nothing clears the list,
        /// so the fixed-index layouts below only see the first four.
        /// </summary>
        [HideInInspector]
        public List<CocoRoleEntity> girlList;
        [HideInInspector]
        public List<CocoRoleEntity> boyList;
        private float m_AnimationLength;

        #endregion

        #region 页面  
        [SerializeField]
        private GameObject m_Flower;
        /// <summary>
        /// Index 0 is the shared spot used by classical and by solo modern layouts; indices 1 and 2
        /// place bride and groom apart in modern cases 1 and 6.
        /// </summary>
        [SerializeField]
        private Transform[] m_MainPalace;
        /// <summary>
        /// One transform per classical pair; boy i and girl i are both parented to entry i.
        /// </summary>
        [SerializeField] Transform[] m_ClassicalArray;
        /// <summary>
        /// Needs six entries: 0 and 1 for the two-dancer cases 2 and 3, and 2 to 5 for the
        /// four-dancer cases 4, 5 and 6.
        /// </summary>
        [SerializeField] Transform[] m_ModernArray;
        /// <summary>
        /// Four spawn parents each; UpdateDancerPalace also copies their positions back onto the
        /// dancers before every relayout.
        /// </summary>
        [SerializeField] Transform[] m_OpeningBoyArray;
        [SerializeField] Transform[] m_OpeningGirlArray;
        private WeddingStepType m_StepType;
        private int m_DancerIndex = 1;
        /// <summary>
        /// Only when true does PlayAnimation also drive the dancers in the play lists.
        /// </summary>
        private bool m_InShow = false;
        /// <summary>
        /// Rebuilt by UpdateDancerPalace and null before it; play lists hold dancers that follow
        /// the main clip, the hide list those HideDancer deactivates.
        /// </summary>
        private List<CocoRoleEntity> m_GirlPlayList;
        private List<CocoRoleEntity> m_BoyPlayList;
        private List<CocoRoleEntity> m_DancerHideList;

        #endregion

        /// <summary>
        /// 设置是否播放成品状态
        /// </summary>
        /// <param name="inShow"></param>
        public void SetShowEnable(bool inShow)
        {
            m_InShow = inShow;
        }
        /// <summary>
        /// 设置舞蹈信息
        /// </summary>
        /// <param name="type"></param>
        /// <param name="dancerIndex"></param>
        public void SetDancerInfo(WeddingStepType type, int dancerIndex)
        {
            m_StepType = type;
            m_DancerIndex = dancerIndex;
        }

        public void LoadMainRole()
        {
            // Both are switched on first; the solo cases below then switch the partner off again.
            CoupleControl.Girl.gameObject.SetActive(true);
            CoupleControl.Boy.gameObject.SetActive(true);
            // Classical always stacks the couple on m_MainPalace[0], whatever m_DancerIndex is.
            if (m_StepType == WeddingStepType.Classical)
            {
                LoadBride(m_MainPalace[0]);
                LoadGroom(m_MainPalace[0]);
                return;
            }
            // Cases 2 and 4 keep only the bride, 3 and 5 only the groom, and 1 and 6 place both
            // apart; other values leave both fields unassigned.
            switch (m_DancerIndex)
            {
                case 1:
                    LoadBride(m_MainPalace[1]);
                    LoadGroom(m_MainPalace[2]);
                    break;
                case 2:
                    LoadBride(m_MainPalace[0]);
                    // The groom is still stored in m_Boy while hidden, so later methods that touch
                    // m_Boy.gameObject do not meet null.
                    m_Boy = CoupleControl.Boy;
                    CoupleControl.Boy.gameObject.SetActive(false);
                    break;
                case 3:
                    LoadGroom(m_MainPalace[0]);
                    m_Girl = CoupleControl.Girl;
                    CoupleControl.Girl.gameObject.SetActive(false);
                    break;
                case 4:
                    LoadBride(m_MainPalace[0]);
                    m_Boy = CoupleControl.Boy;
                    CoupleControl.Boy.gameObject.SetActive(false);
                    break;
                case 5:
                    LoadGroom(m_MainPalace[0]);
                    m_Girl = CoupleControl.Girl;
                    CoupleControl.Girl.gameObject.SetActive(false);
                    break;
                case 6:
                    LoadBride(m_MainPalace[1]);
                    LoadGroom(m_MainPalace[2]);
                    break;
            }
        }

        public void LoadDancer()
        {
            if (girlList == null)
            {
                girlList = new List<CocoRoleEntity>();
            }
            if (boyList == null)
            {
                boyList = new List<CocoRoleEntity>();
            }
            // Spawns four of each, parented to the matching opening transforms; their controller
            // comes from the current m_StepType.
            for (int i = 0; i < 4; i++)
            {
                AddBoy(m_OpeningBoyArray[i]);
                AddGirl(m_OpeningGirlArray[i]);
            }
        }

        /// <summary>
        /// Needs LoadMainRole and LoadDancer first. Every groomsman gets the same controller, while
        /// the bridesmaid at index 3 is renamed "flower" and gets the standby one; with fewer than
        /// four bridesmaids none is renamed.
        /// </summary>
        public void LoadKissAnimator()
        {
            m_Girl.Animation.SetAnimatorController("wedding_kiss_girl");
            m_Boy.Animation.SetAnimatorController("wedding_kiss_boy");
            foreach (var boy in boyList)
            {
                boy.Animation.SetAnimatorController("wedding_kiss_GM");
            }
            for (int i = 0; i < girlList.Count; i++)
            {
                var girl = girlList[i];
                if (i == 3)
                {
                    girl.name = "flower";
                    girl.Animation.SetAnimatorController("wedding_kiss_BM_standby");
                }
                else
                {
                    girl.Animation.SetAnimatorController("wedding_kiss_BM");
                }
            }
        }

        /// <summary>
        /// Reapplies controllers from the current m_StepType, e.g. after SetDancerInfo switches
        /// from Modern to Classical.
        /// </summary>
        public void LoadRoleAnimator()
        {
            m_Girl.Animation.SetAnimatorController(GirlAnimationName);
            m_Boy.Animation.SetAnimatorController(BoyAnimationName);
        }

        public void LoadDancerAnimator()
        {
            foreach (var boy in boyList)
            {
                boy.Animation.SetAnimatorController(BoyAnimationName);
            }
            foreach (var girl in girlList)
            {
                girl.Animation.SetAnimatorController(GirlAnimationName);
            }
        }

        /// <summary>
        /// Always activates the role; with parentEnable false it only moves and turns the role and
        /// keeps its current parent, which is how the main couple is placed.
        /// </summary>
        private void SetRolePlace(CocoRoleEntity role, Transform palace, bool parentEnable = true)
        {
            if (parentEnable)
                role.transform.parent = palace;
            role.transform.SetPositionAndRotation(palace.position, palace.rotation);
            role.gameObject.SetActive(true);
        }

        /// <summary>
        /// Repeats LoadMainRole's layout for roles that are already loaded, without touching
        /// animators; m_Girl and m_Boy must already be set.
        /// </summary>
        public void UpdateMainPalace()
        {
            m_Girl.gameObject.SetActive(true);
            m_Boy.gameObject.SetActive(true);
            if (m_StepType == WeddingStepType.Classical)
            {
                SetRolePlace(m_Girl, m_MainPalace[0], false);
                SetRolePlace(m_Boy, m_MainPalace[0], false);
                return;
            }
            switch (m_DancerIndex)
            {
                case 1:
                    SetRolePlace(m_Girl, m_MainPalace[1], false);
                    SetRolePlace(m_Boy, m_MainPalace[2], false);
                    break;
                case 2:
                    SetRolePlace(m_Girl, m_MainPalace[0], false);
                    m_Boy.gameObject.SetActive(false);
                    break;
                case 3:
                    SetRolePlace(m_Boy, m_MainPalace[0], false);
                    m_Girl.gameObject.SetActive(false);
                    break;
                case 4:
                    SetRolePlace(m_Girl, m_MainPalace[0], false);
                    m_Boy.gameObject.SetActive(false);
                    break;
                case 5:
                    SetRolePlace(m_Boy, m_MainPalace[0], false);
                    m_Girl.gameObject.SetActive(false);
                    break;
                case 6:
                    SetRolePlace(m_Girl, m_MainPalace[1], false);
                    SetRolePlace(m_Boy, m_MainPalace[2], false);
                    break;
            }
        }

        public void UpdateDancerPalace()
        {
            // All three lists are replaced on each call, so earlier play and hide choices are
            // dropped.
            m_GirlPlayList = new List<CocoRoleEntity>();
            m_BoyPlayList = new List<CocoRoleEntity>();
            m_DancerHideList = new List<CocoRoleEntity>();
            // Resets positions only, not rotation or parent, of the first four of each list; fewer
            // than four entries throws.
            for (int i = 0; i < 4; i++)
            {
                boyList[i].transform.position = m_OpeningBoyArray[i].position;
                girlList[i].transform.position = m_OpeningGirlArray[i].position;
            }
            if (m_StepType == WeddingStepType.Classical)
            {
                // With m_SceneData.dancerIndex 3, index is 2, so pairs 0 and 1 stand at
                // m_ClassicalArray[0] and [1] and pairs 2 and 3 are hidden; with 1, every dancer
                // is hidden.
                int index = m_SceneData.dancerIndex - 1;
                for (int i = 0, length = boyList.Count; i < length; i++)
                {
                    var boy = boyList[i];
                    var girl = girlList[i];
                    if (i < index)
                    {
                        SetRolePlace(boy, m_ClassicalArray[i]);
                        SetRolePlace(girl, m_ClassicalArray[i]);
                        m_BoyPlayList.Add(boy);
                        m_GirlPlayList.Add(girl);
                    }
                    else
                    {
                        m_DancerHideList.Add(boy);
                        m_DancerHideList.Add(girl);

                    }
                }
                return;
            }
            // Modern layouts keyed by m_DancerIndex; a value outside 1 to 6 leaves all three lists
            // empty.
            switch (m_DancerIndex)
            {
                case 1:
                    //隐藏所有
                    m_DancerHideList.AddRange(girlList.ToArray());
                    m_DancerHideList.AddRange(boyList.ToArray());
                    break;
                case 2:
                    {
                        SetRolePlace(girlList[0], m_ModernArray[0]);
                        SetRolePlace(girlList[1], m_ModernArray[1]);
                        m_GirlPlayList.Add(girlList[0]);
                        m_GirlPlayList.Add(girlList[1]);
                        m_DancerHideList.Add(girlList[2]);
                        m_DancerHideList.Add(girlList[3]);
                        //隐藏所有男性
                        m_DancerHideList.AddRange(boyList.ToArray());
                    }
                    break;
                case 3:
                    {
                        SetRolePlace(boyList[0], m_ModernArray[0]);
                        SetRolePlace(boyList[1], m_ModernArray[1]);
                        m_BoyPlayList.Add(boyList[0]);
                        m_BoyPlayList.Add(boyList[1]);
                        m_DancerHideList.Add(boyList[2]);
                        m_DancerHideList.Add(boyList[3]);
                        //隐藏所有女性
                        m_DancerHideList.AddRange(girlList.ToArray());
                    }
                    break;
                case 4:
                    {
                        SetRolePlace(girlList[0], m_ModernArray[2]);
                        SetRolePlace(girlList[1], m_ModernArray[3]);
                        SetRolePlace(girlList[2], m_ModernArray[4]);
                        SetRolePlace(girlList[3], m_ModernArray[5]);
                        m_GirlPlayList.AddRange(girlList.ToArray());
                        //隐藏所有男性
                        m_DancerHideList.AddRange(boyList.ToArray());
                    }
                    break;
                case 5:
                    {
                        SetRolePlace(boyList[0], m_ModernArray[2]);
                        SetRolePlace(boyList[1], m_ModernArray[3]);
                        SetRolePlace(boyList[2], m_ModernArray[4]);
                        SetRolePlace(boyList[3], m_ModernArray[5]);
                        m_BoyPlayList.AddRange(boyList.ToArray());
                        //隐藏所有女性
                        m_DancerHideList.AddRange(girlList.ToArray());
                    }
                    break;
                // Two mixed pairs, with bridesmaids at 2 and 4 and groomsmen at 3 and 5; the
                // remaining four are hidden.
                case 6:
                    {
                        SetRolePlace(girlList[0], m_ModernArray[2]);
                        SetRolePlace(girlList[1], m_ModernArray[4]);
                        SetRolePlace(boyList[0], m_ModernArray[3]);
                        SetRolePlace(boyList[1], m_ModernArray[5]);

                        m_GirlPlayList.Add(girlList[0]);
                        m_GirlPlayList.Add(girlList[1]);
                        m_BoyPlayList.Add(boyList[0]);
                        m_BoyPlayList.Add(boyList[1]);
                        m_DancerHideList.Add(girlList[2]);
                        m_DancerHideList.Add(girlList[3]);
                        m_DancerHideList.Add(boyList[2]);
                        m_DancerHideList.Add(boyList[3]);
                    }
                    break;
            }
        }
        /// <summary>
        /// Deactivates what UpdateDancerPalace marked; does nothing if it has not run.
        /// </summary>
        public void HideDancer()
        {
            if (m_DancerHideList == null)
                return;
            foreach (var role in m_DancerHideList)
            {
                role.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Any type other than Classical, Clap included, uses the modern controller.
        /// </summary>
        private string GirlAnimationName
        {
            get
            {
                if (m_StepType == WeddingStepType.Classical)
                    return "animator/wedding_classical_girl";
                return "animator/wedding_modern_girl";
            }
        }
        private string BoyAnimationName
        {
            get
            {
                if (m_StepType == WeddingStepType.Classical)
                    return "animator/wedding_classical_boy";
                return "animator/wedding_modern_boy";
            }
        }

        private void LoadBride(Transform place)
        {
            // Rebinds m_Girl and sets its controller from m_StepType, so SetDancerInfo must come
            // first.
            m_Girl = CoupleControl.Girl;
            m_Girl.transform.SetPositionAndRotation(place.position, place.rotation);
            m_Girl.gameObject.SetActive(true);
            m_Girl.Animation.SetAnimatorController(GirlAnimationName);
        }

        private void LoadGroom(Transform place)
        {
            m_Boy = CoupleControl.Boy;
            m_Boy.gameObject.SetActive(true);
            m_Boy.transform.SetPositionAndRotation(place.position, place.rotation);
            m_Boy.Animation.SetAnimatorController(BoyAnimationName);
        }
        private void AddBoy(Transform parent)
        {
            // Dancers are added in spawn order, which the index-based layouts in
            // UpdateDancerPalace and LoadKissAnimator rely on.
            var boy = CoupleControl.CreateRanomRoleEntity(GameRoleID.Groomsman, parent);
            boy.Animation.SetAnimatorController(BoyAnimationName);
            this.boyList.Add(boy);
        }
        private void AddGirl(Transform parent)
        {
            var girl = CoupleControl.CreateRanomRoleEntity(GameRoleID.Bridesmaid, parent);
            girl.Animation.SetAnimatorController(GirlAnimationName);
            this.girlList.Add(girl);
        }

        /// <summary>
        /// 生成花束
        /// </summary>
        public void LoadFlower()
        {
            // A bouquet index of 0 falls back to 1: 0 and 1 both load "flower/bouquets_001", and
            // 12 loads "flower/bouquets_012", created under m_Flower.
            var index = TaskModule.CurSelectTask.BouquetIndex;
            if (index == 0)
            {
                index = 1;
            }
            var go = CocoLoad.Instantiate(
                string.Format("flower/bouquets_{0:D3}", index),
                m_Flower.transform,
                CocoLoad.TransStayOption.Local);
        }

        /// <summary>
        /// 播放待机动画
        /// </summary>
        public void Stop()
        {
            // Modern uses common_standby, Classical and Clap use dance_standby; only roles active
            // in the hierarchy switch, and m_Girl and m_Boy must be set.
            var stanyName = (m_StepType == WeddingStepType.Modern ? "common_standby" : "dance_standby");
            if (m_Girl.gameObject.activeInHierarchy)
            {
                m_Girl.Animation.animator.Play(stanyName);
            }
            if (m_Boy.gameObject.activeInHierarchy)
            {
                m_Boy.Animation.animator.Play(stanyName);
            }
            for (int i = 0, length = girlList.Count; i < length; i++)
            {
                var role = girlList[i];
                if (role.gameObject.activeInHierarchy)
                {
                    role.Animation.animator.Play(stanyName);
                }
            }
            for (int i = 0, length = boyList.Count; i < length; i++)
            {
                var role = boyList[i];
                if (role.gameObject.activeInHierarchy)
                {
                    role.Animation.animator.Play(stanyName);
                }
            }
        }

        public void PlayAnimation(ContestStepData stepData)
        {
            // Names come from the step, e.g. classical page 1 gives dance_c_07_player02 for the
            // groom and dance_c_07_player01 for the bride.
            var boyData = Singleton<AnimationConfigMap>.GetInstance().GetCCAnimationData(stepData.GetBoyAnimationName());
            var girlData = Singleton<AnimationConfigMap>.GetInstance().GetCCAnimationData(stepData.GetGirlAnimationName());
            if (m_Girl.gameObject.activeInHierarchy)
            {
                m_Girl.Animation.Play(girlData);
                m_AnimationLength = m_Girl.Animation.animator.GetClipLength(girlData.AnimName, 0);
            }
            if (m_Boy.gameObject.activeInHierarchy)
            {
                m_Boy.Animation.Play(boyData);
                // Runs after the bride, so when both are active AnimationLength holds the groom's
                // clip length.
                m_AnimationLength = m_Boy.Animation.animator.GetClipLength(boyData.AnimName, 0);
            }
            // The two play lists are created together in UpdateDancerPalace, so checking one
            // covers both; without m_InShow the dancers do not follow.
            if (m_InShow && m_BoyPlayList != null)
            {
                for (int i = 0, length = m_GirlPlayList.Count; i < length; i++)
                {
                    var role = m_GirlPlayList[i];
                    if (role.gameObject.activeInHierarchy)
                    {
                        role.Animation.Play(girlData);
                    }
                }
                for (int i = 0, length = m_BoyPlayList.Count; i < length; i++)
                {
                    var role = m_BoyPlayList[i];
                    if (role.gameObject.activeInHierarchy)
                    {
                        role.Animation.Play(boyData);
                    }
                }
            }
        }

        public void PlayEnd()
        {
            // Uses m_SceneData.stepType, not m_StepType; e.g. Classical gives dance_c_end_player01
            // for the bride and dance_c_end_player02 for the groom, played without an active
            // check.
            var endName = (m_SceneData.stepType == WeddingStepType.Classical ? "dance_c_end" : "dance_s_end");
            m_Girl.Animation.Play(Singleton<AnimationConfigMap>.GetInstance().GetCCAnimationData($"{endName}_player01"));
            m_Boy.Animation.Play(Singleton<AnimationConfigMap>.GetInstance().GetCCAnimationData($"{endName}_player02"));
            // Half a second later every active dancer plays the matching clap state; the lists are
            // read when the delay fires.
            LeanTween.delayedCall(0.5f, () =>
            {
                var clapAnimationName = (m_SceneData.stepType == WeddingStepType.Classical ? "dance_c_clap" : "dance_s_clap");

                for (int i = 0, length = girlList.Count; i < length; i++)
                {
                    if (girlList[i].gameObject.activeInHierarchy)
                    {
                        girlList[i].Animation.animator.Play(clapAnimationName);
                    }
                }
                for (int i = 0, length = boyList.Count; i < length; i++)
                {
                    if (boyList[i].gameObject.activeInHierarchy)
                    {
                        boyList[i].Animation.animator.Play(clapAnimationName);
                    }
                }
            });
        }

        /// <summary>
        /// Poses rather than plays: each role's override clip is installed and its "play" state
        /// sampled at normalizedTime. The main couple is sampled even when inactive, dancers only
        /// when active, and all of girlList and boyList are covered, not only the play lists.
        /// </summary>
        public void Sample(ContestStepData ani, float normalizedTime)
        {
            var boyData = Singleton<AnimationConfigMap>.GetInstance().GetCCAnimationData(ani.GetBoyAnimationName());
            var girlData = Singleton<AnimationConfigMap>.GetInstance().GetCCAnimationData(ani.GetGirlAnimationName());
            var boyAnimation = m_Boy.Animation;
            boyAnimation.AddOverrideClip(boyData);
            boyAnimation.animator.Sample(normalizedTime, "play");
            var girlAnimation = m_Girl.Animation;
            girlAnimation.AddOverrideClip(girlData);
            girlAnimation.animator.Sample(normalizedTime, "play");
            for (int i = 0, length = girlList.Count; i < length; i++)
            {
                if (girlList[i].gameObject.activeInHierarchy)
                {
                    girlList[i].Animation.AddOverrideClip(girlData);
                    girlList[i].Animation.animator.Sample(normalizedTime, "play");
                }
            }
            for (int i = 0, length = boyList.Count; i < length; i++)
            {
                if (boyList[i].gameObject.activeInHierarchy)
                {
                    boyList[i].Animation.AddOverrideClip(boyData);
                    boyList[i].Animation.animator.Sample(normalizedTime, "play");
                }
            }
        }

        /// <summary>
        /// 隐藏所有角色
        /// </summary>
        public void HideRole()
        {
            // Only dancers are hidden; the bride, groom and flower stay as they are.
            foreach (var role in girlList)
            {
                role.gameObject.SetActive(false);
            }
            foreach (var role in boyList)
            {
                role.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 播放亲吻动画
        /// </summary>
        public IEnumerator PlayKiss()
        {
            // The groom is started without waiting; the coroutine finishes when the bride's
            // StartPlay does.
            m_Boy.Animation.Play("wedding_kiss");
            yield return m_Girl.Animation.StartPlay("wedding_kiss");
        }

        /// <summary>
        /// 隐藏花束
        /// </summary>
        public void HideFlower()
        {
            // Does nothing when no flower object is assigned.
            if (m_Flower != null)
            {
                m_Flower.SetActive(false);
            }
        }
    }
}
