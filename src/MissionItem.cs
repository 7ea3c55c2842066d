/*
 * Shows one task inside a schedule day card and handles its button. ScheduleItem creates it, then
 * calls SetMissonUI to style it for the day's state. UpdateUI consumes the task's just-completed
 * flag and plays the completion animation once. ResetButton enables clicking, and a click
 * dispatches MeetingSignal only for an unfinished task on the current day.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game.Task;
using TabTale;
using Game.Schedule;
public class MissionItem : GameView  {
    [SerializeField]
    private Text _customName;
    [SerializeField]
    private GameObject _completeTip;
    [SerializeField]
    private GameObject _completeBg;
    [SerializeField]
    private Image _bgImage;
    [SerializeField]
    private CocoUITweenScaleButton _button;


    TaskSystem _taskSystem;
    bool _needUpdate;
    /// <summary>
    /// Saved by SetMissonUI and checked on click, so a click does nothing before a state has been
    /// set.
    /// </summary>
    CalendarSate _curState;
    [Inject]
    public MeetingSignal MeetingSignal { get; set; }
    public bool NeedUpdate
    {
        get
        {
            return _needUpdate;
        }
    }

    public static MissionItem Create(TaskSystem itemData, Transform parent)
    {
        var item = CocoLoad.InstantiateOrCreate<MissionItem>("missionItem", parent, CocoLoad.TransStayOption.Non);
        item.Init(itemData);
        return item;
    }

	/// <summary>
	/// The button starts disabled and only ResetButton turns it on. The click handler is attached
	/// once here.
	/// </summary>
	private void Init (TaskSystem data) 
    {
        _taskSystem = data;
        _customName.text = _taskSystem.CustomerKey;
        _needUpdate = _taskSystem.JustCompleteMission;
        _button.enabled = false;
        _button.OnClickEvent += OnbuttonClick;
	}

    public void SetMissonUI(Game.Schedule.CalendarSate state)
    {
        _curState = state;
        if (state == CalendarSate.Current)
        {
            _completeBg.SetActive(true);
            CocoSprite.SetSprite(_bgImage, "UI/task_02", true);
            _customName.color = ScheduleItem.ForceColor;
        }
        else if (state == CalendarSate.Future)
        {
            _completeBg.SetActive(false);
            CocoSprite.SetSprite(_bgImage, "UI/task_01", true);
            _customName.color = ScheduleItem.OtherColor;
        }
        else if(state == CalendarSate.Previously)
        {
            _completeBg.SetActive(true);
            CocoSprite.SetSprite(_bgImage, "UI/task_01", true);
            _customName.color = ScheduleItem.OtherColor;
        }

        // While a completion animation is pending, the tip stays hidden so that UpdateUI can
        // reveal it with the scale effect instead of showing it already in place.
        if (_needUpdate)
        {
            _completeTip.SetActive(false);
        }
        else
        {
            _completeTip.SetActive(_taskSystem.MissionComplete);
        }
    }


    /// <summary>
    /// Clears JustCompleteMission on the shared TaskSystem, so only the first call after a
    /// completion returns true and animates the tip from scale 2 down to 1 over 0.5 seconds.
    /// </summary>
    public bool UpdateUI()
    {
        var needplay = _taskSystem.JustCompleteMission;
        _taskSystem.JustCompleteMission = false;
        _needUpdate = false;
        if (needplay)
        {
            _completeTip.SetActive(_taskSystem.MissionComplete);
            _completeTip.transform.localScale = Vector3.one * 2f;
            LeanTween.scale(_completeTip.gameObject, Vector3.one, 0.5f);
        }
        return needplay;
    }

    /// <summary>
    /// Finished tasks are enabled without the scale tween. Unfinished ones play it to draw
    /// attention.
    /// </summary>
    public void ResetButton()
    {
        _button.enabled = true;
        if (!_taskSystem.MissionComplete)
        {
            _button.PlayTweenScale();
        }
    }

    private void OnbuttonClick(CocoUINormalButton button)
    {      
        if (_curState == CalendarSate.Current && !_taskSystem.MissionComplete)
        {
            MeetingSignal.Dispatch(_taskSystem);
        }
    }

}
