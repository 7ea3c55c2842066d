/*
 * Stages the couple and a cake for the rock-paper-scissors result and plays the draw, left-win or
 * right-win sequence. Start places both roles from CoupleControl, gives them cake animator
 * controllers and face masks, then reads clip lengths to time when a face mask turns visible.
 * PlayResult is the entry the scene manager waits on. Each sequence starts animations, schedules
 * sounds and effects with LeanTween delays and waits on clip lengths. It ends with the cake hidden
 * and any face mask cleared. OnDestroy puts the role entities back at unit scale and the origin.
 */
using System.Collections;
using ZenmeNia;
using TabTale;
using UnityEngine;

namespace Game.WeddingGame
{
    public class WGGRoleControl : GameView
    {
        [SerializeField]
        private Transform m_RolePalace;
        [SerializeField]
        private Transform m_CakeRoot;
        [SerializeField]
        private Animator m_CakeAnimator;
        [SerializeField]
        private Animation m_CakeEatAnimation; 
        [SerializeField]
        private GameObject m_GirlMask;
        [SerializeField]
        private GameObject m_BoyMask;
        /// <summary>
        /// Left is the boy and right is the girl, as InitRole assigns them.
        /// </summary>
        private TallenorRoleEntity m_LeftRole;
        private TallenorRoleEntity m_RightRole;
        private Material m_GirlFace;
        private Material m_BoyFace;

        /// <summary>
        /// Delays in seconds before the girl's or boy's face mask appears; both stay 0 unless
        /// InitMaskEvent finds the matching clip.
        /// </summary>
        private float maskLength_Left=0f;

        private float maskLength_Right=0f;

        private float fadeout_time = 0.1f;

        [Inject]
        public GameCoupleControl CoupleControl { get; set; }

        protected override void Start()
        {
            base.Start();

            InitRole();

        }

        /// <summary>
        /// The roles come from CoupleControl rather than from this view, so their scale and
        /// position are reset here instead of keeping the 1.3 scale and stage point set in
        /// InitRole.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            m_LeftRole.transform.localScale = Vector3.one;
            m_RightRole.transform.localScale = Vector3.one;
            m_LeftRole.transform.position = Vector3.zero;
            m_RightRole.transform.position = Vector3.zero;
        }

        private void InitRole()
        {
            m_RightRole = CoupleControl.Girl;
            // The palace supplies the rotation here; the position is overwritten below with a
            // fixed stage point.
            m_RightRole.transform.SetPositionAndRotation(m_RolePalace.position, m_RolePalace.rotation);
            m_RightRole.gameObject.SetActive(true);
            m_RightRole.Dress.RebindModelBone(m_GirlMask);
            m_RightRole.Animation.SetAnimatorController("cake_girl_animator");
            m_LeftRole = CoupleControl.Boy;
            m_LeftRole.transform.SetPositionAndRotation(m_RolePalace.position, m_RolePalace.rotation);
            m_LeftRole.gameObject.SetActive(true);
            m_LeftRole.Dress.RebindModelBone(m_BoyMask);
            m_LeftRole.Animation.SetAnimatorController("cake_boy_animator");
            // Renderer.material gives each renderer its own material instance, so later colour
            // changes affect only these face masks.
            m_GirlFace = m_GirlMask.GetComponentInChildren<SkinnedMeshRenderer>().material;
            m_BoyFace = m_BoyMask.GetComponentInChildren<SkinnedMeshRenderer>().material;

            m_RightRole.transform.position = new Vector3(0f, -0.24f, 1.49f);
            m_LeftRole.transform.position = new Vector3(0f, -0.24f, 1.49f);

            m_LeftRole.transform.localScale = Vector3.one*1.3f;
            m_RightRole.transform.localScale = Vector3.one*1.3f;

            m_CakeRoot.position = new Vector3(0f, -0.24f, 1.49f);
            m_CakeRoot.localScale = Vector3.one*1.3f;

            // Must come after the face materials are fetched above, since it clears their colour.
            InitMaskEvent();
        }

        /// <summary>
        /// Waits for the matching sequence and then pauses 0.2, 0.8 or 1.3 seconds; a value outside
        /// the three cases ends at once with no animation.
        /// </summary>
        public IEnumerator PlayResult(WGGuessingResult result)
        {
            switch (result)
            {
                case WGGuessingResult.Draw:
                    yield return PlayDraw();
                    yield return new WaitForSeconds(0.2f);
                    yield break;
                case WGGuessingResult.Left:
                    yield return PlayLeftWin();
                    yield return new WaitForSeconds(0.8f);
                    yield break;
                case WGGuessingResult.Right:
                    yield return PlayRightWin();
                    yield return new WaitForSeconds(1.3f);
                    yield break;
            }
        }

        private IEnumerator PlayDraw()
        {
            TallenorLoad.Instantiate("guessing_draw_effect", transform, TallenorLoad.TransStayOption.Local);
            TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/rock_paper_sccisors_draw", false);
            m_LeftRole.Animation.animator.Play("game_eatcake");
            m_RightRole.Animation.animator.Play("game_eatcake");
            m_CakeEatAnimation.gameObject.SetActive(true);
            m_CakeEatAnimation.Play();

            // This call is not tied to any object, so the sound fires 3.7 seconds in whatever the
            // wait below does.
            LeanTween.delayedCall(3.7f, () =>
            {
                TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/eat-0.55", false);
            });
            yield return new WaitForSeconds(m_CakeEatAnimation.clip.length);
            m_CakeEatAnimation.gameObject.SetActive(false);
        }

