/*
 * Holds a photo session's file names with its card index and time; the list is created on the
 * first add. GetShootPath wraps indices past the end, so index 5 of 3 names gives 2. CLearFile
 * deletes each listed file under persistentDataPath/wedding that exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeddingShootSaveData
{
	public int cardIndex;
	public DateTime time;
	public List<string> m_ScreenShootList;

	public void AddShootPath(string path)
	{
		if (m_ScreenShootList == null)
		{
			m_ScreenShootList = new List<string>();
		}

		m_ScreenShootList.Add(path);
	}

	public string GetShootPath(int index)
	{
		if (index >= m_ScreenShootList.Count)
		{
			index %= m_ScreenShootList.Count;
		}
		
		return m_ScreenShootList[index];
	}


	public void CLearFile()
	{
		if (m_ScreenShootList == null)
		{
			return;
		}
		foreach (var path in m_ScreenShootList)
		{
			var directoryPath = System.IO.Path.Combine(Application.persistentDataPath, "wedding");
			var file = System.IO.Path.Combine(directoryPath, path);

			if (System.IO.File.Exists(file))
			{
				Debug.LogError("ClearFile = "+file);
				System.IO.File.Delete(file);
			}
		}

	}
}
