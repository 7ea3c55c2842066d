/*
 * Declares a signal carrying a DragGesture; the dress-up scene manager listens to it to rotate the
 * role.
 */
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ZenmeNia
{
    public class DragGestureSignal : Signal<DragGesture>
    {
    }
}
