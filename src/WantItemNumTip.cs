/*
 * Shows a count with a plus sign, so 3 appears as "+3".
 */
using UnityEngine;
using UnityEngine.UI;

public class WantItemNumTip : MonoBehaviour
{
    [SerializeField]
    private Text _text;

    public void SetNum(int num)
    {
        _text.text = string.Format("+{0}", num);
    }
}
