/*
 * The wedding entry button, working like TaskElement but for a whole TaskSystem: it shows normal
 * or complete visuals, and only a complete button enters the WeddingDance scene. While
 * JustCompleteTip is set, updates record completion without changing the visuals, so ShowEffect
 * can play the fade-in and then apply the final state.
 */
using ZenmeNia;
using UnityEngine;
using TabTale;
using strange.extensions.injector.api;
using System.Collections;
using Game;
using Game.Task;
using TabTale.Analytics;

public class WeddingTimeButton : CocoUINormalButton
{
    [Inject] public UpdateTaskSystemSignal UpdateTaskSystemSignal { get; set; }

    [SerializeField] private GameObject _normalState;
    [SerializeField] private GameObject _completeState;
    [SerializeField] private GameObject _effectRing;
    [SerializeField] private ParticleSystem _effect;

    private CanvasGroup _canvasGroup;
    private TaskSystem _taskData;
    private bool _isComplete;
    private float _animTime = 1;

    public bool IsComplete
    {
        get { return _isComplete; }
        set
        {
            _isComplete = value;
            SetState(value);
        }
    }

    /// <summary>
    /// Alpha is forced to 1 on complete because ShowCompleteEffect starts the complete visuals from
    /// 0.
    /// </summary>
    private void SetState(bool complete)
    {
        _normalState.SetActive(!complete);
        _completeState.SetActive(complete);
        _effectRing.SetActive(complete);
        if (complete)
            _canvasGroup.alpha = 1;
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        UpdateTaskSystemSignal.AddListener(UpdateTask);
    }

    protected override void RemoveListeners()
    {
        UpdateTaskSystemSignal.RemoveListener(UpdateTask);
        base.RemoveListeners();
    }

    private void UpdateTask()
    {
        // Signals arriving before Init are ignored.
        if (_taskData == null)
        {
            return;
        }

        // While a completion tip is pending, only the field changes and the normal visuals stay
        // until the completion effect runs; otherwise the setter updates the visuals too.
        if (!_taskData.JustCompleteTip)
            IsComplete = _taskData.TaskComplete;
        else
            _isComplete = _taskData.TaskComplete;
    }

    public void Init(TaskSystem data)
    {
        // The CanvasGroup is fetched before UpdateTask, since SetState needs it when the task is
        // already complete.
        _canvasGroup = _completeState.GetComponent<CanvasGroup>();
        _taskData = data;
        _effectRing.SetActive(false);
        UpdateTask();
    }

    public void ShowEffect()
    {
        // Init must have run first, as _taskData is read without a null check; clearing the flag
        // makes the effect play once.
        if (_taskData.JustCompleteTip)
        {
            StartCoroutine(ShowCompleteEffect());
            _taskData.JustCompleteTip = false;
            //埋金流点X
            FtueDDNAExtensions.TutorialStepStart("Mission1_wedding_enter");
        }
    }

    private IEnumerator ShowCompleteEffect()
    {
        CocoAudio.PlaySound(@"Sfx/Video 1/Common/finish_task_0.1");
        _effect.Play();
        _effectRing.SetActive(true);

        _canvasGroup.alpha = 0;
        _normalState.SetActive(true);
        _completeState.SetActive(true);
        LeanTween.value(gameObject, value =>
        {
            _canvasGroup.alpha = value;
        }, 0, 1, _animTime);
        yield return new WaitForSeconds(_animTime);
        // After the 1-second fade, applies the real completion state through SetState, which also
        // sets alpha to 1.
        IsComplete = _taskData.TaskComplete;
    }

    //Click fun
    protected override void OnClick()
    {
        if(IsComplete)
        {
            GameSoundControl.Instance.PlayDown(1f);
            CocoMainController.EnterScene(CocoSceneID.WeddingDance);
            FtueDDNAExtensions.TutorialStepComplete("Mission1_wedding_enter");
        }
    }
}
