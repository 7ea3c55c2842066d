/*
 * Pairs an editor photo with a flag marking whether it is used.
 */
using UnityEngine;

public class CardEditTexture
{
	public Texture2D texture;

	public bool used;

	public CardEditTexture(Texture2D _texture)
	{
		this.texture = _texture;
	}
}
