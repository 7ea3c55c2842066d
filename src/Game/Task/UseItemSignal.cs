/*
 * Signal that carries a task type and item name whenever an item is used.
 */
using UnityEngine;
using strange.extensions.signal.impl;


namespace Game.Task
{
	public class UseItemSignal: Signal<TaskType, string>
	{
	}

}
