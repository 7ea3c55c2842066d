/*
 * Save state for the leaderboard, initialized once and copied through a JSON round trip.
 */
using Game.Rank;
using LitJson;
using UnityEngine;
using System;

public class RankStateData :TabTale.IStateData
{
    public bool inited;
	//数据区
	public RankData RankData;

	public RankStateData()
	{
	}

	public string GetStateName()
	{
		return "RankStateData";
	}

	public string ToLogString()
	{
		return string.Format("{0}", GetStateName());
	}

	public TabTale.IStateData Clone()
	{
		string json = LitJson.JsonMapper.ToJson(this);
		RankStateData copy = LitJson.JsonMapper.ToObject<RankStateData>(json);
		return copy;
	}
	#region Lifecycle

	public bool Init()
	{
		if (inited)
			return false;
		inited = true;
		InitData();
		return true;
	}

	#region  init

	private void InitData()
	{
        RankData = new RankData();
        // The NPC entries come from the gld/gld_leadboard_npcdata JSON resource, whose RankDatas
        // list becomes the items. This runs only inside the first Init, so once inited is set the
        // entries are not reloaded.
        if (RankData.items == null || RankData.items.Count <= 0)
        {
            TextAsset _dataAsset = Resources.Load<TextAsset>("gld/gld_leadboard_npcdata");
            GLDLeaderboardStateData stateData = _dataAsset == null ? null : JsonMapper.ToObject<GLDLeaderboardStateData>(_dataAsset.text);
            RankData.items = stateData.RankDatas;
            Debug.LogError(RankData.items.Count);
        }
    }
    


    #endregion

    #endregion
}//End of class
