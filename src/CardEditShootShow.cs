/*
 * Coroutine that shows a captured texture as a framed pop-up. It sizes the image to the texture
 * and its background 20 units larger, waits a frame, then grows the parent from 80% up to a scale
 * that makes the image 450 units tall. It holds for 0.7 s, then slides the parent down to y -800
 * and returns once the slide ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TabTale;

public class CardEditShootShow : MonoBehaviour
{
	[SerializeField]
    private GameObject m_ScaleParent;
	[SerializeField]
	private RawImage m_ShowImage;
	[SerializeField]
	private Image m_Bg;


	public IEnumerator Play(Texture texture)
	{

		texture.wrapMode = TextureWrapMode.Clamp;

		// For example, a 900-pixel-tall texture gives 0.5, so the image shows 450 units tall.
		float middleScale = 450f / texture.height;

		m_ShowImage.texture = texture;
		m_ShowImage.rectTransform.SetWidth(texture.width);
		m_ShowImage.rectTransform.SetHeight(texture.height);
		m_Bg.rectTransform.SetWidth(texture.width + 20);
		m_Bg.rectTransform.SetHeight(texture.height + 20);
		m_ShowImage.texture = texture;

		yield return new WaitForEndOfFrame();

		
		m_ScaleParent.gameObject.SetActive(true);
        m_ScaleParent.transform.localPosition = Vector3.zero;
		m_ScaleParent.transform.localScale = Vector3.one * 0.8f * middleScale;
		LeanTween.scale (m_ScaleParent, Vector3.one * middleScale, 0.3f).setEaseInOutBack ();

		yield return new WaitForSeconds(0.7f);

		LeanTween.moveLocalY (m_ScaleParent, -800f, 0.5f);

		yield return new WaitForSeconds(0.5f);
	}



}
