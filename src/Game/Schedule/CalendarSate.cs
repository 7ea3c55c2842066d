namespace Game.Schedule
{
    /// <summary>
    /// Where a day card stands against today, as ScheduleItem.SetState decides it. None is 0, so a
    /// fresh card differs from every real state and its first SetState always applies.
    /// </summary>
    public enum CalendarSate
    {
        None,
        Previously,
        Current,
        Future
    }
}
