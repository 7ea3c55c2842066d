/*
 * Signal type whose listeners receive the clicked MakeupCategoryButton as their argument.
 */
using strange.extensions.signal.impl;

namespace Game.Makeup
{
    public class GameMakeupCategoryClickSignal : Signal<MakeupCategoryButton>
    {
        
    }
}
