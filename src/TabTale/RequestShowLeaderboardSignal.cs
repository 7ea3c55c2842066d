/*
 * A strange signal with no payload; dispatching it only notifies its listeners.
 */
using strange.extensions.signal.impl;

namespace TabTale
{
    public class RequestShowLeaderboardSignal : Signal
    {
    }
}
