using UnityEngine;
using ZenmeNia;

/// <summary>
/// A tutorial hand: ShowHandClick puts the hand at a position and plays a tap (a ping-pong press scale);
/// HideHandClick stops and hides it.
/// </summary>
public class CCGuideManager : MonoBehaviour
{
    public const string HandPath = "guide_hand";

    private GameObject m_Hand;

    public static CCGuideManager Create(Transform parent)
    {
        GameObject go = new GameObject("CCGuideManager");
        go.transform.SetParent(parent, false);
        return go.AddComponent<CCGuideManager>();
    }

    private GameObject Hand
    {
        get
        {
            if (m_Hand == null)
            {
                m_Hand = CocoLoad.Instantiate(HandPath, transform, CocoLoad.TransStayOption.Local);
                m_Hand.SetActive(false);
            }
            return m_Hand;
        }
    }

    /// <summary>Shows the tap at a world position (or a local one under this manager).</summary>
    public void ShowHandClick(Vector3 position, bool isLocalPosition)
    {
        GameObject hand = Hand;
        LeanTween.cancel(hand);
        hand.SetActive(true);
        if (isLocalPosition) hand.transform.localPosition = position;
        else hand.transform.position = position;
        hand.transform.localScale = Vector3.one;
        LeanTween.scale(hand, Vector3.one * 0.85f, 0.4f).setEaseInOutSine().setLoopPingPong();
    }

    public void HideHandClick()
    {
        if (m_Hand == null) return;
        LeanTween.cancel(m_Hand);
        m_Hand.transform.localScale = Vector3.one;
        m_Hand.SetActive(false);
    }
}
