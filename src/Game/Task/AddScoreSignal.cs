/*
 * Signal carrying an int score gain; ScorePanleControl animates that amount on each dispatch.
 */
using ZenmeNia;
using strange.extensions.signal.impl;

namespace Game.Task
{
    public class AddScoreSignal : Signal<int>
    {

    }
}
