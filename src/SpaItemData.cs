/*
 * Tracks target points and the indices marked finished. AddFinished ignores duplicates, completion
 * means the counts match, and Clear keeps the points.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpaItemData
{

	public List<Vector2> m_PosData;

	public List<int> m_FinishedData = new List<int>();


	public SpaItemData(params Vector2[] array)
	{
		m_PosData = new List<Vector2>(array);
	}

	public void Clear()
	{
		m_FinishedData.Clear();
	}

	public bool IsFinished(int index)
	{
		return m_FinishedData.Contains(index);
	}

	public void AddFinished(int index)
	{
		if (m_FinishedData.Contains(index))
		{
			return;
		}
		m_FinishedData.Add(index);
	}

	public bool IsAllFinished()
	{
		return m_FinishedData.Count == m_PosData.Count;
	}



}
