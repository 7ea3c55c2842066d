/*
 * Runs the bouquet minigame scene. Start wires the tap button, hides the result and finish UI,
 * reads the level's timing config and loads the roles. When the wedding loading-finished signal
 * fires, IEPlayGame plays the countdown and starts the throw. Partway through, it slows
 * Time.timeScale to 0.1 and shows the tap button, while PlayShoot takes a snapshot at a random
 * moment. A tap or a timeout calls SetPlayResult, which restores the time scale, stores the grade
 * and picks the catcher. The catch, a Good or Bad badge and the card editor follow. OK in the
 * editor saves and leaves the scene. m_InWaitResult allows only one result, and m_InBack allows
 * only one save.
 */
using UnityEngine.UI;
using UnityEngine;
using Game.Wedding;
using System.Collections;
using Game.SaveModule;
using ZenmeNia;

using strange.extensions.signal.impl;
using TabTale;
using LitJson;
using System.Collections.Generic;

namespace Game.WeddingGame
{
    public class WGFlowerSceneManager : GameGenericSceneBase
    {
        [Inject]
        public GameSaveModule SaveModule { get; set; }
        [Inject]
        public WeddingSceneData m_SceneData { get; set; }

        [SerializeField]
        private WGFlowerRoleControl m_RoleControl = null;
        [SerializeField]
        private WGCardMakerControl m_CardMakerControl = null;

        [SerializeField]
        private GameCountdownControl m_Countdown = null;

        [SerializeField]
        private WGFlowerPlayButton m_PlayButton = null;

        [SerializeField]
        private CocoUINormalButton m_FinishButton = null;

        [SerializeField]
        private GameObject m_Good = null;
        [SerializeField]
        private GameObject m_Bad = null;

        private bool m_RoleLoaded = false;
        /// <summary>
        /// The music track is chosen once, then replayed on every later call.
        /// </summary>
        string m_BgMusic = string.Empty;

        private GameObject m_PlayButtonRoot;

        private FlowerResult m_Result;

        /// <summary>
        /// Set while the tap button is waiting. It allows exactly one result to be accepted.
        /// </summary>
        private bool m_InWaitResult = false;
        private GLDFlowerItemData m_GLDItemData;

        protected override void AddListeners()
        {
            base.AddListeners();

            WeddingSignals.WiddingLoadingFinishSingal.AddListener(OnGameStart);
            // Detaches OnLoadingStart from loadStartSignal, so this scene does not react to that
            // signal.
            loadStartSignal.RemoveListener(OnLoadingStart);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            WeddingSignals.WiddingLoadingFinishSingal.RemoveListener(OnGameStart);
        }

        protected override void PlaySceneBgMusic()
        {
            if(string.IsNullOrEmpty(m_BgMusic))
            {
                string[] m_BgArray = new string[] { "bgm/music_walkingdowntheaisle_1.19", "bgm/music_walkingdowntheaisle2_1.19" };
                // Random.Range with integers excludes the upper bound, so index 0 or 1 is picked.
                m_BgMusic = m_BgArray[UnityEngine.Random.Range(0, m_BgArray.Length)];
            }

            CocoAudio.PlayBgMusic(m_BgMusic);
            GameSoundControl.Instance.PlayDown();
        }

        protected override void Start()
        {
            base.Start();

            // The root is cached because the button deactivates its own parent when it is tapped
            // or times out.
            m_PlayButtonRoot = m_PlayButton.transform.parent.gameObject;
            m_PlayButton.OnClickAction = SetPlayResult;
            m_PlayButtonRoot.SetActive(false);
            m_FinishButton.gameObject.SetActive(false);

            m_GLDItemData = GLDFlowerConfigData.GetItemData(SaveModule.LevelData.LevelNum);

            m_Good.SetActive(false);
            m_Bad.SetActive(false);

            // m_RoleLoaded makes LoadRole run only once, whichever of Start or OnGameStart gets
            // here first.
            if (!m_RoleLoaded)
            {
                m_RoleControl.LoadRole();
                m_RoleLoaded = true;
            }

            m_CardMakerControl.SetCardEdit(m_SceneData.cardEditManager);
        }

