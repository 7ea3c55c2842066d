/*
 * Gives game scenes their shared behaviour on top of the Coco scene base, covering the task
 * couple, the task tip, the next button, scene locks and background music. On character init it
 * picks the current task, gets that task's couple of role entities and hides them with animation
 * switching off; on cleanup it puts them back. It subscribes to location-closed and popup-closed
 * signals, so store popups can clear a scene lock and a closing location can restart the music.
 * When loading finishes it checks the scene lock, starts the scene's music and sets up the shared
 * GameSoundControl; when the next scene starts loading it fades the music out if that scene's
 * track differs.
 */
using ZenmeNia;
using UnityEngine;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using System;
using TabTale;
using TabTale.Publishing;
using Game.Task;
using Game;

namespace Game
{
    public class GameGenericSceneBase : CocoGenericSceneBase
    {
        //显示角色穿基础服装
        [SerializeField] protected bool _useBasicDress = false;

        /// <summary>
        /// Optional. Every tip method returns early when this is unassigned or destroyed, so scenes
        /// without a tip still work.
        /// </summary>
        [SerializeField] private TaskTipControl _taskTip = null;

        #region Struck 相关接口

        [Inject]
        public CocoPopupClosedSignal popupCloseSignal { get; set; }

        [Inject]
        public CocoRoleControl roleControl { get; set; }

        [Inject]
        public LocationClosedSignal locationClosedSignal { get; set; }
        [Inject]
        public GameGlobalData gameGlobalData { get; set; }
        [Inject]
        public GameRecordStateModel recordStateModel { get; set; }

        [Inject]
        public GameRoleStateModel roleStateModel { get; set; }

        [Inject]
        public GameCoupleControl CoupleControl { get; set; }

        [Inject]
        public TaskRecordModel TaskRecordModel { get; set; }

        [Inject]
        public GameTaskManager GameTaskManager { get; set; }

        [Inject]
        public FTUEGuideSignal FtueGuideSignal { get; set; }


        //下一个场景
        public CocoSceneID nextSceneId = CocoSceneID.Map;

        /// <summary>
        /// May be left null, in which case SetNextButtonStatus does nothing.
        /// </summary>
        public GameObject nextButton;

        /// <summary>
        /// Stays null until initCharacter runs, which is why cleanCharacter checks it before use.
        /// </summary>
        protected List<CocoRoleEntity> _couple;
        #endregion

        public List<CocoRoleEntity> Couple
        {
            get { return _couple; }
        }

        /// <summary>
        /// Listeners are added after the base listeners and removed before them in RemoveListeners,
        /// so the two orders mirror each other.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();

            locationClosedSignal.AddListener(OnLocationClosed);
            popupCloseSignal.AddListener(OnPopupClose);
        }

        protected override void RemoveListeners()
        {
            locationClosedSignal.RemoveListener(OnLocationClosed);
            popupCloseSignal.RemoveListener(OnPopupClose);

            base.RemoveListeners();
        }

        protected override void initCharacter()
        {
            base.initCharacter();
            // If no task has been selected yet, the first task system becomes the current one
            // before the couple is fetched for it.
            if (TaskRecordModel.CurSelectTask == null)
            {
                TaskRecordModel.CurSelectTask = TaskRecordModel.CurTaskSystems[0];
            }
            _couple = CoupleControl.GetOrCreateCouple(TaskRecordModel.CurSelectTask, _useBasicDress);

            _couple.ForEach(role =>
            {
                //先把角色隐藏掉，再初始化其他属性
                role.gameObject.SetActive(false);

                role.Animation.SetAnimatorController(@"Animator/character_base");
                //进场景前先关闭自动切换动作,防止出生的人物在动
                role.Animation.SetAutoSwithEnable(false);
                // Clearing the animation data and crossfading, together with the auto switch
                // above, keeps the hidden roles idle until the scene sets them up.
                role.Animation.SetAnimationData(null);
                role.Animation.SetCrossEnable(false);
            });

            // Clears any tip left visible, so nothing shows until ShowTip is called.
            HideTip();
        }

