/*
 * Stores a schedule's elements and day counters. Init resets everything, and ResetList clears only
 * the elements. GetCurOrder gives the current day's position counted from StartDay.
 */
using System.Collections.Generic;

public class ScheduleData
{
    public List<ScheduleElement> ScheduleElements;
    public int CurDayNum;
    
    public int StartDay;
    public int EndDay;

    public bool NeedNewCircle = false;

    public void Init()
    {
        ScheduleElements = new List<ScheduleElement>();
        CurDayNum = 0;
        StartDay = 0;
        EndDay = 0;
    }

    public void ResetList()
    {
        ScheduleElements = new List<ScheduleElement>();
    }

    /// <summary>
    /// Returns true for an empty list.
    /// </summary>
    public bool AllComplete()
    {
        foreach (ScheduleElement scheduleElement in ScheduleElements)
        {
            if (scheduleElement.completeToday == false)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Example: CurDayNum 5 and StartDay 3 give 5+1-3 = 3, so StartDay itself is order 1.
    /// </summary>
    public int GetCurOrder()
    {
        return CurDayNum + 1 - StartDay;
    }
    
}
