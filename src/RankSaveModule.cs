/*
 * Persisted rank state: after injection it initializes the data once, saving only when that first
 * initialization happened.
 */
using TabTale;
using UnityEngine;

public class RankSaveModule : StateModel<RankStateData> {
	public RankSaveModule()
	{
	}

	public void SaveState() {
		Save ();
	}


	[PostConstruct]
	override public void Init()
	{
		base.Init ();

        if (_data.Init()) {
			Save ();
		}
	}

    public RankData RankData {
        get { return _data.RankData; }
    }



}
