/*
 * Signal that passes a PinchGesture to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;

namespace ZenmeNia
{
	public class PinchGestureSignal : Signal<PinchGesture>
	{
	}
}
