/*
 * Controls the office map scene as a small state machine driven by MapSceneData.CurMeetingState:
 * Start, SelectTask, Meeting and Screen each move the camera, show or hide a UI panel and manage
 * the designer and couple models. UpdateState applies the current state after loading and again
 * whenever the task panel or meeting panel hides, so callers first set CurMeetingState and then
 * hide a panel. Start resumes a meeting after the dress-up scenes, or loads the wedding result
 * after the dance scene before init finishes. Schedule, rank, level-up and result events go
 * through AddEvent, which runs popups at once or queues them until a popup closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using Game;
using Game.FTUE;
using Game.SaveModule;
using Game.Schedule;
using Game.Wedding;
using Cinemachine;

public class MapSceneManager : GameGenericSceneBase
{
    [SerializeField]
    private Transform _designerRoot;
    [SerializeField]
    private Animation _cupAnimation;
    [SerializeField]
    private TaskPanelControl _taskPanelControl;
    [SerializeField]
    private CinemachineVirtualCamera _normalStateCameraPos;
    [SerializeField]
    private CinemachineVirtualCamera _meetStateCameraPos;
    [SerializeField]
    private CinemachineVirtualCamera _selectTaskPos;
    [SerializeField]
    private NormalUIControl _normalUiControl;
    [SerializeField]
    private MeetingPanelControl _meetingPanelControl;
    [SerializeField]
    private Transform _screenPopupParent;
    [SerializeField]
    CinemachineBrain _cinemachineBrain;
    [SerializeField]
    GyroscopeControl _gyroscopeControl;
    [SerializeField]
    GameObject _debugButton;

    CocoRoleEntity _designer;

    Camera _mainCamera;
    DesingerAnimdata _desingerAnimdata;
    TabTale.RateUsService m_RateUsService;
    bool GameIsOver;

    [Inject]
    public MapSceneData MapSceneData { get; set; }
    [Inject]
    public ScreenTaskCloseSignal ScreenTaskCloseSignal { get; set; }
    [Inject]
    public ScreenTaskOpenSignal ScreenTaskOpenSignal { get; set; }
    [Inject]
    public DragGestureSignal DragGestureSignal { get; set; }
    [Inject]
    public CocoSceneInitFinishSignal SceneInitFinishSignal { get; set; }
    /// <summary>
    /// Returns true because this class dispatches SceneInitFinishSignal itself: two frames after
    /// Start, or once the wedding card has loaded.
    /// </summary>
    protected override bool SendsInitFinish { get { return true; } }
    [Inject]
    public GameSaveModule GameSaveModule { get; set; }
    [Inject]
    public IRateUsService rateUsService { get; set; }
    [Inject]
    public FTUEGuideSignal FTUEGuideSignal { get; set; }
    [Inject]
    public Game.Task.LevelUpSignal LevelUpSignal { get; set; }
    [Inject]
    public Game.Task.UpdateSpecialOff UpdateSpecialOff { get; set; }
    [Inject]
    public Game.Task.ScheduleUpdateSignal ScheduleUpdateSignal { get; set; }
    [Inject]
    public Game.Task.RankUpdateSignal RankUpdateSignal { get; set; }
    [Inject]
    public ScheduleManager ScheduleManager { get; set; }
    [Inject]
    public MeetingSignal MeetingSignal { get; set; }

    #region Init

    protected override void OnRegister()
    {
        base.OnRegister();

        // Keeps the concrete service because OnResultClose reads its NeverShow flag; the cast
        // throws if another IRateUsService implementation is injected.
        m_RateUsService = (TabTale.RateUsService)rateUsService;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        // Each listener added here is removed in RemoveListeners before the base removal runs.
        ScreenTaskOpenSignal.AddListener(ShowScreenTask);
        ScreenTaskCloseSignal.AddListener(CloseScreenTask);
        ScheduleUpdateSignal.AddListener(OnScheduleUpdate);
        RankUpdateSignal.AddListener(OnRankUpdate);
        MeetingSignal.AddListener(OnSelectMeeting);
        LevelUpSignal.AddListener(OnLevelUp);
    }

    protected override void RemoveListeners()
    {
        ScreenTaskOpenSignal.RemoveListener(ShowScreenTask);
        ScreenTaskCloseSignal.RemoveListener(CloseScreenTask);
        ScheduleUpdateSignal.RemoveListener(OnScheduleUpdate);
        RankUpdateSignal.RemoveListener(OnRankUpdate);
        MeetingSignal.RemoveListener(OnSelectMeeting);
        LevelUpSignal.RemoveListener(OnLevelUp);

        base.RemoveListeners();
    }

    protected override void initScene()
    {
        _gyroscopeControl.enabled = false;
        base.initScene();
    }

    void OnSelectMeeting(Game.Task.TaskSystem task)
    {
        // Only a meeting chosen from the Start state hides the normal UI here.
        if (MapSceneData.CurMeetingState == MeetingState.Start)
        {
            _normalUiControl.HideNormalUIWithAnim ();
        }
    }

    protected override void Start()
    {
        base.Start();

        Debug.LogError(GlobalData.FrontSceneID);
        // Returning from any of these four scenes resumes the meeting. If no task is selected, the
        // first entry of CurTaskSystems is used, so at least one must exist.
        if (GlobalData.FrontSceneID == CocoSceneID.Spa ||
            GlobalData.FrontSceneID == CocoSceneID.DressUp ||
            GlobalData.FrontSceneID == CocoSceneID.DressUpSecondary ||
            GlobalData.FrontSceneID == CocoSceneID.MakeUp)
        {
            if (TaskRecordModel.CurSelectTask == null)
            {
                TaskRecordModel.CurSelectTask = TaskRecordModel.CurTaskSystems[0];
            }
            _normalUiControl.HideNormalUI();
            MapSceneData.CurMeetingState = MeetingState.Meeting;
        }

        // When no wedding result is shown, init finishes two frames later. When one is shown,
        // weddingResultIEnumerator dispatches after the card loads.
        if (!ShowWeddingResult())
        {
            StartCoroutine(CocoWait.WaitForFrame(2, () =>
             {
                 SceneInitFinishSignal.Dispatch(true);
             }));
        }

        CheckFtue();
        _debugButton.SetActive(CocoDebugSettingsData.Instance.IsGodModeEnabled);
        _meetingPanelControl.OnShowUI += AutoOpenPopup;
    }

    private void CheckFtue()
    {
        if (roleStateModel.IsFtueFinished)
            return;

        var step = roleStateModel.FtueCurStep;

        // Any step except these four gets the calendar guide. Ftue_ResultPanel is not excluded, so
        // it gets the calendar guide and then the rank guide.
        if (step != FtueStep.Non && step != FtueStep.Ftue_Wedding && step != FtueStep.Ftue_LeaderBoard && step != FtueStep.Ftue_DU)
        {
            FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_calender);
        }
        if (step == FtueStep.Ftue_ResultPanel)
        {
            FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_rank);
        }
    }

    WeddingResultManager weddingResult;
    bool ShowWeddingResult()
    {
        // The result is shown only if data exists, the previous scene was the wedding dance, and
        // the data is still flagged as not yet shown.
        if (GameSaveModule.WeddingResultData == null || GlobalData.FrontSceneID != CocoSceneID.WeddingDance || !GameSaveModule.WeddingResultData.weddingFinishedEnable)
        {
            _normalUiControl.IsShouldShowResult = false;
            return false;
        }

        StartCoroutine(weddingResultIEnumerator());
        _normalUiControl.IsShouldShowResult = true;
        return true;
    }

    IEnumerator weddingResultIEnumerator()
    {
        // StartCoroutine runs this up to the first yield immediately, so weddingResult is already
        // set when ShowWeddingResult returns. OnFinish is wired before the card load begins.
        weddingResult = WeddingResultManager.Create(GameSaveModule.WeddingResultData, _screenPopupParent);
        weddingResult.OnFinish += OnResultClose;
        yield return weddingResult.LoadCard();
        SceneInitFinishSignal.Dispatch(true);
    }

    protected override void OnLoadingFinished()
    {
        base.OnLoadingFinished();
        if (weddingResult != null)
        {
            // The flag is cleared before playback, so a later return from the dance scene with the
            // same data does not show the result again.
            GameSaveModule.WeddingResultData.weddingFinishedEnable = false;
            StartCoroutine(weddingResult.PlayResult());
        }
        // Applies whatever state Start left, for example Meeting after a dress-up scene.
        UpdateState();
        IntroFinished();
    }

    void IntroFinished()
    {
        roleStateModel.IsIntroFinished = true;
        roleStateModel.PublicSave();
    }

    protected override void initUI()
    {
        base.initUI();

        if (!_normalUiControl)
        {
            _normalUiControl = GetComponentInChildren<NormalUIControl>();
        }

        if (_taskPanelControl)
        {
            // These hooks drive every state change. For example, ShowScreenTask sets Screen and
            // hides the meeting panel, and OnHideUI then calls UpdateState, which opens the task
            // popup.
            _taskPanelControl.OnHidePopup += UpdateState;
        }
        if (_meetingPanelControl)
        {
            _meetingPanelControl.OnHideUI += UpdateState;
        }


        _mainCamera = Camera.main;
        // The static camera is shared with GameCameraAniControl and cleared again in
        // cleanCharacter.
        GameCameraAniControl.mainCamera = _mainCamera;
    }

    protected override void cleanCharacter()
    {
        base.cleanCharacter();

        CoupleControl.ClearOtherCouple();
        // Undoes the 1.2 scale and any rotation CreateCustom gave the couple, so the next scene
        // gets them at their default size.
        if (CoupleControl.CurCouple != null)
        {
            foreach (var item in CoupleControl.CurCouple)
            {
                item.transform.localScale = Vector3.one;
                item.transform.localRotation = Quaternion.identity;
            }
        }

        GameCameraAniControl.mainCamera = null;
    }
    #endregion

    #region State
    void UpdateState()
    {
        // Screen and any other unlisted state only open a popup or do nothing; the camera is not
        // moved for them.
        switch (MapSceneData.CurMeetingState)
        {
            case MeetingState.Start:
                SetStartState();
                break;
            case MeetingState.SelectTask:
                SetSelectTaskState();
                break;
            case MeetingState.Meeting:
                SwitchToMeetState();
                break;
            case MeetingState.Screen:
                ShowTaskPopup();
                break;
            default:
                break;
        }
    }

    #region State Func
    void SetStartState()
    {
        SetCameraPos(_normalStateCameraPos, _normalUiControl.ShowNormalUIWithAnim);
    }

    void SetSelectTaskState()
    {
        // Leaving Start hides the normal UI. Leaving Meeting returns the designer and cup to
        // standby. Other previous states only change the camera.
        if (MapSceneData.LastMeetingState == MeetingState.Start)
        {
            _normalUiControl.HideNormalUIWithAnim();
        }
        else if (MapSceneData.LastMeetingState == MeetingState.Meeting)
        {
            SwitchToStandby();
        }

        SetCameraPos(_selectTaskPos, _taskPanelControl.Show);
        _desingerAnimdata.IsMeeting = false;

        // A couple created by an earlier meeting is deactivated 1.7 seconds later, not at once.
        if (_couple != null)
        {
            StartCoroutine(CocoWait.WaitForTime(1.7f, () =>
            {
                _couple.ForEach((role) =>
                {
                    role.gameObject.SetActive(false);
                });
            }));
        }

    }

    void SwitchToMeetState()
    {
        SetCameraPos(_meetStateCameraPos, _meetingPanelControl.ShowUIWithAnim);
        CreateCustom();
        _desingerAnimdata.IsMeeting = true;
        // After 1.5 seconds the designer and cup go back to standby, whatever the designer played
        // on entering the meeting.
        LeanTween.delayedCall(1.5f, () => SwitchToStandby());
    }

    Game.Task.TaskType willShowTask;
    void ShowTaskPopup()
    {
        // willShowTask is set by ShowScreenTask. Task types not listed here open no view, so
        // nothing calls OnshowOver and the state stays Screen.
        switch (willShowTask)
        {
            case Game.Task.TaskType.Cake:
                var select_cake = WeddingSelectCakeView.Create(_screenPopupParent);
                select_cake.OnCloseAction += OnshowOver;
                break;
            case Game.Task.TaskType.DJs:
                var select_dj = WeddingSelectDJView.Create(_screenPopupParent);
                select_dj.OnCloseAction += OnshowOver;
                break;
            case Game.Task.TaskType.Venue:
                var select_venue = WeddingSelectVenueView.Create(_screenPopupParent);
                select_venue.OnCloseAction += OnshowOver;
                break;
            case Game.Task.TaskType.ThanksCard:
                var select_card = WeddingSelectCardView.Create(_screenPopupParent);
                select_card.OnCloseAction += OnshowOver;
                break;
            default:
                break;
        }
    }

    void OnshowOver(bool clickOk)
    {
        // Always returns to the meeting view. Only a confirmed choice advances the task logic and
        // may open the next queued task.
        OnScreenPopupClose();
        Debug.LogError(clickOk+"---------");
        if (clickOk)
        {
            GameTaskManager.DoNextTaskLogic();
            AutoOpenPopup();
        }

    }

    void AutoOpenPopup()
    {
        // The pending type is reset to None right away, so each auto-open request opens at most
        // one popup.
        if (GameTaskManager.AutoOpenTaskType != Game.Task.TaskType.None)
        {
            Debug.LogError("-----------auto open ------" + GameTaskManager.AutoOpenTaskType);
            StartCoroutine(AutoOpen(GameTaskManager.AutoOpenTaskType));
            GameTaskManager.AutoOpenTaskType = Game.Task.TaskType.None;
        }
    }

    IEnumerator AutoOpen(Game.Task.TaskType type)
    {
        // Touch stays disabled for the 1.5 seconds of the sequence: the 1 second before the popup
        // opens and 0.5 seconds after it.
        CocoMainController.Instance.TouchEnable = false;
        yield return new WaitForSeconds(1);
        ShowScreenTask(type);
        // Runs after ShowScreenTask, so CurSelectTask must be non-null here.
        TaskRecordModel.CurStartTaskItem = TaskRecordModel.CurSelectTask.GetTaskItem(type);
        yield return new WaitForSeconds(0.5f);
        CocoMainController.Instance.TouchEnable = true;
    }

    void SetCameraPos(CinemachineVirtualCamera target, Action OnCameraAnimOver = null)
    {
        // Moving between the normal and select-task views blends Cinemachine cameras by swapping
        // priorities, then waits the brain's default blend time before re-enabling touch and
        // running the callback.
        if (target.Equals(_normalStateCameraPos) && MapSceneData.LastMeetingState == MeetingState.SelectTask)
        {
            _normalStateCameraPos.gameObject.SetActive(true);
            _selectTaskPos.gameObject.SetActive(true);
            _normalStateCameraPos.Priority = 1;
            _selectTaskPos.Priority = 0;
            StartCoroutine(CocoWait.WaitForTime(_cinemachineBrain.m_DefaultBlend.m_Time, () =>
            {
                CocoMainController.Instance.TouchEnable = true;
                if (OnCameraAnimOver != null)
                {
                    OnCameraAnimOver();
                }
            }));
        }
        else if (target.Equals(_selectTaskPos) && MapSceneData.LastMeetingState == MeetingState.Start)
        {
            _normalStateCameraPos.gameObject.SetActive(true);
            _selectTaskPos.gameObject.SetActive(true);
            _normalStateCameraPos.Priority = 0;
            _selectTaskPos.Priority = 1;
            StartCoroutine(CocoWait.WaitForTime(_cinemachineBrain.m_DefaultBlend.m_Time, () =>
            {
                CocoMainController.Instance.TouchEnable = true;
                if (OnCameraAnimOver != null)
                {
                    OnCameraAnimOver();
                }
            }));
        }
        else
        {
            // Every other case turns off both virtual cameras and snaps the main camera to the
            // target's lens and local transform. Select-task after Meeting plays "camera_02", and
            // Meeting after SelectTask plays "camera_01".
            _normalStateCameraPos.gameObject.SetActive(false);
            _selectTaskPos.gameObject.SetActive(false);
            _mainCamera.near = target.m_Lens.NearClipPlane;
            _mainCamera.fieldOfView = target.m_Lens.FieldOfView;
            _mainCamera.transform.localPosition = target.transform.localPosition;
            _mainCamera.transform.localEulerAngles = target.transform.localEulerAngles;
            GameCameraAniControl cameraAnim = null;
            if (target.Equals(_selectTaskPos))
            {
                // Gives the select camera priority now, so a later return to Start can blend from
                // it.
                _normalStateCameraPos.Priority = 0;
                _selectTaskPos.Priority = 1;
                if (MapSceneData.LastMeetingState == MeetingState.Meeting)
                {
                    cameraAnim = GameCameraAniControl.CreateCameraAnim("camera_02", transform);
                }
            }
            if (target.Equals(_meetStateCameraPos))
            {
                if (MapSceneData.LastMeetingState == MeetingState.SelectTask)
                {
                    cameraAnim = GameCameraAniControl.CreateCameraAnim("camera_01", transform);
                }
            }

            if (cameraAnim)
            {
                CocoMainController.Instance.TouchEnable = false;
                // Touch stays disabled for the clip length plus 0.1 seconds, then the callback
                // runs. Without a clip the callback runs at once.
                StartCoroutine(CocoWait.WaitForTime(cameraAnim.Length + 0.1f, () =>
                {
                    CocoMainController.Instance.TouchEnable = true;
                    if (OnCameraAnimOver != null)
                    {
                        OnCameraAnimOver();
                    }
                }));
            }
            else
            {
                if (OnCameraAnimOver != null)
                {
                    OnCameraAnimOver();
                }
            }
        }

    }

    void ShowScreenTask(Game.Task.TaskType type)
    {
        MapSceneData.CurMeetingState = MeetingState.Screen;
        willShowTask = type;
        // The popup does not open here. It opens when the hide animation ends, through OnHideUI,
        // UpdateState and ShowTaskPopup.
        _meetingPanelControl.HideUIWithAnim();
    }

    private void OnScreenPopupClose()
    {
        CloseScreenTask(willShowTask);
    }

    void CloseScreenTask(Game.Task.TaskType type)
    {
        MapSceneData.CurMeetingState = MeetingState.Meeting;
        _meetingPanelControl.ShowUIWithAnim();
        // No callback is passed. Unless the previous state was SelectTask no clip is made, so the
        // camera snaps to the meeting view.
        SetCameraPos(_meetStateCameraPos);
    }

    /// <summary>
    /// 创建定制模型以及换装正在进行
    /// </summary>
    void CreateCustom()
    {
        // With no selected task, _couple keeps whatever it held before and nothing is shown.
        if (TaskRecordModel.CurSelectTask == null)
        {
            return;
        }
        _couple = CoupleControl.GetOrCreateCouple(TaskRecordModel.CurSelectTask, useBasicDress: _useBasicDress);

        // Models start hidden with the base controller and 1.2 scale. Arriving from task selection
        // shows them after 1 second; any other path shows them at once.
        _couple.ForEach((role) =>
        {
            role.gameObject.SetActive(false);
            role.Animation.SetAnimatorController("Animator/character_base");
            role.transform.localScale = Vector3.one * 1.2f;
        });

        if (MapSceneData.LastMeetingState == MeetingState.SelectTask)
        {
            StartCoroutine(CocoWait.WaitForTime(1.0f,ShowCustom));
        }
        else
        {
            ShowCustom();
        }
    }

    void ShowCustom()
    {

        _couple.ForEach((role) =>
        {
            role.gameObject.SetActive(true);
        });

        // Fixed spots beside each other in front of the camera, turned 172 degrees one way and the
        // other so they face the viewer.
        var man = CoupleControl.Boy;
        man.transform.localPosition = new Vector3(-0.27f, -0.143f, 0.875f);
        man.transform.localEulerAngles = new Vector3(0, 172, 0);
        man.Animation.SetAnimationData(new ClientAnimData(false));
        man.Animation.SetAutoSwithEnable(true);
        man.Animation.Play(AnimationConfig.MAN_STANDBY_CLIENT);

        var woman = CoupleControl.Girl;
        woman.transform.localPosition = new Vector3(0.23f, -0.163f, 0.875f);
        woman.transform.localEulerAngles = new Vector3(0, -172, 0);
        woman.Animation.SetAnimationData(new ClientAnimData(true));
        woman.Animation.SetAutoSwithEnable(true);
        woman.Animation.Play(AnimationConfig.STANDBY_CLIENT01);


    }

    #endregion
    #endregion

    #region MapObjectManager Base

    /// <summary>
    /// 创建角色及其表演动画相关数据对象
    /// </summary>
    protected override void initCharacter()
    {
        _designer = CoupleControl.CreateOtherRole(GameRoleID.Designer, _designerRoot);
        _designer.Animation.SetAnimatorController("Animator/Designer");

        _desingerAnimdata = new DesingerAnimdata();
        _designer.Animation.SetAnimationData(_desingerAnimdata);
        _designer.Animation.SetAutoSwithEnable(true);
        // Lets OnDesignerPlayAnim start the cup animation when the designer switches clips.
        _designer.Animation.m_OnPlayAnimation += OnDesignerPlayAnim;
        _designer.Animation.Play(AnimationConfig.STANDBY01_DESIGNER);
        SetNextButtonStatus(false);

        // Couples left from an earlier scene stay hidden until a meeting calls ShowCustom.
        if (CoupleControl.CurCouple != null)
        {
            foreach (var item in CoupleControl.CurCouple)
            {
                if (item)
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
    }

    void SwitchToStandby()
    {
        _designer.Animation.Play(AnimationConfig.STANDBY01_DESIGNER);
        _cupAnimation.Play("standby");
    }

    void OnDesignerPlayAnim(CCAnimationData animdata)
    {
        // Matched by asset path, so only the STANDBY02 clip starts the cup's "cup" clip.
        if (animdata.AssetsPath.Equals(AnimationConfig.STANDBY02_DESIGNER.AssetsPath))
        {
            _cupAnimation.Play("cup");
        }
    }

    #endregion

    #region ButtonClick
    protected override void OnButtonClickWithButtonName(CocoUINormalButton button, string pButtonName)
    {
        switch (pButtonName)
        {
            case "Rank":
                CreateRankPopup();
                break;
            case "schedule":
                ShowPopup("Schedule");
                break;
            case "Store":
                CocoMainController.Instance.ShowMainStorePopup(button.transform.position);
                break;
            case "Album":
                ShowPopup("Album");
                break;
            case "TaskTip":
                // Clears the current FTUE guide, moves to task selection, applies it and reports
                // the tutorial step. AutoEnterSelectTask reuses this case with a null button.
                FtueGuideSignal.Dispatch(FtueSubStep.Non);
                MapSceneData.CurMeetingState = MeetingState.SelectTask;
                UpdateState();
                FtueDDNAExtensions.TutorialStepComplete("Office_missions");
                break;
            case "specialoff":
                ShowPopup("Store_Special");
                break;
            case "scheduledebug":
                // Completes the current schedule mission directly.
                ScheduleManager.CompleteCurMission();
                break;
            default:
                base.OnButtonClickWithButtonName(button, pButtonName);
                break;
        }
    }
    #endregion

    #region ScreenPopup

    protected override void OnPopupClose(string key)
    {
        // Every popup except "nameEdit" drains the event queue instead of running the base close
        // handling.
        if (!key.Equals("nameEdit"))
        {
            QueueDequeue();
        }
        else
        {
            base.OnPopupClose(key);
        }
    }

    void ShowPopup(string path, IModalMaskType maskType = IModalMaskType.NonMasked)
    {
        // Outside Start the request is dropped, not queued. Queued actions that call this are
        // still removed from the queue.
        if (MapSceneData.CurMeetingState == MeetingState.Start)
        {
            CocoMainController.ShowPopup(path, maskType);
        }
    }
    #endregion

    #region EventQueue

    Queue<Action> OpenPopupQueue;

    void OnResultClose()
    {
        // The rate-us counter resets on the third result close after the popup was shown. For
        // example: shown (count 0), closes 1 and 2 raise the count, and close 3 reaches 3, clears
        // the flag and queues rate-us again in the same call.
        if (roleStateModel.IsFtueFinished)
        {
            if (gameGlobalData.haveShowRateUs)
            {
                gameGlobalData.haveShowCount++;
                if (gameGlobalData.haveShowCount >= 3)
                {
                    gameGlobalData.haveShowRateUs = false;
                    gameGlobalData.haveShowCount = 0;
                }
            }

            // The special offer comes first. Rate-us is considered only once the offer has been
            // shown.
            if (!GameSaveModule.SpecialInfo.HaveShow)
            {
                AddEvent(ShowSpecialOff);
                AddEvent(() =>
                {
                    UpdateSpecialOff.Dispatch();
                });
            }
            else if (!gameGlobalData.haveShowRateUs && !m_RateUsService.NeverShow)
            {
                AddEvent(() => ShowPopup("Panel_RateUSPop"));
                gameGlobalData.haveShowRateUs = true;
            }


        }
        else
        {
            // The first result close ends the FTUE and registers notifications; no offer or
            // rate-us follows.
            SaveFtue();
            AddEvent(() =>
             {
                 CocoMainController.PluginManager.RegisterNotifications();
             });
        }
    }

    private void ShowSpecialOff()
    {
        // Marks the offer as shown and saves before any popup, so it is not offered again.
        // Full-version owners see no popup.
        GameSaveModule.SpecialInfo.CanShow = true;
        GameSaveModule.SpecialInfo.HaveShow = true;
        GameSaveModule.SpecialInfo.SaveTime = CCTool.RecordCurTime();
        GameSaveModule.SaveState();
        if (!gameGlobalData.IsPurchased(CocoStoreID.FullVersion))
        {
            ShowPopup("Store_Special");
        }
    }

    void OnScheduleUpdate()
    {
        // The schedule popup is added only if none is open. Auto-entering task selection is queued
        // 0.1 seconds later, behind that popup.
        if (!SchedulePopup.Instane)
        {
            AddEvent(() => ShowPopup("Schedule"));
        }

        LeanTween.delayedCall(0.1f, () =>
        {
            AddEvent(AutoEnterSelectTask);
        });
    }

    void AutoEnterSelectTask()
    {
        // Only from Start. Any other state leaves the request unused.
        if (MapSceneData.CurMeetingState == MeetingState.Start)
        {
            OnButtonClickWithButtonName(null, "TaskTip");
        }
    }

    void OnRankUpdate()
    {
        AddEvent(CreateRankPopup);
    }

    void CreateRankPopup()
    {
        if (MapSceneData.CurMeetingState == MeetingState.Start)
        {
            RankPopupControl.Create();
        }
    }

    void SaveFtue()
    {
        if (!roleStateModel.IsFtueFinished)
        {
            roleStateModel.IsFtueFinished = true;
            roleStateModel.PublicSave();
            GameCenterData.Instance.AddItem("achievement_readyforwork");
        }
    }

    void AddEvent(Action popupevent)
    {
        if (OpenPopupQueue == null)
        {
            OpenPopupQueue = new Queue<Action>();
        }
        // Runs the action at once when no popup is open. Otherwise it waits until OnPopupClose
        // calls QueueDequeue.
        if (!CocoMainController.isPopupShowing)
        {
            popupevent();
        }
        else
        {
            OpenPopupQueue.Enqueue(popupevent);
        }

    }

    /// <summary>A level-up shows the level-up popup, after any popup already open.</summary>
    void OnLevelUp()
    {
        // Outside the Start state the queued action is consumed without showing anything.
        AddEvent(() => ShowPopup("LevelUp"));
    }

    void QueueDequeue()
    {
        if (OpenPopupQueue == null || OpenPopupQueue.Count <= 0)
            return;

        // Actions run in FIFO order. The recursion stops as soon as one opens a popup, and the
        // rest wait for that popup to close.
        OpenPopupQueue.Dequeue()();

        if (!CocoMainController.isPopupShowing)
        {
            QueueDequeue();
        }
    }

    #endregion

    protected override void OnBackButtonClick()
    {
        // Screen and any other state ignore the back button. Only Start reaches the base handling.
        switch (MapSceneData.CurMeetingState)
        {
            case MeetingState.Meeting:
                _meetingPanelControl.ClosePanel();
                break;
            case MeetingState.SelectTask:
                _taskPanelControl.Close();
                break;
            case MeetingState.Start:
                base.OnBackButtonClick();
                break;
            default:
                break;
        }
    }

}
