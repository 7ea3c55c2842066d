/*
 * Button that shows how many photos remain. It starts parked off its resting spot with clicks off,
 * and only accepts clicks once the slide-in tween from Show completes.
 */
using ZenmeNia;
using Game.Wedding;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示拍照按钮
/// </summary>
public class CardEditShootButton : CocoUITweenScaleButton
{
    [SerializeField]
    Text m_TextNumber;

    public void SetCount(int count)
    {
        // At zero the button hides instead of showing 0, so no further shots can be requested.
        if (count == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            m_TextNumber.text = count.ToString();
        }
    }

    public void Init()
    {
        transform.SetLocal_Y(-120);
        handleClick = false;
    }

    public void Show()
    {
        LeanTween.moveLocalX(gameObject, 25, 0.3f);
        LeanTween.moveLocalY(gameObject, 60, 0.3f).setOnComplete(() => {
            handleClick = true;
        });
    }
}
