/*
 * Signal carrying a bool, which IntroSceneManager dispatches with true once its roles are created.
 */
using strange.extensions.signal.impl;

namespace ZenmeNia
{
    public class CocoSceneInitFinishSignal : Signal<bool>
    {
    }
}
