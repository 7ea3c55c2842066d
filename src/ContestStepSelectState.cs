using UnityEngine;
using UnityEngine.UI;

public class ContestStepSelectState : MonoBehaviour
{
    /// <summary>
    /// Icon
    /// </summary>
    [SerializeField]
    private Image m_Icon;

    /// <summary>
    /// 正常状态
    /// </summary>
    [SerializeField]
    private Sprite m_SpreiteNormal;

    /// <summary>
    /// 选中状态
    /// </summary>
    [SerializeField]
    private Sprite m_SpriteSelect;

    /// <summary>
    /// 设置是否是选中状态
    /// </summary>
    public void SetSelectEnable(bool selectEnable)
    {
        // Only swaps the sprite on m_Icon; the Image's size and colour stay as they are.
        m_Icon.sprite = selectEnable ? m_SpriteSelect : m_SpreiteNormal;
    }
}
