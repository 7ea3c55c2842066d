/*
 * A slide-in panel that lists the current day's unfinished tasks from ScheduleManager. InitUI
 * rebuilds the list on Start and whenever UpdateTaskSystemSignal fires. Choosing an item, or
 * receiving a MeetingSignal, records the selected task and sets the meeting state to Meeting. It
 * also gives the task a mission ID if it has none, then slides the panel out. Show and Hide tween
 * the panel between two local X positions and toggle the mask, while MapSceneData.CurMeetingState
 * moves through SelectTask, Meeting or Start.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;
using Game;
using Game.Task;
using Game.SaveModule;
using TabTale;

public class TaskPanelControl:TabTale.GameView
{
    [SerializeField]
    GameObject _mask;
    [SerializeField]
    GameObject _mainPanel;
    [SerializeField]
    float _animTime;
    [SerializeField]
    GameUINormalButton _closeButton;
    [SerializeField]
    Transform _grid;
    [SerializeField]
    ScrollRect _scroll;
    protected CocoMainController m_MainController;

    /// <summary>
    /// The local Y the grid is reset to after each rebuild, so every rebuilt list starts from the
    /// same position.
    /// </summary>
    private float _gridOriginPos = 307.5f;
    /// <summary>
    /// The panel's local X when hidden (600) and shown (-311). Show and Hide tween between these
    /// over _animTime seconds.
    /// </summary>
    private float _hidePosX =600f;
    private float _showPosX =-311;
    private bool _isShow;
    private VerticalLayoutGroup _layoutGroup;

    [Inject]
    public MapSceneData MapSceneData { get; set; }

    [Inject]
    public TaskRecordModel TaskRecordModel { get; set; }

    [Inject]
    public GameSaveModule GameSaveModule { get; set; }

    [Inject]
    public UpdateTaskSystemSignal UpdateTaskSystemSignal { get; set; }

    [Inject]
    public FTUEGuideSignal FtueGuideSignal { get; set; }

    [Inject]
    public ScheduleManager ScheduleManager { get; set; }


    [Inject]
    public MeetingSignal MeetingSignal { get; set; }

    /// <summary>
    /// Called after the hide slide finishes, whether the panel was closed or a task was selected.
    /// </summary>
    public System.Action OnHidePopup;
    public bool IsShow
    {
        get => _isShow;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        UpdateTaskSystemSignal.AddListener(InitUI);
        // A meeting started through MeetingSignal is handled exactly as if its item had been
        // chosen in the list.
        MeetingSignal.AddListener(OnMeetingButtonClick);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        UpdateTaskSystemSignal.RemoveListener(InitUI);
        MeetingSignal.RemoveListener(OnMeetingButtonClick);
    }

    protected override void Awake()
    {
        base.Awake();
        m_MainController = CocoMainController.Instance;
        _closeButton.handleEvents = true;
        _closeButton.handleClick = true;
        _closeButton.targetEvent.AddListener(Close);
        _mask.SetActive(false);
        // The panel starts off-screen at the hidden X with the mask off, matching the default
        // _isShow of false.
        _mainPanel.transform.SetLocal_X(_hidePosX);
        _layoutGroup = _grid.GetComponent<VerticalLayoutGroup>();
      
    }

    protected override void Start()
    {
        base.Start();
        InitUI();
    }

    private void InitUI()
    {
        if (_grid.childCount > 0)
        {
            _grid.RemoveAllChildren();
        }
        int count = 0;
        if (ScheduleManager.GetCurDayMission().Count>0)
        {

            foreach (var item in ScheduleManager.GetCurDayMission())
            {
                if (!item.MissionComplete)
                {
                    // Each item calls OnMeetingButtonClick with its own task when chosen.
                    TaskSystemItemControl.CreateItem(_grid, item, OnMeetingButtonClick);
                    count++;
                }
            }
        }
    

        // Padding, spacing and the heights of the newly created items (the last children) are counted.
        float height = _layoutGroup.padding.top + _layoutGroup.padding.bottom + Mathf.Max(count - 1, 0) * _layoutGroup.spacing;
        // For example, padding of 10 and 10, spacing of 5 and three items 100 high give
        // 10+10+2*5+300 = 330. With no items, the height is just the padding.
        for (int i = _grid.childCount - count; i < _grid.childCount; i++)
        {
            height += ((RectTransform)_grid.GetChild(i)).rect.height;
        }

        _grid.GetComponent<RectTransform>().SetHeight(height);

        _grid.SetLocal_Y(_gridOriginPos);

        // Scrolling is enabled only when there are more than three items.
        _scroll.enabled = count > 3;

    }

    private void OnMeetingButtonClick(TaskSystem itemInfo)
    {
        TaskRecordModel.CurSelectTask = itemInfo;
        MapSceneData.CurMeetingState = MeetingState.Meeting;
        // An ID of -1 marks a task not yet started, so it takes the next StartTaskIndex (4 becomes
        // 5). Both the level and task records are saved before the analytics event uses the new
        // ID.
        if (itemInfo.missionID == -1)
        {
            GameSaveModule.LevelData.StartTaskIndex++;
            itemInfo.missionID = GameSaveModule.LevelData.StartTaskIndex;
            GameSaveModule.SaveState();
            TaskRecordModel.SaveData();
        }

        ScheduleManager.GameTaskManager.SendMissionStartDDNA(itemInfo.missionID, itemInfo.TaskItemsList.Count);
        
        //Make Ftue Step
        FtueDDNAExtensions.TutorialStepComplete("Mission1");

        Hide();
    }

    /// <summary>
    /// Closing without choosing a task sets the meeting state back to Start. A selection instead
    /// leaves it at Meeting.
    /// </summary>
    public void Close()
    {
        MapSceneData.CurMeetingState = MeetingState.Start;
        Hide();
    }

    public void Show()
    {
        CocoAudio.PlaySound("Sfx/Video 1/Common/today_metting_popup-0.2", false);
        MapSceneData.CurMeetingState = MeetingState.SelectTask;
        gameObject.SetActive(true);
        _isShow = true;
        _mask.SetActive(true);
        // The FTUE office-meeting step is dispatched only once the slide-in completes.
        LeanTween.moveLocalX(_mainPanel, _showPosX, _animTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
         {
             OnShowFinished();
             FtueGuideSignal.Dispatch(Game.FTUE.FtueSubStep.FtueSub_office_meet);
         });
        

    }

    protected void OnShowFinished()
    {
    }

    public void Hide()
    {
        // Touch is turned off during the slide and turned back on when it finishes.
        CocoMainController.Instance.TouchEnable = false;
        LeanTween.moveLocalX(_mainPanel, _hidePosX, _animTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            _mask.SetActive(false);
            CocoMainController.Instance.TouchEnable = true;
            _isShow = false;
            if (OnHidePopup != null)
            {
                OnHidePopup();
            }
        });

        // The FTUE step is cleared straight away, without waiting for the slide-out to finish.
        FtueGuideSignal.Dispatch(Game.FTUE.FtueSubStep.Non);
    }

}
