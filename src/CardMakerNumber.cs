/*
 * Shows a count as text, and hides its own object when the count is zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardMakerNumber : MonoBehaviour
{
    [SerializeField]
    private Text m_Text;
    
    public void SetCount(int count)
    {
        // Zero leaves the old text in place. A later nonzero count does not reactivate the object.
        if (count == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        m_Text.text = count.ToString();
    }

}
