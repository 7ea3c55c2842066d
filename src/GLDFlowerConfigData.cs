/*
 * Maps a level number to three timing values: a min time, a max time and a button time. From level
 * 1 upward each value stays the same or shrinks, e.g. the button time goes 1.5, 1.25, 1, then down
 * to 0.8. Levels above 27, and any level below 1, fall to the default row.
 */
using UnityEngine;

public class GLDFlowerItemData
{
	public float minTime;
	public float maxTime;
	public float buttonTime;

	public GLDFlowerItemData(float _minTime, float _maxTime, float _buttonTime)
	{
		minTime = _minTime;
		maxTime = _maxTime;
		buttonTime = _buttonTime;
	}
}

public class GLDFlowerConfigData
{
	public GLDFlowerConfigData()
	{
		
	}

	/// <summary>
	/// Each call allocates a new object, so a caller changing the returned values does not affect
	/// other callers.
	/// </summary>
	public static GLDFlowerItemData GetItemData(int level)
	{
		switch (level)
		{
			case 1:
				return new GLDFlowerItemData(1f,1f,1.5f);
			case 2:
			case 3:
			case 4:
				return new GLDFlowerItemData(0.8f,0.8f,1.25f);
			case 5:
			case 6:
			case 7:
			case 8:
				return new GLDFlowerItemData(0.7f,0.7f,1f);
			case 9:
			case 10:
			case 11:
				return new GLDFlowerItemData(0.6f,0.7f,1f);
			case 12:
			case 13:
			case 14:
				return new GLDFlowerItemData(0.55f,0.7f,1f);
			// Levels 15 to 17 use the same values as 12 to 14.
			case 15:
			case 16:
			case 17:
				return new GLDFlowerItemData(0.55f,0.7f,1f);
			case 18:
			case 19:
				return new GLDFlowerItemData(0.5f,0.65f,0.9f);
			case 20:
			case 21:
				return new GLDFlowerItemData(0.5f,0.65f,0.85f);
			case 22:
			case 23:
				return new GLDFlowerItemData(0.45f,0.65f,0.85f);
			case 24:
			case 25:
				return new GLDFlowerItemData(0.45f,0.6f,0.85f);
			case 26:
			case 27:
				return new GLDFlowerItemData(0.45f,0.6f,0.8f);
			// For example, level 30 and level 0 both get 0.4, 0.6 and 0.8.
			default:
				return new GLDFlowerItemData(0.4f,0.6f,0.8f);
		}
		
	}
}
