/*
 * Fits a raw image and its background frame to the image's texture. Wider-than-tall textures are
 * scaled to 500 units wide, and all others to 400 units tall. The frame takes the scaled size plus
 * a 20-unit margin.
 */
using UnityEngine;

using UnityEngine.UI;
using TabTale;


public class CardMakerBgItem : MonoBehaviour
{
    [SerializeField]
    private RectTransform m_BgRectTransfrom;

    public RawImage rawImage;

    public void SuitSize()
    {						 
        int width = rawImage.texture.width;
        int height = rawImage.texture.height;
		
		rawImage.rectTransform.SetWidth(width);
        rawImage.rectTransform.SetHeight(height);
                      
        // Square textures take the else branch. For example, 1000x800 gives a scale of 0.5 and a
        // 520x420 frame.
        if (width > height)
        {						 
            float value = 500f / width;
            rawImage.transform.localScale = Vector3.one * value;
            m_BgRectTransfrom.SetWidth(width * value + 20);
            m_BgRectTransfrom.SetHeight(height * value + 20);
			
        }
        else
        {
            float value = 400f / height;

            rawImage.transform.localScale = Vector3.one * value;
            m_BgRectTransfrom.SetWidth(width * value + 20);
            m_BgRectTransfrom.SetHeight(height * value + 20);
        }

		
    }

}
