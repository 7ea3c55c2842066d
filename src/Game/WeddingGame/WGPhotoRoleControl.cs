/*
 * Stages the characters for the wedding photo scene. LoadRole must run first: it places the couple
 * from CoupleControl at m_MainPalace, gathers groomsmen and bridesmaids at m_RolePalace, and
 * creates the photographer under m_CameramanRoot. The groomsmen and bridesmaids are reused from a
 * WeddingRoleControl in the scene, or four of each are spawned if none is found. LoadAnimator then
 * decides per photo type who is visible and which animator controller each gets, and Play starts
 * one named state on all of them and waits out its clip. The remaining methods slide the
 * photographer in and out and trigger its pose animations.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;

namespace Game.WeddingGame
{
    public class WGPhotoRoleControl : GameView
    {
        [SerializeField]
        private Transform m_MainPalace;
        [SerializeField]
        private Transform m_RolePalace;
        [SerializeField]
        private GameObject m_CameramanRoot;
        [SerializeField]
        private Animator m_PhotoAnimation;

        [Inject]
        public GameCoupleControl CoupleControl { get; set; }

        private CocoRoleEntity m_Girl;
        private CocoRoleEntity m_Boy;

        private CocoRoleEntity m_PhotoRole;
        public CocoRoleEntity PhotoRole
        {
            get
            {
                return m_PhotoRole;
            }
        }

        /// <summary>
        /// Filled by LoadRole; list order fixes each extra's 1-based number in its animator name.
        /// </summary>
        private List<CocoRoleEntity> girlList;
        private List<CocoRoleEntity> boyList;

        private WGPhotoType m_PhotoType;

        public void LoadRole()
        {
            girlList = new List<CocoRoleEntity>();
            boyList = new List<CocoRoleEntity>();
            CoupleControl.Girl.gameObject.SetActive(true);
            CoupleControl.Boy.gameObject.SetActive(true);
            LoadBride(m_MainPalace);
            LoadGroom(m_MainPalace);
            LoadGirlBoy();
            LoadPhotoRole();
        }

        /// <summary>
        /// Reused extras keep that control's counts and are only moved; spawned ones start inactive
        /// and stay hidden until LoadAnimator shows them.
        /// </summary>
        private void LoadGirlBoy()
        {
            var weddingRoley = FindObjectOfType<Game.Wedding.WeddingRoleControl>();
            if (weddingRoley != null)
            {
                foreach (var item in weddingRoley.boyList)
                {
                    item.transform.SetPositionAndRotation(m_RolePalace.position, m_RolePalace.rotation);
                    boyList.Add(item);
                }
                foreach (var item in weddingRoley.girlList)
                {
                    item.transform.SetPositionAndRotation(m_RolePalace.position, m_RolePalace.rotation);
                    girlList.Add(item);
                }
            }
            else
            {
                for (int i = 1; i <= 4; i++)
                {
                    AddBoy(m_RolePalace, i);
                }
                for (int i = 1; i <= 4; i++)
                {
                    AddGirl(m_RolePalace, i);
                }
            }
        }

        /// <summary>
        /// The groom is hidden only for Type_0104 and the bride only for Type_0204, so at least one
        /// of the couple stays active, which Play relies on.
        /// </summary>
        public void LoadAnimator(WGPhotoType type)
        {
            if(type == WGPhotoType.Type_0104)
            {
                m_Boy.gameObject.SetActive(false);
            }
            else
            {
                m_Boy.gameObject.SetActive(true);
                m_Boy.Animation.SetAnimatorController(GetAnimatorName(GameRoleID.Boy, type));
            }
            if (type == WGPhotoType.Type_0204)
            {
                m_Girl.gameObject.SetActive(false);
            }
            else
            {
                m_Girl.gameObject.SetActive(true);
                m_Girl.Animation.SetAnimatorController(GetAnimatorName(GameRoleID.Girl, type));
            }
            var boyNumber = WGPhotoConfig.GetBoyCount(type);
            var girlNumber = WGPhotoConfig.GetGirlCount(type);
            // Extras beyond the type's count get their controller cleared and are hidden. For
            // Type_06 with four in the list, entries 1 and 2 get wgphoto_006_GM_001_animator and
            // wgphoto_006_GM_002_animator, and entries 3 and 4 are hidden. If the list is shorter
            // than the count, the surplus count is ignored.
            for (int i = 1; i <= boyList.Count; i++)
            {
                var role = boyList[i - 1];
                if (i > boyNumber)
                {
                    role.Animation.CleanAnimatorController();
                    role.gameObject.SetActive(false);
                }
                else
                {
                    role.gameObject.SetActive(true);
                    role.Animation.SetAnimatorController(GetAnimatorName(GameRoleID.Groomsman, type, i));
                }
            }
            for (int i = 1; i <= girlList.Count; i++)
            {
                var role = girlList[i - 1];
                if (i > girlNumber)
                {
                    role.Animation.CleanAnimatorController();
                    role.gameObject.SetActive(false);
                }
                else
                {
                    role.gameObject.SetActive(true);
                    role.Animation.SetAnimatorController(GetAnimatorName(GameRoleID.Bridesmaid, type, i));
                }
            }
        }

        /// <summary>
        /// Plays the state on every extra, hidden ones included. It then waits for the current clip
        /// of the bride when she is active, otherwise the groom's, because the bride check runs
        /// second and overwrites playRole.
        /// </summary>
        public IEnumerator Play(string aniName)
        {
            CocoRoleEntity playRole = null;
            if (m_Boy.gameObject.activeSelf)
            {
                playRole = m_Boy;
                m_Boy.Animation.Play(aniName);
            }
            if (m_Girl.gameObject.activeSelf)
            {
                playRole = m_Girl;
                m_Girl.Animation.Play(aniName);
            }
            foreach (var item in girlList)
            {
                item.Animation.Play(aniName);
            }
            foreach (var item in boyList)
            {
                item.Animation.Play(aniName);
            }
            yield return new WaitForSeconds(playRole.Animation._CurPlayingClip.length);
        }

        private void LoadBride(Transform place)
        {
            m_Girl = CoupleControl.Girl;
            m_Girl.transform.SetPositionAndRotation(place.position, place.rotation);
            m_Girl.gameObject.SetActive(true);
            // Same controller name GetAnimatorName builds for Type_02, so the couple has a
            // controller before any type is chosen.
            m_Girl.Animation.SetAnimatorController("wgphoto_002_girl_animator");
        }

        private void LoadGroom(Transform place)
        {
            m_Boy = CoupleControl.Boy;
            m_Boy.gameObject.SetActive(true);
            m_Boy.transform.SetPositionAndRotation(place.position, place.rotation);
            m_Boy.Animation.SetAnimatorController("wgphoto_002_boy_animator");
        }

        private void AddBoy(Transform parent, int roleIndex)
        {
            var role = CoupleControl.CreateRanomRoleEntity(GameRoleID.Groomsman, parent);
            role.gameObject.SetActive(false);
            boyList.Add(role);
        }

        private void AddGirl(Transform parent, int roleIndex)
        {
            var role = CoupleControl.CreateRanomRoleEntity(GameRoleID.Bridesmaid, parent);
            role.gameObject.SetActive(false);
            girlList.Add(role);
        }

        /// <summary>
        /// D3 pads the index to three digits: a bridesmaid in Type_06 at index 2 gives
        /// wgphoto_006_BM_002_animator. Any other role ID yields an empty string.
        /// </summary>
        private string GetAnimatorName(GameRoleID id, WGPhotoType photoType, int roleIndex = 1)
        {
            switch (id)
            {
                case GameRoleID.Girl:
                    return "wgphoto_" + WGPhotoConfig.GetAnimationString(photoType) + "_girl_animator";
                case GameRoleID.Boy:
                    return "wgphoto_" + WGPhotoConfig.GetAnimationString(photoType) + "_boy_animator";
                case GameRoleID.Bridesmaid:
                    return "wgphoto_" + WGPhotoConfig.GetAnimationString(photoType) + "_BM_" + roleIndex.ToString("D3") + "_animator";
                case GameRoleID.Groomsman:
                    return "wgphoto_" + WGPhotoConfig.GetAnimationString(photoType) + "_GM_" + roleIndex.ToString("D3") + "_animator";
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the photographer from a fixed Boy role record with set clothes and hair rather
        /// than from the couple's data.
        /// </summary>
        private void LoadPhotoRole()
        {
            var db = new GameRoleDB();
            db.roleID = GameRoleID.Boy;
            db.CharacterDressDatas = new List<string> { "boy_top_001", "boy_bottom_001", "bridegroom_shoes_008" };
            db.CharacterHairDatas = new List<string> { "boy_hair_003_001" };
            m_PhotoRole = CoupleControl.CreateRoleEntity(db, m_CameramanRoot.transform, false);
            m_PhotoRole.Animation.SetAnimatorController("photographe_animator");
        }

        /// <summary>
        /// Moves the root in world space over 0.5 s without cancelling earlier tweens on it.
        /// </summary>
        public void ShowCameraman()
        {
            var endPos = new Vector3(0.41f, 0f, -1.38f);
            LeanTween.move(m_CameramanRoot, endPos, 0.5f);
        }

        public void HideCamreaman(bool animationEnable)
        {
            var endPos = new Vector3(-2.5f, 0f, -1.7f);
            // The animated path cancels running tweens first so a pending ShowCameraman move does
            // not fight this one. The instant path snaps into place and goes straight to the shoot
            // pose.
            if (animationEnable)
            {
                LeanTween.cancel(m_CameramanRoot);
                LeanTween.move(m_CameramanRoot, endPos, 0.5f);
            }
            else
            {
                m_CameramanRoot.transform.position = endPos;
                PlayShoot();
            }
        }

        public void PlayShoot()
        {
            // The scene animator and the photographer each start their own pose state, and the
            // photographer's clip length is written to the log.
            m_PhotoAnimation.Play("pose_02");
            m_PhotoRole.Animation.animator.Play("pose02");
            var time = m_PhotoRole.Animation.animator.GetClipLength("pose02", 0);
            Debug.LogError("PlayShoot = " + time);
        }

        /// <summary>
        /// Returns both animators to their first pose.
        /// </summary>
        public void PlayReady()
        {
            m_PhotoAnimation.Play("pose_01");
            m_PhotoRole.Animation.animator.Play("pose_01");
        }
    }
}
