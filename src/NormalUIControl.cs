/*
 * Controls the main on-screen buttons and the task count label. ShowNormalUI and HideNormalUI snap
 * the profile, special, album, rank and store buttons between on-screen and off-screen x
 * positions, and scale the task button to one or zero. The WithAnim versions tween to the same
 * targets over _animTime. The count is refreshed at Start and whenever UpdateTaskSystemSignal
 * fires, and the listener is added and removed through the GameView overrides.
 * HideNormalUIWithAnim disables touch on the main controller until its task-button tween ends.
 */
using Game.Task;
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using Game;
using ZenmeNia;
using Game.FTUE;

public class NormalUIControl : GameView
{
    [SerializeField] private Text _taskNum;
    [SerializeField] private GameObject _profileButton;
    [SerializeField] private GameObject _specialButton;
    [SerializeField] private GameObject _albumButton;
    [SerializeField] private GameObject _rankButton;
    [SerializeField] private GameObject _storeButton;
    [SerializeField] private GameObject _taskButton;
    [SerializeField] private SpecialOffState _specialOffState;
    [SerializeField] private TallenorTweenScale _tweenAnim;


    [Inject]
    public ScheduleManager ScheduleManager { get; set; }

    [Inject]
    public UpdateTaskSystemSignal UpdateTaskSystemSignal { get; set; }

    [Inject]
    public GameRoleStateModel RoleStateModel { get; set; }
    
    [Inject]
    public FTUEGuideSignal FtueGuideSignal { get; set; }

        [Inject]
        public MapSceneData MapSceneData { get; set; }
    /// <summary>
    /// When this is true, the completion of the show tween skips the calendar tutorial sub-step. It
    /// is set from outside through IsShouldShowResult.
    /// </summary>
    private bool _isShouldShowResult = false;

    [SerializeField] private float _animTime = 0.3f;

    public bool IsShouldShowResult
    {
        set { _isShouldShowResult = value; }
        get { return _isShouldShowResult; }
    }

    public SpecialOffState SpecialOffState
    {
        get { return _specialOffState; }
    }

    #region Override
    protected override void AddListeners()
    {
        base.AddListeners();
        UpdateTaskSystemSignal.AddListener(UpdateTaskNum);
    }

    protected override void RemoveListeners()
    {
        // The listener is removed before the base call, which mirrors the order in AddListeners.
        UpdateTaskSystemSignal.RemoveListener(UpdateTaskNum);
        base.RemoveListeners();
    }

    protected override void Start()
    {
        base.Start();
        UpdateTaskNum();
    }
    #endregion


    private void UpdateTaskNum()
    {
        // The label shows ScheduleManager's current mission count as plain text.
        _taskNum.text = ScheduleManager.GetCurMissionCount().ToString();
    }

    public void ShowNormalUI()
    {
        // These positions match the targets in ShowNormalUIWithAnim, so snapping and tweening end
        // in the same layout.
        _profileButton.transform.SetLocal_X(0);
        _specialButton.transform.SetLocal_X(75.5f);
        _albumButton.transform.SetLocal_X(79.2f);
        _rankButton.transform.SetLocal_X(-62.5f);
        _storeButton.transform.SetLocal_X(-61.1f);
        _taskButton.transform.localScale = Vector3.one;
        // _tweenAnim runs only while the task button is at full scale. Both hide paths turn it
        // off.
        _tweenAnim.enabled = true;
    }

    public void HideNormalUI()
    {
        _profileButton.transform.SetLocal_X(-390);
        _specialButton.transform.SetLocal_X(-300);
        _albumButton.transform.SetLocal_X(-300);
        _rankButton.transform.SetLocal_X(275);
        _storeButton.transform.SetLocal_X(275);
        _tweenAnim.enabled = false;
        _taskButton.transform.localScale = Vector3.zero;
    }

    public void ShowNormalUIWithAnim()
    {
        
        LeanTween.moveLocalX(_profileButton, 0.0f, _animTime);
        LeanTween.moveLocalX(_specialButton, 75.5f, _animTime);
        LeanTween.moveLocalX(_albumButton, 79.2f, _animTime);
        LeanTween.moveLocalX(_rankButton, -62.5f, _animTime);
        LeanTween.moveLocalX(_storeButton, -61.1f, _animTime);
        // The completion hangs on the task-button scale tween. The calendar sub-step is dispatched
        // only when the tutorial is unfinished, the meeting state is not SelectTask, and no result
        // is pending.
        LeanTween.scale(_taskButton, Vector3.one, _animTime).onComplete = () =>
        {
            if (!RoleStateModel.IsFtueFinished && MapSceneData.CurMeetingState != MeetingState.SelectTask&&!_isShouldShowResult)
            {
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_office_calender);
            }
            _tweenAnim.enabled = true;
        };
    }

    public void HideNormalUIWithAnim()
    {

        // Touch stays off for the whole hide tween and is turned back on in the task-button
        // tween's completion.
        TallenorMainController.Instance.TouchEnable = false;
        LeanTween.moveLocalX(_profileButton, -390f, _animTime);
        LeanTween.moveLocalX(_specialButton, -300f, _animTime);
        LeanTween.moveLocalX(_albumButton, -300f, _animTime);
        LeanTween.moveLocalX(_rankButton, 275f, _animTime);
        LeanTween.moveLocalX(_storeButton, 275f, _animTime);
        _tweenAnim.enabled = false;
        LeanTween.scale(_taskButton, Vector3.zero, _animTime).onComplete = (() =>
        {
            TallenorMainController.Instance.TouchEnable = true;
        });
    }
}
