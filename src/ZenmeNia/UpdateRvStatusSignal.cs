/*
 * A StrangeIoC signal with no payload, so listeners are called without arguments.
 */
using strange.extensions.signal.impl;

namespace ZenmeNia
{
    public class UpdateRvStatusSignal : Signal
    {

    }
}
