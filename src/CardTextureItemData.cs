/*
 * Plain data holder with an index, an enabled flag and a path.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardTextureItemData
{
	public int index;
	public bool enable;
	public string path;
}
