/*
 * Runs the dance sequence once the wait on the interstitial ad call ends. In the debug result or
 * skip-dance modes it jumps straight to the ending. Otherwise it shows the dance UI, counts down,
 * starts the chosen music and an endless camera coroutine, and plays each dance step for its
 * animation length while advancing the progress bar. Both paths end by hiding the UI, stopping the
 * camera and dispatching the Dance step-complete signal.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game.Task;
using TabTale;
using UnityEngine;

namespace Game.Wedding
{
    public class WeddingDanceControl : GameView
    {
        [SerializeField]
        WeddingRoleControl m_RoleContrl;
        [SerializeField]
        WeddingCameraControl m_CameraControl;
        [SerializeField]
        Transform m_UIRoot;



        [Inject]
        public WeddingSceneData m_SceneData
        {
            get;
            set;
        }

        [Inject]
        public TaskRecordModel TaskModule { get; set; }

        WeddingDanceUIControl m_UIControl;

        public WeddingDanceUIControl UIControl
        {
            get
            {
                return m_UIControl;
            }
        }

        Coroutine m_CameraCoroutine;

        protected override void Start()
        {
            base.Start();

            // The UI is created here, so PlayAnimation relies on Start having run before Play.
            m_UIControl = WeddingDanceUIControl.Create(m_UIRoot);
        }

        public void Play()
        {
            StartCoroutine(PlayAnimation());
        }

        IEnumerator PlayAnimation()
        {
            yield return CocoMainController.AdsControl.showInterstitial(null);

            if (m_SceneData.weddingTest.InResultMode == true || m_SceneData.weddingTest.InSkipDanceMode == true)
            {
                // With the dance skipped, only two frames pass before the shared ending below.
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
            else
            {
                CocoAudio.StopBgMusic();

                m_UIControl.gameObject.SetActive(true);

                yield return m_UIControl.PlayCountdown();

                m_UIControl.ShowGuide();

                PlayBgMusic();

                CocoAudio.PlaySound("Sfx/Video 2/Dance/cheering-0.5");

                // Kept so that the ending can stop the endless camera loop. In the skip path it
                // stays null, which is why the ending checks it before stopping.
                m_CameraCoroutine = StartCoroutine(PlayCamera());

                var stepList = m_SceneData.danceStepList;
                for (int i = 0; i < stepList.Count; i++)
                {
                    var itemData = stepList[i];
                    m_RoleContrl.PlayAnimation(itemData);

                    // Read after PlayAnimation, so the length belongs to the step just started.
                    // The bar for step i gets the same duration the loop then waits.
                    var time = m_RoleContrl.AnimationLength;
                    m_UIControl.Process.Play(i, time, 0);

                    yield return new WaitForSeconds(m_RoleContrl.AnimationLength);
                }
            }

            m_UIControl.gameObject.SetActive(false);

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            if (m_CameraCoroutine != null)
                StopCoroutine(m_CameraCoroutine);

            m_CameraControl.Stop();

            CocoAudio.PlaySound("Sfx/Video 2/Dance/dance_end_cheering-0.28");

            WeddingSignals.StepCompleteSingal.Dispatch(WeddingSceneStep.Dance);
        }

        void PlayBgMusic()
        {
            GameSoundControl.Instance.ResetVolume();

            // Only DJ indices 1 to 3 pick a track. With any other value no dance music plays,
            // since StopBgMusic ran earlier, yet the volume calls still run.
            switch (TaskModule.CurSelectTask.WeddingData.index_DJ)
            {
                case 1:
                    CocoAudio.PlayBgMusic("bgm/dance_music_1");
                    break;
                case 2:
                    CocoAudio.PlayBgMusic("bgm/dance_music_2");
                    break;
                case 3:
                    CocoAudio.PlayBgMusic("bgm/dance_music_3");
                    break;
            }

            GameSoundControl.Instance.PlayDown(0, 0.7f, 1.8f);
        }

        IEnumerator PlayCamera()
        {
            var cameraData = new WeddingCameraConfigData(m_SceneData.stepType, m_SceneData.dancerIndex);

            // Alternates without end between a random close-up clip and a random wide clip,
            // waiting for each to finish; only the StopCoroutine call in PlayAnimation ends it.
            while (true)
            {
                yield return m_CameraControl.WaitForPlay(cameraData.GetRandomCloseAnimationName());
                yield return m_CameraControl.WaitForPlay(cameraData.GetAnimationName(cameraData.RandomIndex));
            }
        }
    }
}