        private void OnGameStart()
        {
            if (!m_RoleLoaded)
            {
                m_RoleControl.LoadRole();
                m_RoleLoaded = true;
            }
            StartCoroutine(IEPlayGame());
            PlaySceneBgMusic();
        }

        private IEnumerator IEPlayGame()
        {
            m_PlayButton.SetTime(m_GLDItemData.buttonTime);
            m_Countdown.SetStayTime(m_GLDItemData.minTime);
            yield return m_Countdown.Play();
            CocoAudio.PlaySound("Sfx/Minigames/Flowers/cheering_and_clapps");

            var startTime = System.DateTime.Now;
            // The tap button appears after this delay, while PlayReady is still running.
            LeanTween.delayedCall(gameObject, 1.8333334f, ShowFlowerButton);
            StartCoroutine(PlayShoot());
            yield return m_RoleControl.PlayReady();
            var time = System.DateTime.Now - startTime;
            Debug.LogError(time.Seconds);
            // The player did not tap before the throw ended, so the result falls back to Good. A
            // result is needed here because PlayEnd reads the catcher that SetPlayResult chooses.
            if (m_InWaitResult)
            {
                SetPlayResult(FlowerResult.Good);
            }

            yield return m_RoleControl.PlayEnd();

            // A Perfect result shows m_Good and any other result shows m_Bad. The badge pops from
            // 0.7 to full size.
            GameObject showObj = m_Result == FlowerResult.Perfect ? m_Good : m_Bad;
            showObj.transform.localScale = Vector3.one * 0.7f;
            showObj.SetActive(true);
            LeanTween.scale(showObj, Vector3.one, 0.5f).setEaseInOutBack();

            yield return new WaitForSeconds(4.5f);
            m_CardMakerControl.CardManager.SetGameState();
            m_CardMakerControl.ShowEditManager();

            // Pressing OK in the card editor routes to OnBackButtonClick, which saves once and
            // leaves.
            m_SceneData.cardEditManager.OnOKAction = OnBackButtonClick;
        }

        private void ShowFlowerButton()
        {
            // Slows the scene to a tenth of its speed while the player aims. The button's own
            // tweens and waits use real time, so the ring still shrinks at normal speed.
            Time.timeScale = 0.1f;
            m_PlayButtonRoot.SetActive(true);
            // Places the button at a random integer offset, x in [-300, 300) and y in [-200, 200).
            m_PlayButtonRoot.transform.localPosition = new Vector3(Random.Range(-300, 300), Random.Range(-200, 200), 0);
            m_InWaitResult = true;
            // If the ring runs out unanswered, this callback restores normal speed.
            StartCoroutine(m_PlayButton.PlayAnimation(()=>{ Time.timeScale = 1f; }));
        }

        private void SetPlayResult(FlowerResult result)
        {
            // Ignores a late tap once the timeout fallback or an earlier tap has already set the
            // result.
            if (!m_InWaitResult) return;

            Time.timeScale = 1;

            m_Result = result;
            m_RoleControl.SetResule(result);
            m_InWaitResult = false;
            m_PlayButtonRoot.gameObject.SetActive(false);
        }

        private void OnFinishClick(CocoUINormalButton button)
        {
            OnBackButtonClick();
        }
        private bool m_InBack = false;
        protected override void OnBackButtonClick()
        {
            // Guards against a second save and signal dispatch if OK or back is pressed again.
            if (m_InBack)
            {
                return;
            }
            m_InBack = true;
            SaveAndBack();
        }

        private void SaveAndBack()
        {
            // Touch is disabled before saving so no further input arrives while the card texture
            // is stored and the finish signal goes out.
            CocoMainController.Instance.TouchEnable = false;
            m_SceneData.cardItem.SaveTexture();
            SaveModule.WeddingResultData.cardData = m_SceneData.cardItem.m_SaveData;
            WeddingSignals.WiddingGameFinishSingal.Dispatch();
        }


        private IEnumerator PlayShoot()
        {
            // Reads a JSON float array from the flower_time text resource and waits for one of its
            // values before taking the snapshot.
            var timeData = JsonMapper.ToObject<float[]>(Resources.Load<TextAsset>("flower_time").text);
            float time = timeData.GetRandomItem();

            yield return new WaitForSeconds(time);
            yield return m_CardMakerControl.Play();
        }
    }
}