        /// <summary>
        /// Undoes the init setup: each role loses its animator controller, is made active again and
        /// has its transform zeroed, all before the base cleanup runs.
        /// </summary>
        protected override void cleanCharacter()
        {
            if (_couple != null)
            {
                _couple.ForEach(role =>
                {
                    role.Animation.CleanAnimatorController();
                    role.Animation.SetAutoSwithEnable(false);
                    role.Animation.SetAnimationData(null);
                    role.Animation.SetCrossEnable(false);
                    role.gameObject.SetActive(true);
                    CommonTransform.SetTransformZero(role.transform);
                });
            }

            base.cleanCharacter();
        }

        protected override void cleanUI()
        {
            HideTip();
            base.cleanUI();
        }

        #region 场景当前任务Tip相关接口

        /// <summary>
        /// 显示引导提示
        /// </summary>
        /// <param name="isgirl"></param>
        public void ShowTip(bool isgirl)
        {
            if (!_taskTip)
            {
                return;
            }

            // The flag picks the girl's or the boy's task for the current scene; a null result
            // means there is none, so the tip is hidden instead.
            var task = GameTaskManager.GetCurSceneTaskItem(isgirl);
            if (task == null)
            {
                HideTip();
                return;
            }

            _taskTip.ShowTip(task);
        }

        public void SetTipPosX(float posX)
        {
            if (!_taskTip)
            {
                return;
            }

            _taskTip.transform.SetLocal_X(posX);
        }

        public void SetTipPosY(float posY)
        {
            if (!_taskTip)
            {
                return;
            }

            _taskTip.transform.SetLocal_Y(posY);
        }

        public void HideTip()
        {
            if (!_taskTip)
            {
                return;
            }

            // The X position is reset to 0 only once hiding completes, so a later ShowTip starts
            // at X 0 unless SetTipPosX is called again; Y is left as it was.
            _taskTip.Hide(() =>
            {
                SetTipPosX(0f);
            });
        }
        #endregion

        private void ResetRoleTransform(CocoRoleEntity role)
        {
            CocoLoad.SetParent(role, role.transform.parent, CocoLoad.TransStayOption.Non);

            CocoLoad.SetParent(role.Animation.animator, role.Animation.animator.transform.parent, CocoLoad.TransStayOption.Non);
        }

        protected virtual void SetNextButtonStatus(bool pEnable)
        {
            if (nextButton == null)
            {
                return;
            }
            if (pEnable)
            {
                // Three enable paths: a GameUIScaleButton plays its own effect. An already active
                // button pulses between scale 1 and 1.1 every second. An inactive one is shown
                // from scale zero, grows elastically to 1 over one second and then starts the same
                // pulse.
                GameUIScaleButton btnScale = nextButton.GetComponent<GameUIScaleButton>();
                if (btnScale)
                {
                    btnScale.PlayWithEffect();
                }
                else if (nextButton.active)
                {
                    LeanTween.scale(nextButton, Vector3.one * 1.1f, 1f).setLoopPingPong();
                }
                else
                {
                    nextButton.SetActive(true);
                    nextButton.transform.localScale = Vector3.zero;
                    LeanTween.scale(nextButton, Vector3.one * 1f, 1f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() => { LeanTween.scale(nextButton, Vector3.one * 1.1f, 1f).setLoopPingPong(); });
                }
            }
            else
            {
                nextButton.SetActive(false);
            }
        }

        [Inject]
        public ICocoAudioData audioData { get; set; }

        /// <summary>
        /// Holds the clip name worked out for the current scene, which is compared with the clip
        /// that is already playing.
        /// </summary>
        string m_Bgm;

