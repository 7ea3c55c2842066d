/*
 * A strange signal with no payload; BounsTaskElement re-checks its lock state on each dispatch.
 */
using strange.extensions.signal.impl;

namespace ZenmeNia
{
    public class TallenorStoreUpdateStateSignal : Signal
    {
    }
}
