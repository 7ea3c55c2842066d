/*
 * A parameterless signal whose own type keeps its listeners apart; GameSoundButton subscribes to
 * it.
 */
using strange.extensions.signal.impl;


namespace ZenmeNia
{
    public class CocoSceneLoadingFinishSignal : Signal
    {
    }
}
