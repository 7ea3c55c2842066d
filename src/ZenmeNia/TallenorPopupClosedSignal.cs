/*
 * A StrangeIoC signal that delivers one string value to its listeners.
 */
using strange.extensions.signal.impl;

namespace ZenmeNia
{
    public class TallenorPopupClosedSignal : Signal<string>
    {

    }
}
