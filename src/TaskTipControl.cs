using System;
using System.Collections.Generic;
using Game.Task;
using UnityEngine;

/// <summary>
/// The current task's tip in a scene or a planning popup: one TaskTip per target item of the task,
/// or the task's type icon when it has no targets. Hide shrinks it away and then runs the callback.
/// </summary>
public class TaskTipControl : MonoBehaviour
{
    [SerializeField]
    private Transform _grid;
    [SerializeField]
    private GameObject _tipPrefab;
    [SerializeField]
    private WantitemTip _typeTip;

    private float _animTime = 0.3f;
    private readonly List<TaskTip> _tips = new List<TaskTip>();

    public List<TaskTip> Tips { get { return _tips; } }

    public void ShowTip(TaskItem task)
    {
        if (task == null)
        {
            Hide(null);
            return;
        }

        Transform grid = _grid != null ? _grid : transform;
        foreach (TaskTip tip in _tips)
        {
            if (tip) Destroy(tip.gameObject);
        }
        _tips.Clear();

        foreach (TaskTargetItem target in task.TaskTargetItems)
        {
            _tips.Add(TaskTip.CreateTaskTip(_tipPrefab, grid, task.TaskType, target));
        }

        if (_typeTip != null)
        {
            _typeTip.gameObject.SetActive(task.TaskTargetItems.Count <= 0);
            _typeTip.SetImage(task);
        }

        LeanTween.cancel(gameObject);
        gameObject.SetActive(true);
        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, _animTime).setEase(LeanTweenType.easeOutBack);
    }

    public void Hide(Action onHidden)
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
            if (onHidden != null) onHidden();
            return;
        }

        LeanTween.cancel(gameObject);
        LeanTween.scale(gameObject, Vector3.zero, _animTime).setOnComplete(() =>
        {
            gameObject.SetActive(false);
            if (onHidden != null) onHidden();
        });
    }
}
