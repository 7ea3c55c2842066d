using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进度Item
/// </summary>
public class ContestProcessItem : MonoBehaviour
{
    // 填充进度图片
    [SerializeField]
    private Image m_Image;

    /// <summary>
    /// 播放进度
    /// </summary>
    /// <param name="time"></param>
    /// <param name="normalizedTime"></param>
    public void Play(float time, float normalizedTime)
    {

        m_Image.fillAmount = normalizedTime;
        // Resuming partway through shortens the run: a time of 10 s started at 0.3 fills from 0.3
        // to 1 over 7 s.
        time *= (1 - normalizedTime);
        LeanTween.value(this.gameObject, (float percent) =>
        {
            m_Image.fillAmount = percent;
        }, normalizedTime, 1.0f, time);
    }
    /// <summary>
    /// 进度条停止运行
    /// </summary>
    public void Stop()
    {
        // Cancels every LeanTween on this GameObject, not only the fill tween.
        LeanTween.cancel(this.gameObject);
    }
}
