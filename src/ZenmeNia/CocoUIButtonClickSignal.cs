/*
 * Signal that passes the clicked CocoUINormalButton to its listeners.
 */
using UnityEngine;
using strange.extensions.signal.api;
using strange.extensions.signal.impl;

namespace ZenmeNia
{
	public class CocoUIButtonClickSignal : Signal<CocoUINormalButton>
	{
	}
}
