/*
 * Empty signals with no payload, used as app-wide notifications for level, special-offer, schedule
 * and rank changes.
 */
using strange.extensions.signal.impl;

namespace Game.Task
{
    public class LevelUpSignal : Signal
    {

    }

    public class UpdateSpecialOff : Signal
    {

    }

    public class ScheduleUpdateSignal : Signal
    {

    }

    public class RankUpdateSignal : Signal
    {

    }
}
