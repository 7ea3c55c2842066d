/*
 * A StrangeIoC signal that delivers one LocationResult value to its listeners.
 */
using strange.extensions.signal.impl;
using TabTale.Publishing;

namespace TabTale
{
    public class LocationClosedSignal : Signal<LocationResult>
    {
    }
}
