/*
 * Drives a meeting panel for the currently selected task, which holds a thought bubble of wanted
 * items, a row of task elements, a wedding button and a close button. ShowUIWithAnim and
 * HideUIWithAnim tween these pieces between their shown pose and their hidden pose, and ShowUI and
 * HideUI jump to the same poses at once. In the shown pose the scale is one, the bottom panel sits
 * at y 0 and the special button at x 75.5; in the hidden pose the scale is zero, y is -220 and x
 * is -300. Both show paths call UpdateUI before activating the panel, and UpdateUI rebuilds the
 * content only when the selected task's customer key changes. The shield object is active while
 * each tween runs, and _isCloseClicked lets the tutorial checks started after showing stop once
 * the panel is closed.
 */
using System.Collections;
using System.Collections.Generic;
using Game;
using Game.Task;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game.FTUE;
using TabTale;

/// <summary>
/// Meeting panel control.
/// </summary>
public class MeetingPanelControl : GameView
{
    [Inject]
    public TaskRecordModel TaskRecordModel { get; set; }

    [Inject]
    public MapSceneData MapSceneData { get; set; }
    [Inject]
    public FTUEGuideSignal FtueGuideSignal { get; set; }
    [Inject]
    public GameRoleStateModel RoleStateModel { get; set; }
    public System.Action OnHideUI;
    public System.Action OnShowUI;
    [SerializeField]
    private GameObject _thinkBubble;

    [SerializeField]
    private GameObject _bottomPanel;

    [SerializeField]
    private HorizontalLayoutGroup _thinkLayout;
    [SerializeField]
    private HorizontalLayoutGroup _taskElementsLayout;
    [SerializeField]
    private GameUINormalButton _closeButton;

    [SerializeField]
    private WeddingTimeButton _weedingButton;

    [SerializeField]
    private Image _tipBg;
    [SerializeField]
    private RectTransform _gridRectTransform;

    [SerializeField]
    private GameObject _specialButton;

    [SerializeField]
    private GameObject _shieldObject;

    private TaskSystem _curTaskSystem;
    /// <summary>
    /// InitItems creates these elements under _taskElementsLayout and destroys them on its next
    /// run. ShowEffect walks this list, so UpdateUI must have run before ShowEffect is called.
    /// </summary>
    private List<TaskElement> _taskElements;

    /// <summary>
    /// The tip background width is _normalWidth + count × _itemWidth. For example, three wanted
    /// items give 70 + 3 × 70 = 280.
    /// </summary>
    float _normalWidth = 70f;
    float _itemWidth = 70f;
    float _animTime = 0.4f;

    /// <summary>
    /// This right inset is applied to the grid when the task elements would overflow. On a panel
    /// 1080 wide, that happens once their estimated width exceeds 1080 − 2 × 140 = 800.
    /// </summary>
    float distance_Right = 140f;
    float screenWidth;

    /// <summary>
    /// HideUIWithAnim sets this flag and ShowUIWithAnim clears it. CheckFtue reads it after each
    /// wait, so a close during a delay suppresses the tutorial dispatch.
    /// </summary>
    private bool _isCloseClicked = false;

    private void Awake()
    {
        base.Awake();
        // The panel starts inactive and becomes visible only through ShowUI or ShowUIWithAnim.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        _closeButton.handleEvents = true;
        _closeButton.targetEvent.AddListener(ClosePanel);
		

        // These lines put the bubble, close button and bottom panel in their hidden pose, so the
        // first show tween starts from there.
        _thinkBubble.transform.localScale = Vector3.zero;
        _closeButton.transform.localScale = Vector3.zero;

        _bottomPanel.transform.SetLocal_Y(-220);
        _specialButton.transform.SetLocal_X(75.5f);
    }

    public void HideUI()
    {
        _thinkBubble.transform.localScale = Vector3.zero;
        _closeButton.transform.localScale = Vector3.zero;
        _bottomPanel.transform.SetLocal_Y(-220);
        _specialButton.transform.SetLocal_X(-300);
        this.gameObject.SetActive(false);

    }

