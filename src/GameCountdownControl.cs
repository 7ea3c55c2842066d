/*
 * Runs a three-step countdown as a coroutine, swapping sprites on an Image, popping each in with a
 * scale tween and ending with a go sound.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 参赛倒计时控制
/// </summary>
public class GameCountdownControl : MonoBehaviour
{
    [SerializeField]
    private Image m_Image;
    [SerializeField]
    private Sprite[] m_CountdownSpriteArray;

    //  变大停留
    public float stayTime = 0.4f;

    public void SetStayTime(float time)
    {
        stayTime = time;
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <returns></returns>
    public System.Collections.IEnumerator Play()
    {
        // Falls back to an Image on this object or its children; with none, the coroutine ends
        // without any sound.
        if (m_Image == null)
        {
            m_Image = this.GetComponentInChildren<Image>();
            if (m_Image == null)
            {
                yield break;
            }
        }
        Vector3 scale_start = Vector3.one * 0.5f;
        {
            // Uses sprites 0 to 2, so the array needs three. Each step lasts 0.3 + stayTime + 0.3
            // seconds: 1.0 s at the default 0.4, so 3.0 s pass before the go sound.
            for (int i = 0; i < 3; i++)
            {
                //播放音乐
                ZenmeNia.CocoAudio.PlaySound("Sfx/Video 2/Dance/dance_counter_321-0.2", false);

                m_Image.sprite = m_CountdownSpriteArray[i];
                m_Image.transform.localScale = scale_start;
                m_Image.gameObject.SetActive(true);
                LeanTween.scale(m_Image.gameObject, Vector3.one, 0.3f)
                    .setEaseInOutBack();
                yield return new WaitForSeconds(0.3f + stayTime);
                m_Image.gameObject.SetActive(false);
                yield return new WaitForSeconds(0.3f);
            }
        }
        ZenmeNia.CocoAudio.PlaySound("Sfx/Video 2/Dance/dance_counter_go-0.5", false);
    }
}
