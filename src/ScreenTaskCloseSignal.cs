/*
 * A signal carrying the TaskType of a task screen being closed.
 */
using Game.Task;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScreenTaskCloseSignal : Signal<TaskType> {

}
