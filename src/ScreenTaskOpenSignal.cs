/*
 * A signal carrying the TaskType of a task screen being opened.
 */
using Game.Task;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScreenTaskOpenSignal : Signal<TaskType> {

}