        protected virtual void PlaySceneBgMusic()
        {
            GameAudioData audioDataS = audioData as GameAudioData;

            // Drops the first four characters of the scene's music ID to get a clip name; for a
            // 10-character ID it keeps the 6 characters from index 4. An ID shorter than four
            // characters would throw here.
            string bgm = audioDataS.GetSceneBgMusicID(m_SceneID).Substring(4, audioDataS.GetSceneBgMusicID(m_SceneID).Length - 4);
            m_Bgm = bgm;

            // The already-playing check is only possible when a sound control with a clip exists;
            // otherwise the code falls through and always starts the music.
            if (GameSoundControl.Instance == null ||
                GameSoundControl.Instance.audio == null ||
                GameSoundControl.Instance.audio.clip == null)
            {

            }
            else
            {
                string bgm_clip = GameSoundControl.Instance.audio.clip.name;
                AudioSource audioSource = GameSoundControl.Instance.audio;
                Debug.LogError("audioSource.isPlaying:" + audioSource.isPlaying);
                Debug.LogError("audioSource.mute:" + audioSource.mute);
                // Returns early only when the same clip is audibly playing, so it is not
                // restarted; a stopped or muted copy of the same clip is played again.
                if (audioSource.isPlaying && !audioSource.mute)
                {
                    if (bgm_clip.Equals(m_Bgm))
                    {
                        return;
                    }
                }
            }
            CocoAudio.PlayBgMusic(audioDataS.GetSceneBgMusicID(m_SceneID));

            if (GameSoundControl.Instance != null)
            {
                // PlayDown runs here from 0 to 1 over 1.8, the reverse of the call OnLoadingStart
                // makes from the current volume to 0.
                GameSoundControl.Instance.PlayDown(0f, 1f, 1.8f);
            }
        }

        [Inject]
        public CocoGlobalRecordModel globalRecordModel { get; set; }
        protected override void OnLoadingFinished()
        {
            base.OnLoadingFinished();

            GameRecordStateModel gameRecordStateModel = CocoRoot.GetInstance<GameRecordStateModel>();
            // With no current scene recorded in GlobalData, the record model's current scene falls
            // back to Map.
            if (GlobalData.CurSceneID == CocoSceneID.None)
            {
                gameRecordStateModel.CurSceneId = CocoSceneID.Map;
            }

            // Order matters on the first scene: GameSoundControl.Instance is still null while
            // PlaySceneBgMusic runs, so the music starts unconditionally and the control is
            // created afterwards.
            AddSceneLock();
            PlaySceneBgMusic();
            InitSoundControl();
        }

        private void InitSoundControl()
        {
            // Later scenes reuse the existing control and only reset its volume to 1.
            if (GameSoundControl.Instance != null)
            {
                GameSoundControl.Instance.SetVolume(1f);
            }
            else
            {
                // The first time, the control is added to the main controller's object,
                // initialised with the scene's music ID and registered as the shared instance.
                GameSoundControl gameSoundCtrl = m_MainController.gameObject.AddComponent<GameSoundControl>();
                GameAudioData audioDataS = audioData as GameAudioData;
                gameSoundCtrl.Init(audioDataS.GetSceneBgMusicID(m_SceneID));
                GameSoundControl.SetInstance(gameSoundCtrl);
                GameSoundControl.Instance.PlayDown(0f, 1f, 1.8f);
            }
        }

        protected virtual void AddSceneLock()
        {
            Debug.LogError("GlobalData.CurSceneID:" + GlobalData.CurSceneID);
            // When the scene is locked, m_SceneLock records that this scene opened the lock popup,
            // which OnPopupClose later checks.
            if (GlobalData.IsSceneLock(GlobalData.CurSceneID))
            {
                m_SceneLock = true;
                CocoMainController.ShowSceneLockPopup(GlobalData.GetSceneStoreID(GlobalData.CurSceneID));
            }
        }

