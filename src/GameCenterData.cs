using System.Collections.Generic;
using TabTale;
using UnityEngine;
using ZenmeNia;

/// <summary>
/// The game's achievement and leaderboard records: counts and distinct values by key, kept in
/// PlayerPrefs; each change is reported to the social service as achievement progress, and the
/// player's score goes to the wedding leaderboard.
/// </summary>
public class GameCenterData
{
    private static GameCenterData _instance;

    public static GameCenterData Instance
    {
        get { return _instance ?? (_instance = new GameCenterData()); }
    }

    public int GetItemCount(string key)
    {
        return PlayerPrefs.GetInt("gc_" + key, 0);
    }

    public void SetItemCount(string key, int count)
    {
        PlayerPrefs.SetInt("gc_" + key, count);
        Report(key, count);
    }

    public void AddItem(string key)
    {
        SetItemCount(key, GetItemCount(key) + 1);
    }

    /// <summary>Counts the distinct values seen under the key.</summary>
    public void AddUserData(string key, params string[] values)
    {
        List<string> seen = new List<string>(PlayerPrefs.GetString("gcv_" + key, string.Empty).Split('|'));
        seen.Remove(string.Empty);
        foreach (string value in values)
        {
            if (!seen.Contains(value)) seen.Add(value);
        }
        PlayerPrefs.SetString("gcv_" + key, string.Join("|", seen.ToArray()));
        SetItemCount(key, seen.Count);
    }

    public void SendLeaderBoard(int score)
    {
        ISocialService social = CocoRoot.GetInstance<ISocialService>();
        if (social != null) social.SetPlayerScore(GPGSIds.leaderboard_wedding_dance, score);
    }

    private void Report(string key, int count)
    {
        ISocialService social = CocoRoot.GetInstance<ISocialService>();
        if (social != null) social.ReportProgress(key, count);
    }
}
