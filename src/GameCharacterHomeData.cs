/*
 * Holds one home category and an index as a pair.
 */
using UnityEngine;

public class GameCharacterHomeData
{
	public HomeCategory category;
	public int index;

	public GameCharacterHomeData(HomeCategory pCategory, int pIndex)
	{
		category = pCategory;
		index = pIndex;
	}

	public GameCharacterHomeData()
	{

	}

}