        protected bool m_SceneLock = false;
        /// <summary>
        /// 每个场景扩展弹出
        /// </summary>
        protected virtual void OnPopupClose(string key)
        {
            // Only store and scene-lock popups count, and only while this scene holds the lock. If
            // the scene is no longer locked, the flag is cleared and OnUnLock runs before
            // OnPurchased.
            if (key == "MiniStore" || key == "MainStore" || key == "SceneLock")
            {
                if (m_SceneLock)
                {
                    //已经解锁成功
                    if (!GlobalData.IsFlurrySceneLocked(GlobalData.CurSceneID))
                    {
                        m_SceneLock = false;
                        OnUnLock();
                        OnPurchased();
                    }
                }
            }
        }


        protected virtual void OnPurchased()
        {
        }

        protected virtual void OnUnLock()
        {
        }


        #region RvFresh

        [Inject]
        public UpdateRvStatusSignal refreshRvSignal { get; set; }

        void OnApplicationPause(bool isPause)
        {
            // On resume the rewarded-video refresh is queued; the Pause hook runs on both pause
            // and resume.
            if (!isPause)
            {
                StartCoroutine(RVrefresh());
            }

            Pause(isPause);
        }

        protected virtual void Pause(bool isPause)
        {
        }

        System.Collections.IEnumerator RVrefresh()
        {
            // The signal is dispatched only after two end-of-frame waits following the resume.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            Debug.LogError("test RvFresh if RV is not Finished");
            refreshRvSignal.Dispatch();
        }
        #endregion

        protected override void OnButtonClickWithButtonId(CocoUINormalButton button, CocoUIButtonID buttonID)
        {
            base.OnButtonClickWithButtonId(button, buttonID);

            // The complete button moves on to nextSceneId, which is Map unless it is changed.
            if (button.ButtonID == CocoUIButtonID.Common_Complete)
            {
                EnterNextScene();
            }
        }

        protected virtual void SceneComplete()
        {
            // Completing a scene only reveals the next button; the scene is left when that button
            // is clicked.
            SetNextButtonStatus(true);
        }

        protected virtual void EnterNextScene()
        {
            CocoMainController.EnterScene(nextSceneId);
        }

        private void OnLocationClosed(LocationResult result)
        {
            // A closing app-loaded location with no source assigned is ignored; any other closing
            // restarts the music.
            if (result.location == ApplicationLocation.AppLoaded && result.sourceAssigned == false) return;
            ResumeBGMusic();
        }

        protected void ResumeBGMusic()
        {
            // The current music is always stopped first. If audio is off everything stops;
            // otherwise sound is unmuted and the scene music restarts one frame later through
            // PlayBgMusic.
            CocoAudio.StopBgMusic();

            if (CocoAudio.IsOn == false)
            {
                CocoAudio.StopAll();
            }
            else
            {
                CocoAudio.MuteAll(false);
                StartCoroutine(PlayBgMusic());
            }
        }

        protected virtual System.Collections.IEnumerator PlayBgMusic()
        {
            yield return new WaitForEndOfFrame();
            PlaySceneBgMusic();
        }

        protected override void OnLoadingStart(CocoSceneID nextSceneID)
        {
            base.OnLoadingStart(nextSceneID);

            GameSoundControl gameSoundCtrl = GameSoundControl.Instance;
            if (gameSoundCtrl == null)
            {
                return;
            }
            GameAudioData audioDataS = audioData as GameAudioData;
            string nextBgName = audioDataS.GetBgMusicName(nextSceneID);
            // Fades out from the current volume to 0 only when the next scene uses a different
            // clip, so a track shared by both scenes keeps playing.
            if (gameSoundCtrl.audio != null && gameSoundCtrl.audio.clip != null && gameSoundCtrl.audio.clip.name != nextBgName)
            {
                gameSoundCtrl.PlayDown(gameSoundCtrl.audio.volume, 0f, 1.8f);
            }
        }
    }
}
