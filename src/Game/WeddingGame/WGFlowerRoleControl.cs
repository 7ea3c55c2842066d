/*
 * Stages the bouquet toss between the bride, a designer and four bridesmaids. LoadRole places the
 * roles and must run first. It reuses the bridesmaids of a WeddingRoleControl when one exists and
 * otherwise creates random ones. The toss can run in one go through PlayFlower, or in steps:
 * PlayReady, then SetResule, then PlayEnd, so a caller can decide the winner while the bouquet is
 * in the air. In both cases the winner is the designer on Perfect and a random bridesmaid
 * otherwise. m_End's parent moves to the winner so the throw lands there. m_InPlay is set while a
 * toss runs, and PlayFlower ignores calls during that time.
 */
using ZenmeNia;
using Game.Wedding;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;

namespace Game.WeddingGame
{
    public class WGFlowerRoleControl : GameView
    {
        [SerializeField]
        private WGFlowerControl m_Flower = null;
        [Inject]
        public GameCoupleControl CoupleControl { get; set; }
        [Inject]
        public Task.TaskRecordModel TaskModule { get; set; }
        [SerializeField]
        private Transform m_MainPalace = null;
        [SerializeField]
        private Transform m_DesignPalace = null;
        [SerializeField]
        private Transform[] m_RolePalace = null;

        private CocoRoleEntity m_Girl;
        private CocoRoleEntity m_Designer;
        private List<CocoRoleEntity> girlList;

        [SerializeField]
        private Transform m_End = null;

        /// <summary>
        /// Catcher of the bouquet. It must be set by SetResule or Play before the catch step reads
        /// it.
        /// </summary>
        private CocoRoleEntity m_WinRole;

        private bool m_InPlay = false;
        private DateTime m_ShootTime;

        public void LoadRole()
        {
            m_Flower.LoadFlower(TaskModule.CurSelectTask.BouquetIndex);

            girlList = new List<CocoRoleEntity>();
            CoupleControl.Girl.gameObject.SetActive(true);
            CoupleControl.Boy.gameObject.SetActive(false);
            m_Girl = CoupleControl.Girl;
            m_Girl.transform.SetPositionAndRotation(m_MainPalace.position, m_MainPalace.rotation);
            m_Girl.gameObject.SetActive(true);
            m_Girl.Animation.SetAnimatorController("girl_flower_animator");


            m_Designer = CoupleControl.CreateOtherRole(GameRoleID.Designer, m_DesignPalace);
            m_Designer.Animation.SetAnimatorController("designer_flower_animator");

            var weddingRoleControl = FindObjectOfType<WeddingRoleControl>();
            if (weddingRoleControl != null)
            {
                // i runs 1 to 4 so it can name the animator directly (i = 2 gives
                // "BM002_flower_animator"), while i - 1 indexes the spawn points and roles. Both
                // arrays need at least four entries.
                for (int i = 1; i <= 4; i++)
                {
                    var point = m_RolePalace[i - 1];
                    var girlRole = weddingRoleControl.girlList[i - 1];

                    girlRole.transform.SetPositionAndRotation(point.position, point.rotation);
                    girlRole.gameObject.SetActive(true);
                    girlRole.Animation.SetAnimatorController(string.Format("BM{0:D3}_flower_animator", i));
                    girlList.Add(girlRole);
                }
            }
            else
            {
                for (int i = 1; i <= 4; i++)
                {
                    var point = m_RolePalace[i - 1];
                    CocoRoleEntity girl = CoupleControl.CreateRanomRoleEntity(GameRoleID.Bridesmaid, point);
                    girl.Animation.SetAnimatorController(string.Format("BM{0:D3}_flower_animator", i));
                    girlList.Add(girl);
                }
            }
        }

        public void PlayFlower(FlowerResult result,Action finishAction)
        {
            // Drops the request while a sequence is running, so two tosses never overlap.
            if (m_InPlay) return;
            StartCoroutine(Play(result, finishAction));
        }

        public void SetResule(FlowerResult result)
        {
            // The designer is not in girlList, so only a Perfect result makes the designer the
            // winner. Random.Range with integers excludes its upper bound, so every bridesmaid
            // index can be picked.
            m_WinRole = result == FlowerResult.Perfect ? m_Designer : girlList[UnityEngine.Random.Range(0, girlList.Count)];
            // Moving m_End's parent to the winner's transform makes the throw target follow the
            // chosen catcher.
            m_End.parent.SetPositionAndRotation(m_WinRole.transform.position, m_WinRole.transform.rotation);
        }

