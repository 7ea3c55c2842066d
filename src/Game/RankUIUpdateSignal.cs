/*
 * A strange signal with no payload; ScorePanleControl refreshes its rank text on each dispatch.
 */
using strange.extensions.signal.impl;

namespace Game
{
    public class RankUIUpdateSignal : Signal
    {
    }
}