    public void ShowUI()
    {
        // The content is rebuilt before activation, so the panel never appears with the previous
        // task's items.
        UpdateUI();
        this.gameObject.SetActive(true);
        _thinkBubble.transform.localScale = Vector3.one;
        _closeButton.transform.localScale = Vector3.one;
        _bottomPanel.transform.SetLocal_Y(0);
        _specialButton.transform.SetLocal_X(75.5f);
    }




    public void ClosePanel()
    {
        // Closing returns the meeting state to SelectTask. ShowUIWithAnim sets it back to Meeting.
        MapSceneData.CurMeetingState = MeetingState.SelectTask;
        HideUIWithAnim ();
    }



    public void HideUIWithAnim()
    {
        Debug.LogError("--------hide --------animaiton-------");
        _shieldObject.SetActive(true);

        LeanTween.moveLocalX(_specialButton, -300f, _animTime);
        _thinkBubble.transform.LeanScale(Vector3.zero,_animTime).setEase(LeanTweenType.easeInOutSine);
        _closeButton.gameObject.LeanScale(Vector3.zero, _animTime).setEase(LeanTweenType.easeInOutSine);
        // Only the bottom-panel tween carries the completion callback, and the other tweens use
        // the same _animTime. The callback turns touch back on for the main controller, invokes
        // OnHideUI, drops the shield and deactivates the panel.
        _bottomPanel.LeanMoveLocalY(-220, _animTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            TallenorMainController.Instance.TouchEnable = true;
            if (OnHideUI != null)
            {
                OnHideUI();
            }

            _shieldObject.SetActive(false);
            this.gameObject.SetActive(false);
        });


