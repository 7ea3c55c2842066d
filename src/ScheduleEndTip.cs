/*
 * Shows the card after the last scheduled day: day 10 or earlier shows "More...", and day 11 or
 * later shows "Even More".
 */
using UnityEngine;
using UnityEngine.UI;

public class ScheduleEndTip : MonoBehaviour {

    [SerializeField]
    Text _dayText;
    [SerializeField]
    Text _tipText;

    public void Init(int day)
    {
        _dayText.text = string.Format("Day {0}", day);
        if (day <= 10)
        {
            _tipText.text = "More...";
        }
        else
        {
            _tipText.text = "Even More";
        }
    }
}
