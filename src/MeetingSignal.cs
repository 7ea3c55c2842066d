/*
 * A signal carrying a TaskSystem. TaskPanelControl treats it the same as choosing that task from
 * its list.
 */
using Game.Task;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

public class MeetingSignal : Signal<TaskSystem>
{
	
}
