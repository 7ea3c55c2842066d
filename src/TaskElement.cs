/*
 * A task button on the map that shows a task's icon, title and completion state. On click it
 * records the task as the one being started, then opens either a task screen or the task's scene.
 * Each UpdateTaskSystemSignal re-reads completion from the TaskItem. A task flagged JustComplete
 * keeps its check mark hidden until ShowEffect plays the completion animation once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TabTale;
using ZenmeNia;
using System.Collections.Generic;
using strange.extensions.injector.api;
using Game.Task;
using Game;
using Game.FTUE;

public class TaskElement : CocoUINormalButton
{
    [SerializeField] private GameObject _normalBg;
    [SerializeField] private GameObject _completeBg;
    [SerializeField] private Image _contentIcon;
    [SerializeField] private Text _title;
    [SerializeField] private ParticleSystem _effect;
    [SerializeField] private GameObject _check;

    [Inject] public ScreenTaskOpenSignal ScreenTaskOpenSignal { get; set; }
    [Inject] public UpdateTaskSystemSignal UpdateTaskSystemSignal { get; set; }
    [Inject] public TaskRecordModel TaskRecordModel { get; set; }
    [Inject] public FTUEGuideSignal FtueGuideSignal { get; set; }

    /// <summary>
    /// Set only by Init; the update handler, the click handler and ShowEffect all read it.
    /// </summary>
    protected TaskItem _taskItemInfo = null;
    private CanvasGroup _canvasGroup;
    private CocoSceneID _targetSceneId;

    private bool _isComplete = false;
    /// <summary>
    /// The setter swaps the complete and normal backgrounds and shows the check only when complete.
    /// </summary>
    public bool IsComplete
    {
        get { return _isComplete; }
        set
        {
            _isComplete = value ;
            if (value)
            {
                _completeBg.SetActive(true);
                _normalBg.SetActive(false);
                _check.SetActive(true);
            }
            else
            {
                _completeBg.SetActive(false);
                _normalBg.SetActive(true);
                _check.SetActive(false);
            }
        }
    }

    private float _animTime = 0.4f;

    /// <summary>
    /// Bonus tasks use a separate prefab; the new element is initialized with the item before it is
    /// returned.
    /// </summary>
    public static TaskElement CreateTaskElement(Transform parent, TaskItem itemInfo , bool isBonus = false)
    {
        string prefabName = isBonus ? "bounsTaskElement" : "taskElement";
        TaskElement task = CocoLoad.InstantiateOrCreate<TaskElement>(prefabName, parent, CocoLoad.TransStayOption.Non);
        task.Init(itemInfo);
        return task;
    }

    #region Listen Logic

    protected override void AddListeners()
    {
        base.AddListeners();
        UpdateTaskSystemSignal.AddListener(TaskElementUpdate);
    }

    protected override void RemoveListeners()
    {
        UpdateTaskSystemSignal.RemoveListener(TaskElementUpdate);

        base.RemoveListeners();
    }

    /// <summary>
    /// Refreshes completion, then hides the check again for a just-completed task so the mark
    /// appears only through ShowCompleteEffect.
    /// </summary>
    private void TaskElementUpdate()
    {
        IsComplete = _taskItemInfo.TaskCompleteState;
        if (_taskItemInfo.JustComplete)
        {
            _check.SetActive(false);
        }
    }
    #endregion

    #region Init

    protected virtual void Init(TaskItem iteminfo)
    {
        // The CanvasGroup on the complete background is what ShowCompleteEffect fades in.
        _canvasGroup = _completeBg.GetComponent<CanvasGroup>();

        _taskItemInfo = iteminfo;
        IsComplete = _taskItemInfo.TaskCompleteState;
        CocoSprite.SetSprite(_contentIcon, _taskItemInfo.TaskType.IconPath());
        _title.text = _taskItemInfo.TaskType.TitleName();
        _targetSceneId = _taskItemInfo.TaskType.TargetScene();
        // Each call to Init adds another subscription of this handler.
        OnClickEvent += OnClick;

        if (_taskItemInfo.JustComplete)
        {
            _check.SetActive(false);
        }
    }
    #endregion

    #region Click Fun
    protected virtual void OnClick(CocoUINormalButton button)
    {
        FtueGuideSignal.Dispatch(FtueSubStep.Non);
        FtueDDNAExtensions.TutorialStepComplete("Mission1_task1");
        // The item is stored before the screen dispatch or scene change below, in every click
        // path.
        TaskRecordModel.CurStartTaskItem = this._taskItemInfo;

        // These four types have no target scene (TargetScene gives None), so they open a task
        // screen through the signal instead.
        if (_taskItemInfo.TaskType == TaskType.Cake || _taskItemInfo.TaskType == TaskType.Venue || _taskItemInfo.TaskType == TaskType.DJs || _taskItemInfo.TaskType == TaskType.ThanksCard)
        {
            ScreenTaskOpenSignal.Dispatch(_taskItemInfo.TaskType);
            return;
        }

        if (_targetSceneId != CocoSceneID.None)
        {
            CocoMainController.EnterScene(_targetSceneId);
        }
    }
    #endregion

    #region Interactive FTUE Task (From Complete Int FTUE)

    public void ShowEffect()
    {
        // Clearing JustComplete after starting the coroutine makes the effect play at most once
        // per item.
        if (_taskItemInfo.JustComplete)
        {
            StartCoroutine( ShowCompleteEffect());
            _taskItemInfo.JustComplete = false;
        }
    }

    /// <summary>
    /// Fades the complete background in over the normal one for 0.4 seconds. It then hides the
    /// normal background and pops the check from 1.5 times size down to 1 in 0.2 seconds.
    /// </summary>
    protected virtual IEnumerator ShowCompleteEffect()
    {
        CocoAudio.PlaySound(@"sound_effect/achieve_one_achievement");
        _effect.Play();

        _canvasGroup.alpha = 0;
        _normalBg.SetActive(true);
        _completeBg.SetActive(true);
        _check.SetActive(false);
        LeanTween.value(gameObject, value =>
        {
            _canvasGroup.alpha = value;
        }, 0, 1, _animTime);
        yield return new WaitForSeconds(_animTime);
        _normalBg.SetActive(false);
        _check.SetActive(true);
        _check.transform.localScale = Vector3.one * 1.5f;

        LeanTween.scale(_check, Vector3.one, 0.2f);
    }
    #endregion
}
