/*
 * Declares a signal whose listeners receive a MakeupRoleItemData payload.
 */
using strange.extensions.signal.impl;

namespace Game.Makeup
{
    public class GameMakeupItemClickSignal : Signal<MakeupRoleItemData>
    {
    }
}
