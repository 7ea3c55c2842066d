/*
 * Parameterless signal raised when a target item is used.
 */
using UnityEngine;
using strange.extensions.signal.impl;
using Game.Task;
namespace Game.Task {
    public class TargetItemUsedSignal : Signal { }
}