        public void PlayStandby()
        {

        }

        public IEnumerator PlayReady()
        {
            // This flag is cleared only at the end of PlayEnd, so PlayFlower stays blocked between
            // the two steps.
            m_InPlay = true;
            m_Flower.Init();
            m_Girl.Animation.Play("flower_throw");
            LeanTween.delayedCall(2, () =>
            {
                CocoAudio.PlaySound("Sfx/Minigames/Flowers/throw_flowers");
            });
            yield return m_Flower.FlowerAnimator.WaitForPlay("flower");

        }

        public IEnumerator PlayEnd()
        {
            // PlayThrow's returned value sets the wait. The reactions start 0.6 s before that
            // value runs out, and the 0.6 s wait further down brings the sequence to the attach
            // step.
            yield return new WaitForSeconds(m_Flower.PlayThrow(m_End) - 0.6f);

            m_WinRole.Animation.Play("flower_win");
            foreach(var girl in girlList)
            {
                if(girl != m_WinRole)
                {
                    girl.Animation.Play("flower_out");
                }
            }
            // The designer is kept outside girlList and needs a separate check.
            if (m_Designer != m_WinRole)
            {
                m_Designer.Animation.Play("flower_out");
            }

            yield return new WaitForSeconds(0.6f);

            // Attaches the bouquet to the winner's right-hand bone once the catch animation is
            // under way.
            m_Flower.SetEnd(m_WinRole.Body.GetBone(CocoRoleBoneID.Hand_Right));
            CocoAudio.PlaySound("Sfx/Minigames/Flowers/catch_flowers");
            CocoAudio.PlaySound("Sfx/Minigames/Flowers/cheering_and_clapps");
            m_InPlay = false;
        }
        private IEnumerator Play(FlowerResult result, Action finishAction)
        {
            m_InPlay = true;
            m_WinRole = result == FlowerResult.Perfect ? m_Designer : girlList[UnityEngine.Random.Range(0, girlList.Count)];

            m_End.parent.SetPositionAndRotation(m_WinRole.transform.position, m_WinRole.transform.rotation);

            m_Flower.Init();
            m_Girl.Animation.Play("flower_throw");
            // Runs alongside the throw, so one or two onlookers jump while the bouquet flies.
            StartCoroutine(PlayoneyJump());
            yield return m_Flower.FlowerAnimator.WaitForPlay("flower");

            yield return new WaitForSeconds(m_Flower.PlayThrow(m_End) - 0.6f);

            m_WinRole.Animation.Play("flower_win");
            foreach (var girl in girlList)
            {
                if (girl != m_WinRole)
                {
                    girl.Animation.Play("flower_out");
                }
            }
            if (m_Designer != m_WinRole)
            {
                m_Designer.Animation.Play("flower_out");
            }
            yield return new WaitForSeconds(0.6f);
            m_Flower.SetEnd(m_WinRole.Body.GetBone(CocoRoleBoneID.Hand_Right));

            m_InPlay = false;
            // finishAction runs only after m_InPlay is cleared, so the callback can start another
            // toss at once.
            Debug.LogError("Play");
            if (finishAction != null)
            {
                finishAction();
            }
        }

        private IEnumerator PlayoneyJump()
        {
            // Waits a fixed delay before picking and starting the onlookers' jump.
            yield return new WaitForSeconds(1.2333333f);

            var jumpList = GetJumpList();
            foreach(var girl in jumpList)
            {
                girl.Animation.animator.Play("flower_out_jump");
            }
        }

        private List<CocoRoleEntity> GetJumpList()
        {
            // Copies the list so that adding the designer leaves girlList unchanged. With four
            // bridesmaids this builds a pool of five.
            List<CocoRoleEntity> list = new List<CocoRoleEntity>(girlList.ToArray());
            list.Add(m_Designer);

            CocoRandomIdGenerator generator = new CocoRandomIdGenerator(list.Count);

            // The integer form of Random.Range excludes 3, so one or two jumpers are picked.
            int randCount = UnityEngine.Random.Range(1, 3);
            List<CocoRoleEntity> jumplist = new List<CocoRoleEntity>();

            for (int i = 0; i < randCount; i++)
            {
                jumplist.Add(list[generator.RandomId]);
            }
            return jumplist;
        }
    }
}
