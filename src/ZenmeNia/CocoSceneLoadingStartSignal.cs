/*
 * A typed StrangeIoC signal whose listeners receive a Game.CocoSceneID. It adds nothing to the
 * base Signal.
 */
namespace ZenmeNia
{
    public class CocoSceneLoadingStartSignal : strange.extensions.signal.impl.Signal<Game.CocoSceneID>
    {
    }
}
