/*
 * Plays one fill-progress item from an inspector list and remembers it so Stop can cancel it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 进度条
/// </summary>
public class ContestProcessControl : MonoBehaviour
{
    // 进度Item列表
    [SerializeField]
    private List<ContestProcessItem> m_Items;

    // 当前播放的Item
    private ContestProcessItem m_PlayItem;

    /// <summary>
    /// 播放
    /// </summary>
    public void Play(int index, float time, float normalizedTime = 0)
    {
        // Indices past the end clamp to the last item, e.g. 15 with 12 items plays item 11;
        // negative indices are not clamped.
        if (index >= m_Items.Count)
        {
            index = m_Items.Count - 1;
        }
        m_PlayItem = m_Items[index];
        m_PlayItem.Play(time, normalizedTime);
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        if (m_PlayItem != null)
        {
            m_PlayItem.Stop();
        }
    }
}
