/*
 * Dressup signals: a clicked role's gender, and a zoom category with a callback.
 */
using System;
using UnityEngine;

public class GameDressupOnRoleClickSignal : strange.extensions.signal.impl.Signal<Game.Dressup.RoleGender>
{
}

public class GameDressupZoomCameraSignal : strange.extensions.signal.impl.Signal<string, Action>
{
}
