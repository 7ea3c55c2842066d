/*
 * Holds fixed per-day settings and score thresholds in a singleton. Init builds a table of
 * DaylInfo entries for days 1 to 24, plus one fallback entry used for every other day. It also
 * builds an ascending list of cumulative score thresholds. GetRelevantLevelInfo reads the day
 * table and GetRealLevel reads the thresholds, so Init must run before either is called, because
 * both collections are null until then.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGLDData :Singleton< LevelGLDData>
{
    public int MaxLevel = int.MaxValue;
    /// <summary>
    /// Keyed by day number, 1 through 24.
    /// </summary>
    private Dictionary<int, DaylInfo> _DayInfoData;

    /// <summary>
    /// Shared by every day that has no key in the table, so changes to it show up for all such
    /// days.
    /// </summary>
    private DaylInfo _extraInfoData;
    /// <summary>
    /// Cumulative scores in ascending order, twenty of them; the search in GetRealLevel depends on
    /// this order.
    /// </summary>
    private List<int> _leveTotalXpList;

    /// <summary>
    /// Day 0, negative days and days above 24 all return the fallback entry rather than throwing.
    /// </summary>
    public DaylInfo GetRelevantLevelInfo(int curDay)
    {
        if (_DayInfoData.ContainsKey(curDay))
        {
            return _DayInfoData[curDay];
        }

        return _extraInfoData;
    }

    /// <summary>
    /// Each call builds new collections, so running it again replaces the data instead of failing
    /// on duplicate day keys.
    /// </summary>
    public override void Init()
    {
        _DayInfoData = new Dictionary<int, DaylInfo>();

        _DayInfoData.Add(1, new DaylInfo(3, new[] {1, 0, 0, 0, 0}, 100, 24, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
        
        _DayInfoData.Add(2, new DaylInfo(3, new[] {0, 1, 0, 0, 0}, 100, 24, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
       
        _DayInfoData.Add(3, new DaylInfo(3, new[] {0, 1, 1, 0, 0}, 100, 24, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
       
        _DayInfoData.Add(4, new DaylInfo(3, new[] {0, 2, 0, 0, 0}, 100, 24, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
        
        _DayInfoData.Add(5, new DaylInfo(3, new[] {0, 1, 1, 0, 0}, 100, 24, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
        
        _DayInfoData.Add(6, new DaylInfo(3, new[] {0, 1, 2, 0, 0}, 100, 24, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
        
        _DayInfoData.Add(7, new DaylInfo(3, new[] {1, 1, 1, 0, 0}, 100, 24, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));

        
        _DayInfoData.Add(8, new DaylInfo(4, new[] {1, 1, 1, 0, 0}, 120, 26, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
  
        
        _DayInfoData.Add(9, new DaylInfo(4, new[] {0, 2, 1, 0, 0}, 130, 28, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
  
        
        _DayInfoData.Add(10, new DaylInfo(4, new[] {1, 1, 2, 0, 0}, 150, 30, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
  
        
        _DayInfoData.Add(11, new DaylInfo(5, new[] {0, 1, 0, 1, 0}, 160, 32, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
  
        
        _DayInfoData.Add(12, new DaylInfo(5, new[] {0, 1, 1, 1, 0}, 180, 32, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));

        
        _DayInfoData.Add(13, new DaylInfo(5, new[] {0, 1, 1, 1, 0}, 200, 34, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
     
        
        _DayInfoData.Add(14, new DaylInfo(6, new[] {1, 0, 1, 1, 0}, 220, 36, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));

       
        _DayInfoData.Add(15, new DaylInfo(6, new[] {1, 1, 1, 1, 0}, 240, 36, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
         
        _DayInfoData.Add(16, new DaylInfo(6, new[] {0, 1, 2, 1, 0}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
         
        _DayInfoData.Add(17, new DaylInfo(6, new[] {0, 1, 1, 1, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));

        _DayInfoData.Add(18, new DaylInfo(6, new[] {0, 2, 0, 0, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));

        _DayInfoData.Add(19, new DaylInfo(6, new[] {0, 1, 1, 1, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
       
        _DayInfoData.Add(20, new DaylInfo(6, new[] {1, 1, 1, 1, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
       
        _DayInfoData.Add(21, new DaylInfo(6, new[] {1, 0, 1, 0, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
    
        _DayInfoData.Add(22, new DaylInfo(6, new[] {1, 1, 1, 1, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));
     
        _DayInfoData.Add(23, new DaylInfo(6, new[] {0, 2, 1, 1, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));

        _DayInfoData.Add(24, new DaylInfo(6, new[] {0, 2, 1, 1, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6}));

        // Has the same values as day 24 but is a separate object, so editing one does not change
        // the other.
        _extraInfoData = new DaylInfo(6, new[] {0, 2, 1, 1, 1}, 260, 37, new List<int>()
            {29, 29, 6, 6, 6, 6, 6, 6, 6});

        _leveTotalXpList = new List<int>()
        {
            10, 60, 120, 180, 250, 330, 430, 550, 680, 830,
            990, 1170, 1370, 1590, 1830, 2090, 2390, 2660, 2960, 3260
        };
    }

    /// <summary>
    /// Returns one more than the index of the first threshold above the score. A score of 0 stops
    /// at 10 and gives level 1. A score of 10 passes 10, since the test is strictly greater, and
    /// stops at 60, giving 2. A score of 3260 or more finds no threshold and keeps the count, 20.
    /// </summary>
    public int GetRealLevel(int score)
    {
        int level = _leveTotalXpList.Count;
        for (int i = 0; i < _leveTotalXpList.Count; i++)
        {
            if (_leveTotalXpList[i] > score)
            {
                level = i + 1;
                break;
            }
        }

        // Keeps the result between 1 and the threshold count, which is 20 here.
        return Mathf.Clamp(level, 1, _leveTotalXpList.Count);
    }
}
