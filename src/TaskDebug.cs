/*
 * In-game debug console for tasks. A static text buffer collects lines from Log calls anywhere in
 * the game and is shown in a toggleable panel. The panel's buttons complete or create tasks, show
 * the current task and clear the log, and a slider sets the level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Game.Task;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class TaskDebug : MonoBehaviour
{
    [SerializeField] Button _panelButton;
    [SerializeField] Button _deletedTaskButton;
    [SerializeField] Button _completetaskButton;
    [SerializeField] Button _clearLog;
    [SerializeField] Button _CurTask;

    [SerializeField] GameObject _mainPanel;
    [SerializeField] Text _contentText;
    [SerializeField] Scrollbar _scrollbar;

    [SerializeField] TestTaskCreateButton m_TaskCrateButton;

    [SerializeField] Slider _slider;

    [SerializeField] Text _lvInfo;

    public GameTaskManager _taskManager;

    /// <summary>
    /// Static, so lines logged before any console exists, or across consoles, stay until cleared.
    /// </summary>
    static StringBuilder _content = new StringBuilder();
    static int _lineNum = 0;
    static Action OnLogChange;

    public static void Log(params object[] args)
    {
        foreach (var o in args)
        {
            // Each argument becomes its own line, and the view refresh runs once per argument.
            _content.Append(o.ToString() + "\n");

            if (OnLogChange != null)
                OnLogChange();
        }
    }

    void Awake()
    {
        _mainPanel.SetActive(false);

        // Only the latest console to wake gets refreshes, because the callback is replaced rather
        // than added to.
        OnLogChange = UpdateContent;
        Init();
    }

    /// <summary>
    /// A console that is gone no longer receives the log.
    /// </summary>
    void OnDestroy()
    {
        if (OnLogChange == UpdateContent)
            OnLogChange = null;
    }

    void Init()
    {
        _panelButton.onClick.AddListener(ContorlMainPanel);
        _deletedTaskButton.onClick.AddListener(DeltedTask);
        _completetaskButton.onClick.AddListener(CompleteTask);
        _CurTask.onClick.AddListener(ShowCurTask);
        _clearLog.onClick.AddListener(CleaAllLog);

        m_TaskCrateButton.OnClickAction = CraeteSelectTask;

        _slider.onValueChanged.AddListener(OnSliderValueChange);
    }

    private void Start()
    {
        _lvInfo.text = "LV." + _taskManager.GameSaveModule.LevelData.LevelNum;
    }

    void ContorlMainPanel()
    {
        var isActive = _mainPanel.active;
        _mainPanel.SetActive(!isActive);
    }

    void CompleteTask()
    {
        _taskManager.CompleteCurTask();
    }   

    void OnSliderValueChange(float value)
    {
        int max = 29;
        // Maps the slider's 0..1 to levels 1..30: 0 gives 1, 0.5 gives 1 + 14 = 15, and 1 gives
        // 30. Every change saves the level and dispatches level-up.
        int targetLv = 1 + (int)(max * value);
        _lvInfo.text = "LV." + targetLv;
        _taskManager.GameSaveModule.LevelData.LevelNum = targetLv;
        _taskManager.GameSaveModule.SaveState();
        _taskManager.LevelUpSignal.Dispatch();
    }

    void DeltedTask()
    {
        // With no task selected, the first current task system is selected first, which requires
        // that list to be non-empty.
        if (_taskManager.TaskRecordModel.CurSelectTask == null)
        {
            _taskManager.TaskRecordModel.CurSelectTask = _taskManager.TaskRecordModel.CurTaskSystems[0];
        }
        _taskManager.CompleteCurMission();
    }

    void CleaAllLog()
    {
        // Replaces the shared buffer, so the clear applies to every later caller of Log.
        _content = new StringBuilder();
        UpdateContent();
    }

    void UpdateContent()
    {
        _contentText.text = _content.ToString();
        // The text grows to its preferred height plus 10 so all lines fit, and the scrollbar is
        // set to 0.
        _contentText.rectTransform.SetHeight(_contentText.preferredHeight + 10);
        _scrollbar.value = 0;
    }

    void ShowCurTask()
    {
        _taskManager.ShowCurTaskInfo();
    }

    void CraeteSelectTask(List<TaskType> list)
    {
        if (_taskManager.TaskRecordModel.CurSelectTask == null)
        {
            _taskManager.TaskRecordModel.CurSelectTask = _taskManager.TaskRecordModel.CurTaskSystems[0];
        }
        _taskManager.CreatSelectTask(list);
        ContorlMainPanel();
    }
}
