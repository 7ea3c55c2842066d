/*
 * Signal carrying a RoleGender, bound by MakeupModule for the makeup scene.
 */
using Game.Dressup;
using strange.extensions.signal.impl;

namespace Game.Makeup
{
    public class GameMakeupCameraMoveEndSignal : Signal<RoleGender> { }
}