        // The sub-step is dispatched and the close flag is set right away, not when the tween
        // ends. This way a CheckFtue still waiting sees the close.
        FtueGuideSignal.Dispatch(FtueSubStep.Non);
        _isCloseClicked = true;

    }

    public void ShowUIWithAnim()
    {
        UpdateUI();
        // The flag is cleared before the tween, so the CheckFtue started at its end is allowed to
        // dispatch.
        _isCloseClicked = false;
        this.gameObject.SetActive(true);

        TallenorAudio.PlaySound("Sfx/Video 1/Common/task_bar_open-0.12", false);

        MapSceneData.CurMeetingState = MeetingState.Meeting;

        _shieldObject.SetActive(true);

        LeanTween.moveLocalX(_specialButton, 75.5f, _animTime);
        _thinkBubble.transform.LeanScale(Vector3.one,_animTime).setEase(LeanTweenType.easeInOutSine);
        _closeButton.gameObject.LeanScale(Vector3.one,_animTime).setEase(LeanTweenType.easeInOutSine);
        // On completion this shows the effects, calls OnShowUI and starts CheckFtue. The panel was
        // activated above, which StartCoroutine requires.
        _bottomPanel.LeanMoveLocalY(0,_animTime).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            ShowEffect();
            if (OnShowUI != null)
            {
                OnShowUI();
            }
            StartCoroutine(CheckFtue());
            _shieldObject.SetActive(false);
        });
    }

    private void ShowEffect()
    {
        foreach (TaskElement e in this._taskElements)
        {
            e.ShowEffect();
        }

        // Unity's object truth test skips this when the button reference is missing or destroyed.
        if(_weedingButton)
            _weedingButton.ShowEffect();
    }

    private IEnumerator CheckFtue()
    {
        // Once the tutorial is finished, no guide step is dispatched.
        if (RoleStateModel.IsFtueFinished)
        {
            yield break;
        }

        FtueStep ftueStep = RoleStateModel.FtueCurStep;
        if (ftueStep == FtueStep.Ftue_DU)
        {
            // Ftue_DU is advanced to Ftue_Wedding before the wait, so the switch below takes the
            // Wedding branch.
            RoleStateModel.FtueCurStep = FtueStep.Ftue_Wedding;
        }
        yield return new WaitForSeconds(0.5f);
        if (_isCloseClicked)
        {
            yield break;
        }
        // The step is read again because it may have changed during the half-second wait.
        ftueStep = RoleStateModel.FtueCurStep;
        switch (ftueStep)
        {
            case FtueStep.Ftue_MU:
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_task2);
                break;
            case FtueStep.Ftue_Office_ToCard:
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_task1);
                break;
            case FtueStep.Ftue_ThankUCard:
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_task3);
                break;
            case FtueStep.Ftue_Office_ToWedding:
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_task1);
                break;
            case FtueStep.Ftue_Wedding:
                // The Wedding case waits one more second and checks the close flag again before
                // dispatching.
                LeanTween.delayedCall(1f, () =>
                {
                    if (!_isCloseClicked)
                    {
                        FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_Dance);
                    }
                });
                break;
        }

    }
    

    private void UpdateUI()
    {
        // Only CustomerKey is compared. A selected task with the same customer key keeps the
        // content already built.
        if (_curTaskSystem != null&&TaskRecordModel.CurSelectTask.CustomerKey.Equals(_curTaskSystem.CustomerKey))
        {
            return;
        }
        _curTaskSystem = TaskRecordModel.CurSelectTask;
        InitItems(_curTaskSystem);
    }

    private void InitItems(TaskSystem taskInfo)
    {
		FtueDDNAExtensions.TutorialStepStart("Mission1_task1");
        // Old tips are cleared so that repeated builds don't stack items.
        _thinkLayout.transform.RemoveAllChildren();
        int wantItemCount = 0;

        foreach (TaskItem info in taskInfo.TaskItemsList)
        {
            WantitemTip item = TallenorLoad.InstantiateOrCreate<WantitemTip>("taskItem", _thinkLayout.transform, TallenorLoad.TransStayOption.Non);
            item.SetImage(info);
            wantItemCount++;
        }

        // A bonus item adds one more tip and is counted in the background width. It gets no task
        // element below.
        if (taskInfo.BonusTaskItem != null)
        {
            WantitemTip item = TallenorLoad.InstantiateOrCreate<WantitemTip>("taskItem", _thinkLayout.transform, TallenorLoad.TransStayOption.Non);
            item.SetImage(taskInfo.BonusTaskItem);
            wantItemCount++;
        }

        _tipBg.rectTransform.SetWidth(_normalWidth + (wantItemCount) * _itemWidth);

        // The first call creates the list. Later calls destroy the previous element objects before
        // clearing the list.
        if (_taskElements == null)
        {
            _taskElements = new List<TaskElement>();
        }
        else {
            for (int i = 0; i < _taskElements.Count; i++)
            {
                Destroy(_taskElements[i].gameObject);
            }
            _taskElements.Clear();
        }

        foreach (TaskItem taskItem in taskInfo.TaskItemsList)
        {
            TaskElement item = TaskElement.CreateTaskElement(_taskElementsLayout.transform, taskItem, taskItem.TaskType.IsBounsTask());
            _taskElements.Add(item);
        }


        // The width estimate is spacing × item count. For example, spacing 200 with 5 items gives
        // 1000, which is compared with the panel width minus 140 on each side.
        float elementsWidth = _taskElementsLayout.spacing * taskInfo.TaskItemsList.Count;
        CanvasBounds cb = GetComponentInParent<CanvasBounds>();
        screenWidth = cb.panel.GetWidth();
        if (elementsWidth > screenWidth - distance_Right * 2)
        {
            SetRectTransfom(_gridRectTransform, distance_Right);
        }
        else
        {
            SetRectTransfom(_gridRectTransform, 0);
        }
        Debug.LogError(elementsWidth + "--------" + screenWidth);

        // The wedding button is moved to the end of its parent's child order and then initialised
        // with the same task.
        _weedingButton.transform.SetAsLastSibling();
        _weedingButton.Init(taskInfo);
    }

    /// <summary>
    /// Only the right offset changes: offsetMax.x = −distanceRight. A value of 140 pulls the right
    /// edge 140 units inside its anchor, and 0 puts the edge on the anchor.
    /// </summary>
    private void SetRectTransfom(RectTransform rectTransform, float distanceRight)
    {
        Vector2 tempvector = rectTransform.offsetMax;
        tempvector.x = -distanceRight;
        rectTransform.offsetMax = tempvector;
    }

}
