/*
 * Builds one draggable mask item over each raw image of a CardMakerItem and tracks which photo
 * slots are filled. SetCardItem must run first, because it creates the items and the enable flags
 * that every other method indexes by slot. SetTexture fills or empties a slot on both this object
 * and the card item. GetTextureList reads back the filled slots, and ClearTexture destroys the
 * shown photos and drops the item list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardEditCardItem : MonoBehaviour
{
	[SerializeField]
	private CardEditMaskItem m_MakeItemPrefabs;

	private CardMakerItem m_CardItem;

	private List<CardEditMaskItem> m_ItemList;

	/// <summary>
	/// One flag per slot, true only while SetTexture has put a non-null photo there.
	/// </summary>
	private bool[] m_ImageEnableArray;

	public void SetCardItem(CardMakerItem item)
	{
		this.m_CardItem = item;
		this.InitRawImage();
	}

	private void InitRawImage()
	{
		this.m_ItemList = new List<CardEditMaskItem>();
		int index = 0;
		foreach (RawImage current in m_CardItem.m_RawImageArray)
		{
			// Each item is parented to the card's MaskShowRoot and placed at its raw image's world
			// position. It also gets its slot index, which it reports back through its Index
			// property.
			CardEditMaskItem cardEditMaskItem = UnityEngine.Object.Instantiate<CardEditMaskItem>(this.m_MakeItemPrefabs, m_CardItem.MaskShowRoot);
			cardEditMaskItem.transform.position = current.transform.position;
			cardEditMaskItem.Init(index, current);
			this.m_ItemList.Add(cardEditMaskItem);
			index++;
		}
		this.m_ImageEnableArray = new bool[m_CardItem.m_ImageEnableArray.Length];
		for (int i = 0; i < this.m_ImageEnableArray.Length; i++)
		{
			this.m_ImageEnableArray[i] = false;
		}
	}

	public void SetDragAction(Action<CardEditMaskItem> startAction, Action<CardEditMaskItem, Vector3> endAction)
	{
		foreach (CardEditMaskItem current in this.m_ItemList)
		{
			current.OnDragStartAction = startAction;
			current.OnDragEndAction = endAction;
		}
	}

	public void SetTexture(int index, Texture texture)
	{
		if (index < 0 || index >= this.m_ImageEnableArray.Length)
		{
			return;
		}
		// The card item keeps the photo too, so CardMakerItem.SaveTexture writes it out.
		this.m_CardItem.SetTexture(index, texture);
		if (texture != null)
		{
			this.m_ItemList[index].gameObject.SetActive(true);
			this.m_ItemList[index].SetTexture(texture);
			this.m_ImageEnableArray[index] = true;
			// The card item's own slot is set inactive while the mask item shows the photo, and
			// set active again when the slot is emptied.
			this.m_CardItem.SetItemActive(index, false);
		}
		else
		{
			this.m_ImageEnableArray[index] = false;
			this.m_ItemList[index].gameObject.SetActive(false);
			this.m_CardItem.SetItemActive(index, true);
		}
	}

	public void PlayPutDown(int index)
	{
		if (index < 0 || index >= this.m_ImageEnableArray.Length)
		{
			return;
		}
		this.m_ItemList[index].PlayPutDown();
	}

	public void SetTextureShowEnable(int index, bool enable)
	{
		this.m_ItemList[index].gameObject.SetActive(enable);
		this.m_CardItem.SetItemActive(index, enable);
	}

	public bool GetTextureEnable(int index)
	{
		if (index < 0 || index >= this.m_ImageEnableArray.Length)
		{
			return false;
		}
		return this.m_ImageEnableArray[index];
	}

	public Texture GetTexture(int index)
	{
		if (index < 0 || index >= this.m_ImageEnableArray.Length)
		{
			return null;
		}
		return this.m_ItemList[index].RawTexture;
	}

	/// <summary>
	/// Destroys each item's texture and sets the list to null. A second call returns at once, and
	/// SetCardItem must run again before any method that reads the list.
	/// </summary>
	public void ClearTexture()
	{
		if (null == this.m_ItemList)
		{
			return;
		}
		foreach (CardEditMaskItem current in this.m_ItemList)
		{
			current.ClearTexture();
		}
		this.m_ItemList.Clear();
		this.m_ItemList = null;
	}

	public Vector3 GetGuidePos()
	{
		return this.m_ItemList[0].transform.position;
	}

	public List<Texture> GetTextureList()
	{
		List<Texture> list = new List<Texture>();
		for (int i = 0; i < this.m_ItemList.Count; i++)
		{
			// An empty slot gives null, not the texture its hidden mask item still holds.
			list.Add(this.m_ImageEnableArray[i] ? this.m_ItemList[i].RawTexture : null);
		}
		return list;
	}
}
