/*
 * Fixed table of slot shapes per card: each card index from 1 to 12 maps to an ordered list of
 * integer pairs, one per photo slot. GetList returns the stored list itself for a known card, so
 * edits to it change the table. For any other index it returns a new empty list, so an unknown
 * card has no slots.
 */
using System.Collections.Generic;
using TabTale;

public class WeddingShootConfigData
{
	/// <summary>
	/// Each list holds between 1 and 6 pairs, in the same order as the card's slots.
	/// </summary>
	private Dictionary<int, List<Pair<int, int>>> m_SizeData;

	public WeddingShootConfigData()
	{
		m_SizeData = new Dictionary<int, List<Pair<int, int>>>();
		m_SizeData.Add(1, new List<Pair<int, int>>()
		{
			new Pair<int, int>(3, 2),
			new Pair<int, int>(3, 5),
			new Pair<int, int>(4, 3),
		});
		m_SizeData.Add(2, new List<Pair<int, int>>()
		{
			new Pair<int, int>(6, 7),
			new Pair<int, int>(5, 3),
			new Pair<int, int>(5, 3),

		});
		m_SizeData.Add(3, new List<Pair<int, int>>()
		{
			new Pair<int, int>(6, 5),
		});
		m_SizeData.Add(4, new List<Pair<int, int>>()
		{
			new Pair<int, int>(5, 6),
		});
		m_SizeData.Add(5, new List<Pair<int, int>>()
		{
			new Pair<int, int>(3, 4),
			new Pair<int, int>(3, 4),
			new Pair<int, int>(3, 4),
		});
		m_SizeData.Add(6, new List<Pair<int, int>>()
		{
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(3, 5),
		});
		m_SizeData.Add(7, new List<Pair<int, int>>()
		{
			new Pair<int, int>(3, 2),
		});
		m_SizeData.Add(8, new List<Pair<int, int>>()
		{
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
		});
		m_SizeData.Add(9, new List<Pair<int, int>>()
		{
			new Pair<int, int>(1, 1),
		});
		m_SizeData.Add(10, new List<Pair<int, int>>()
		{
			new Pair<int, int>(4, 3),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(4, 3),
			new Pair<int, int>(4, 3),

			new Pair<int, int>(1, 1),
			new Pair<int, int>(4, 3),
		});
		m_SizeData.Add(11, new List<Pair<int, int>>()
		{
			new Pair<int, int>(2, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
			new Pair<int, int>(1, 1),
		});
		m_SizeData.Add(12, new List<Pair<int, int>>()
		{
			new Pair<int, int>(4, 3),
			new Pair<int, int>(4, 3),
			new Pair<int, int>(3, 4),
			new Pair<int, int>(3, 4),
		});

	}

	/// <summary>
	/// Example: GetList(3) returns the single pair (6,5), and GetList(0) returns an empty list.
	/// </summary>
	public List<Pair<int, int>> GetList(int cardIndex)
	{
		if (m_SizeData.ContainsKey(cardIndex))
		{
			return m_SizeData[cardIndex];
		}
		else
		{
			return new List<Pair<int, int>>();
		}
	}
}
