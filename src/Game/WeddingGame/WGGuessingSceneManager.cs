/*
 * Runs one rock-paper-scissors round in the wedding scene and then hands off to card editing. When
 * loading finishes, the scene shows the choice buttons and starts music. The player's choice
 * becomes the right-hand type and a random type becomes the left-hand one. Play then steps through
 * the reveal, the result image, the timed card capture in PlayShoot and the couple's animation in
 * WGGRoleControl. After that the card editor opens, and its OK action or the complete button goes
 * through OnBackButtonClick to save the card and signal the end of the game. Players who have
 * finished the FTUE see a one-time click guide.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using Game.Common;
using Game.FTUE;
using Game.SaveModule;
using Game.Wedding;
using LitJson;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

namespace Game.WeddingGame
{
    public class WGGuessingSceneManager : GameGenericSceneBase
    {

        [SerializeField]
        private WGGPlayButton m_PlayButton;
        [SerializeField]
        private WGGPlayButton m_ButtonRandom;
        [SerializeField]
        private GameObject m_ButtonRoot;
        [SerializeField]
        private WGGRoleControl m_RoleControl;
        [SerializeField]
        private WGCardMakerControl m_CardMaker;
        [SerializeField]
        private GameUIScaleButton m_CompleteButton;
        [SerializeField]
        private GameObject m_LeftPalace;
        [SerializeField]
        private GameObject m_RightPalace;
        [SerializeField]
        private GameObject m_IamgeDraw;
        [SerializeField]
        private GameObject m_ImageWin;
        [SerializeField]
        private GameObject m_Tittle;

        private WGGuessingType m_LeftType;
        private WGGuessingType m_RightType;
        private GameObject  m_SelectButton;
        private bool m_InPlay = false;
        private bool m_InBack = false;

        private string m_BgMusic = string.Empty;

        private SimpleClickGuide _clickGuide;
        private bool _isClickedGuessing = false;
        [SerializeField]
        private Transform _targetTrans;

        [Inject]
        public FTUEStorySignal FTUEStorySignal { get; set; }

        [Inject]
        public WeddingSceneData m_SceneData { get; set; }

        [Inject]
        public GameSaveModule SaveModule { get; set; }

        /// <summary>
        /// base.AddListeners runs first, so detaching OnLoadingStart from loadStartSignal comes
        /// after any registration the base makes.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            WeddingSignals.WiddingLoadingFinishSingal.AddListener(OnGameStart);
            this.loadStartSignal.RemoveListener(this.OnLoadingStart);
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            WeddingSignals.WiddingLoadingFinishSingal.RemoveListener(OnGameStart);
        }

        protected override void PlaySceneBgMusic()
        {
            // Picks one of the two tracks only on the first call and keeps it, so later calls
            // replay the same track.
            if (string.IsNullOrEmpty(m_BgMusic))
            {
                string[] arr = new string[] { "bgm/music_walkingdowntheaisle_1.19", "bgm/music_walkingdowntheaisle2_1.19" };
                m_BgMusic = arr[UnityEngine.Random.Range(0, arr.Length)];
            }
            TallenorAudio.PlayBgMusic(m_BgMusic);
            GameSoundControl.Instance.PlayDown(0, 0.7f, 1.8f);
        }

        protected override void Start()
        {
            base.Start();
            InitButtons();
            m_CardMaker.SetCardEdit(m_SceneData.cardEditManager);
        }

        private void OnGameStart() {
            ShowUI();
   
            PlaySceneBgMusic();
        }

        private void OnFinishClick(TallenorUINormalButton button) {
            OnBackButtonClick();
        }

        private void InitButtons()
        {
            m_CompleteButton.gameObject.SetActive(false);
            m_CompleteButton.OnClickEvent += OnFinishClick;

            // -133 is the hidden local Y of the button row; ShowUI slides it to 133 and HideUI
            // slides it back.
            m_ButtonRoot.transform.SetLocal_Y(-133);
            m_Tittle.gameObject.SetActive(false);
            WGGuessingItemButtom[] array = m_ButtonRoot.GetComponentsInChildren<WGGuessingItemButtom>();
            foreach (var item in array)
            {
                item.OnClickAction += OnButtonClick;
            }
        }

        private void OnButtonClick(WGGuessingItemButtom button)
        {
            // Ignores clicks once Play has set m_InPlay. The player's pick becomes the right-hand
            // side and the left-hand side is random.
            if (m_InPlay) return;
            m_RightType = button.ButtonData;
            m_LeftType = GetRandomType();
            
            m_SelectButton = button.gameObject;
            HideUI();
            StartCoroutine(Play());

            // FTUE
            FTUEStorySignal.Dispatch(FtueStoryStep.Non);
            _isClickedGuessing = true;
            HideGuide();
        }

        private void ShowUI()
        {
            if (m_SelectButton != null)
            {
                m_SelectButton.transform.localScale = Vector3.one;
                m_SelectButton.SetActive(true);
            }

            // Cancelling first stops a running hide tween from competing with this move; ShowGuide
            // runs only once the row is in place.
            LeanTween.cancel(m_ButtonRoot);
            LeanTween.moveLocalY(m_ButtonRoot, 133, 0.3f).setOnComplete(ShowGuide);
            StartCoroutine(ShowTittle());
        }

        /// <summary>
        /// The title pops from 0.6 to full scale, stays for 1.6 seconds, then slides up to local Y
        /// 500. The FTUE story step is sent afterwards only if the FTUE is unfinished and no round
        /// has started.
        /// </summary>
        private IEnumerator ShowTittle() {
            yield return new WaitForSeconds(0.3f);
            m_Tittle.transform.localScale = Vector3.one*0.6f;
            m_Tittle.gameObject.SetActive(true);
            LeanTween.scale(m_Tittle, Vector3.one, 0.6f).setEaseInOutBack();
            yield return new WaitForSeconds(1.6f);
            LeanTween.moveLocalY(m_Tittle,500, 0.4f);
            if (!roleStateModel.IsFtueFinished && !m_InPlay)
                FTUEStorySignal.Dispatch(FtueStoryStep.FtueStory_guessing);
        }

        private void HideUI()
        {
            LeanTween.cancel(m_ButtonRoot);
            LeanTween.moveLocalY(m_ButtonRoot, -133, 0.3f);
        }

        /// <summary>
        /// Timeline after a pick: 0.2 seconds, then the random button appears; 0.3 seconds, then it
        /// rolls to m_LeftType; 0.5 seconds, then both buttons hide and the result is decided.
        /// </summary>
        private IEnumerator Play()
        {
            m_InPlay = true;
            m_SelectButton.gameObject.SetActive(false);
            m_SelectButton.transform.localScale = Vector3.one;
            m_PlayButton.gameObject.SetActive(true);
            m_PlayButton.SetSprite(m_RightType);
            m_PlayButton.Move(m_SelectButton.transform);

            yield return new WaitForSeconds(0.2f);
            m_ButtonRandom.Show();

            yield return new WaitForSeconds(0.3f);

            yield return m_ButtonRandom.PlayRandom(m_LeftType);
            yield return new WaitForSeconds(0.5f);

            m_PlayButton.Hide();
            m_ButtonRandom.Hide();

            var result = GetResult();

            // Started without waiting, so the capture timing in PlayShoot runs alongside the
            // result image and the role animation.
            this.StartCoroutine(PlayShoot(result));

            PlayResultUI(result);
            yield return m_RoleControl.PlayResult(result);

            m_CardMaker.CardManager.SetGameState();
            m_CardMaker.ShowEditManager();
            // From here the card editor's OK leads to the same save path as the complete button.
            m_SceneData.cardEditManager.OnOKAction = this.OnBackButtonClick;
        }

        WGGuessingType GetRandomType()
        {
            WGGuessingType[] array = new WGGuessingType[] { WGGuessingType.Scissors, WGGuessingType.Rock, WGGuessingType.Paper };
            // Random.Range with int arguments excludes the upper bound, so the index is 0, 1 or 2
            // and each type is equally likely.
            return array[Random.Range(0, 3)];
        }

        void PlayResultUI(WGGuessingResult result)
        {
            GameObject temp;
            switch (result)
            {
                case WGGuessingResult.Draw:
                    temp = m_IamgeDraw;
                    break;
                case WGGuessingResult.Left:
                    temp = m_ImageWin;
                    temp.transform.position = m_LeftPalace.transform.position;
                    break;
                // Right, and any other value, puts the win image over the right palace.
                default:
                    temp = m_ImageWin;
                    temp.transform.position = m_RightPalace.transform.position;
                    break;
            }
            temp.transform.localScale = Vector3.one * 0.7f;
            temp.SetActive(true);
            LeanTween.scale(temp,Vector3.one,0.3f).setEaseInOutBack();

            // Registered on this object; 0.5 seconds after showing, it hides both images whichever
            // one was shown.
            LeanTween.delayedCall(gameObject, 0.5f, () => 
            {
                m_IamgeDraw.gameObject.SetActive(false);
                m_ImageWin.gameObject.SetActive(false);
            });
        }

        private WGGuessingResult GetResult()
        {
            // Left wins with scissors over paper, paper over rock and rock over scissors; && binds
            // tighter than ||, so each pair is tested as a unit. Left Rock against right Scissors
            // gives Left, while left Rock against right Paper falls through to Right.
            if (m_LeftType == m_RightType) return WGGuessingResult.Draw;
            if (m_LeftType == WGGuessingType.Scissors && m_RightType == WGGuessingType.Paper ||
                m_LeftType == WGGuessingType.Paper && m_RightType == WGGuessingType.Rock ||
                m_LeftType == WGGuessingType.Rock && m_RightType == WGGuessingType.Scissors
                ) return WGGuessingResult.Left;
            return WGGuessingResult.Right;
        }

        IEnumerator PlayShoot(WGGuessingResult result)
        {
            int index = 0;
            // Parses guessing_time as a JSON array of float arrays on every call. Row 0 is for a
            // left win, 1 for a draw and 2 for a right win. One value is picked at random from the
            // row as the delay before m_CardMaker.Play.
            string info = Resources.Load<TextAsset>("guessing_time").text;
            float[][] list = JsonMapper.ToObject<float[][]>(info);

            switch (result)
            {
                case WGGuessingResult.Left:
                    index = 0;
                    break;
                case WGGuessingResult.Draw:
                    index = 1;
                    break;
                case WGGuessingResult.Right:
                    index = 2;
                    break;

            }

            var times = list[index];
            var time = times.GetRandomItem();
            yield return new WaitForSeconds(time);
            yield return m_CardMaker.Play();
        }

        protected override void OnBackButtonClick()
        {
            // m_InBack lets the save and the finish signal run only once, even though the complete
            // button and the editor's OK both route here.
            if (m_InBack) return;
            m_InBack = true;
            SaveAndBack();
        }

        private void SaveAndBack()
        {
            // Touch input is turned off before saving, and the card's save data is copied into the
            // wedding result before the finish signal is sent.
            TallenorMainController.Instance.TouchEnable = false;
            m_SceneData.cardItem.SaveTexture();
            SaveModule.WeddingResultData.cardData = m_SceneData.cardItem.m_SaveData;
            WeddingSignals.WiddingGameFinishSingal.Dispatch();
        }

        #region take photo guide


        void ShowGuide()
        {
            // The guide starts only after the FTUE is finished and while the guided flag is unset.
            // The flag is set and saved right away, so the guide shows at most once.
            if (!roleStateModel.IsGuessingGuided && this.roleStateModel.IsFtueFinished)
            {
                this.StartCoroutine(GuessingGuide());
                CompleteTakePhotoFlag();
            }
        }
        void HideGuide()
        {
            if (this._clickGuide != null)
            {
                _clickGuide.Hide();
                // The field is not set to null, but Unity's == treats a destroyed object as null,
                // so GuessingGuide creates a new guide if it needs one.
                Destroy(_clickGuide.gameObject);
            }
            if (this.roleStateModel.IsFtueFinished)
            {
                CompleteTakePhotoFlag();
            }
        }
        void CompleteTakePhotoFlag()
        {
            // Saves only the first time the flag is set.
            if (roleStateModel.IsGuessingGuided) return;
            roleStateModel.IsGuessingGuided = true;
            roleStateModel.PublicSave();
        }

        /// <summary>
        /// Gives the player 2 seconds to choose. If no choice was made, the guide points at
        /// _targetTrans for 2.5 seconds and is then removed.
        /// </summary>
        private IEnumerator GuessingGuide()
        {           
            Debug.LogError("DOO TEST ");
            yield return new WaitForSeconds(2f);
            Debug.LogError("DOO TEST 是否按过拍照键: " + _isClickedGuessing);
            if (_isClickedGuessing) yield break;
            if (this._clickGuide == null)
            {
                _clickGuide = SimpleClickGuide.Create(_targetTrans);
            }
            _clickGuide.Show(0);
            yield return new WaitForSeconds(2.5f);
            HideGuide();
        }

        #endregion
    }
}
