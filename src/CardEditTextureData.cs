/*
 * Holds wrapped Texture2D entries; ClearNoUsed destroys and drops every entry whose used flag is
 * false.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardEditTextureData
{
	public List<CardEditTexture> list = new List<CardEditTexture>();
	
	public void ClearNoUsed()
	{
		int count = list.Count;
		// Walks backward so RemoveAt never shifts an entry that has not been visited yet.
		for(int i=count-1;i>=0;i--)
		{
			CardEditTexture cardTexture = list[i];
			if(cardTexture.used)
				continue;
			
			GameObject.Destroy(cardTexture.texture);
            cardTexture.texture = null;
			list.RemoveAt(i);
		}
	}
	
	public void AddTexture(Texture2D texture2D)
	{
		CardEditTexture cardTexture = new CardEditTexture(texture2D);
		list.Add(cardTexture);
	}
	
}