        private IEnumerator PlayLeftWin() {

            TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/win-0.9", false);
            m_LeftRole.Animation.animator.Play("game_cake_win");

            // The right role's lose state is played through WaitForPlay and yielded on, so the
            // cake clip only starts after that wait completes.
            yield return m_RightRole.Animation.animator.WaitForPlay("game_cake_lose");
            m_CakeAnimator.gameObject.SetActive(true);
            m_CakeAnimator.Play("game_cake_02", 0, 0);
            m_LeftRole.Animation.animator.Play("game_cake_02");
            m_RightRole.Animation.animator.Play("game_cake_02");

            LeanTween.delayedCall(0.5f, () =>
            {
                TallenorLoad.Instantiate("guessing_effect_left", transform, TallenorLoad.TransStayOption.Local);
            });

            // The girl's mask becomes visible maskLength_Right seconds in, and the lick sound
            // follows 1.5 seconds after that.
            LeanTween.delayedCall(maskLength_Right, ()=>
            {
                m_GirlFace.color = Color.white;
                TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/throw_cake-0.15", false);
            });

            LeanTween.delayedCall(maskLength_Right + 1.5f, () =>
            {
                TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/lick_cake-0.16", false);
            });

            // Stops waiting 1.2 seconds before the clip ends so the fade runs inside the clip; for
            // a 4 second clip the wait is 2.8 seconds.
            float time = m_RightRole.Animation.animator.GetClipLength("game_cake_02");
            yield return new WaitForSeconds(time- 1.2f);
            yield return PlayFaceFadeOut(m_GirlFace);
            m_CakeAnimator.gameObject.SetActive(false);
            m_GirlFace.color = Color.clear;
        }

        /// <summary>
        /// Mirrors PlayLeftWin with the roles swapped, using game_cake_01, the boy's mask and
        /// maskLength_Left. It stops waiting one second before the clip ends instead of 1.2.
        /// </summary>
        private IEnumerator PlayRightWin()
        {
            TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/win-0.9", false);
            m_LeftRole.Animation.animator.Play("game_cake_lose");
            yield return m_RightRole.Animation.animator.WaitForPlay("game_cake_win");
            m_CakeAnimator.gameObject.SetActive(true);
            m_CakeAnimator.Play("game_cake_01", 0, 0);
            m_LeftRole.Animation.animator.Play("game_cake_01");
            m_RightRole.Animation.animator.Play("game_cake_01");

            LeanTween.delayedCall(0.5f, () =>
            {
                TallenorLoad.Instantiate("guessing_effect_right", transform, TallenorLoad.TransStayOption.Local);
            });

            LeanTween.delayedCall(maskLength_Left, () =>
            {
                m_BoyFace.color = Color.white;
                TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/throw_cake-0.15", false);
            });

            LeanTween.delayedCall(maskLength_Left + 1.5f, () =>
            {
                TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/lick_cake-0.16", false);
            });

            float time = m_LeftRole.Animation.animator.GetClipLength("game_cake_01");
            yield return new WaitForSeconds(time- 1);
            yield return PlayFaceFadeOut(m_BoyFace);
            m_CakeAnimator.gameObject.SetActive(false);
            m_BoyFace.color = Color.clear;
        }



        /// <summary>
        /// Starts both masks transparent, then scans the clips in the right role's controller.
        /// game_cake_01 sets the boy's delay to 31/90 of its length and game_cake_02 sets the
        /// girl's to 25/90. For a 3 second game_cake_01 the boy's delay is about 1.03 seconds.
        /// </summary>
        private void InitMaskEvent() {

            m_GirlFace.color = Color.clear;
            m_BoyFace.color = Color.clear;
            AnimationClip[] Anims = m_RightRole.Animation.animator.runtimeAnimatorController.animationClips;

            for (int i = 0; i < Anims.Length; i++)
            {
                AnimationClip newClip = Anims[i];
                if (newClip.name == "game_cake_01")
                {
                    maskLength_Left = 31.0f / 90.0f * newClip.length;
                }
                else if (newClip.name == "game_cake_02")
                {
                    maskLength_Right = 25.0f / 90.0f * newClip.length;
                }

            }
        }

        /// <summary>
        /// Keeps the colour white and tweens only alpha from 1 to 0 over fadeout_time. The
        /// coroutine waits the same time, so callers resume once the fade is done.
        /// </summary>
        private IEnumerator PlayFaceFadeOut(Material mat) {

            TallenorAudio.PlaySound("Sfx/Minigames/Rock Paper Sccisors/player_turn_animation-0.19", false);
            LeanTween.value(gameObject, (float percent) => { mat.color = new Color(1f, 1f, 1f, percent); }, 1f, 0f, fadeout_time);
            yield return new WaitForSeconds(fadeout_time);
        }

    }
}
