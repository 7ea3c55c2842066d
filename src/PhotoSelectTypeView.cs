/*
 * A popup that lets the player pick a PhotoType. Show scales it in, and a click highlights the
 * chosen button. Then, 0.2 s later, Hide scales it out, destroys it and passes the chosen button's
 * data to OnCloseAction. Touch input stays off from the start of the closing tween until it
 * completes.
 */
using ZenmeNia;
using System;
using UnityEngine;

/// <summary>
/// Carries a PhotoType as its button data and adds no members of its own.
/// </summary>
public class PhotoSelectTypeItem : CocoUIDataButton<PhotoSelectTypeItem, PhotoType>
{
}

public class PhotoSelectTypeView : MonoBehaviour
{
    [SerializeField]
    private GameObject m_ShowRoot;
    [SerializeField]
    private GameObject m_ButtonRoot;
    [SerializeField]
    private GameObject m_SelectObj;

    public System.Action<PhotoType> OnCloseAction;
    private PhotoSelectTypeItem m_SelectButton;
    // Use this for initialization
    void Start()
    {
        InitButtons();
    }

    public void Show()
    {
        m_ShowRoot.transform.localScale = Vector3.zero;
        LeanTween.cancel(m_ShowRoot);
        // Ignores time scale so the popup still animates when Time.timeScale is 0.
        LeanTween.scale(m_ShowRoot, Vector3.one, 0.5f).setEaseInOutSine().setIgnoreTimeScale(true);
    }

    private bool m_InHide;
    private void Hide()
    {
        if (m_InHide)
        {
            return;
        }
        m_InHide = true;
        CocoMainController.Instance.TouchEnable = false;
        LeanTween.cancel(m_ShowRoot);
        LeanTween.scale(m_ShowRoot, Vector3.zero, 0.5f).setEaseInOutSine().setIgnoreTimeScale(true).setOnComplete(() =>
        {
            Destroy(gameObject);
            CocoMainController.Instance.TouchEnable = true;
            if(OnCloseAction != null)
            {
                // m_SelectButton is set before Hide can be scheduled, and Destroy takes effect
                // only after this frame, so the callback still runs to the end.
                OnCloseAction(m_SelectButton.ButtonData);
            }
        });
    }

    private void InitButtons()
    {
        var buttons = m_ButtonRoot.GetComponentsInChildren<PhotoSelectTypeItem>();
        foreach (var button in buttons)
        {
            button.OnClickAction = OnButtonClick;
        }
    }

    private void OnButtonClick(PhotoSelectTypeItem button)
    {
        if (m_InHide)
        {
            return;
        }
        if (button == null)
        {
            return;
        }
        // Clicking another button within the 0.2 s delay moves the highlight and changes the
        // reported choice, because Hide reads m_SelectButton when its tween ends; once Hide
        // starts, clicks are ignored.
        if (m_SelectButton == button)
        {
            return;
        }
        m_SelectButton = button;
        m_SelectObj.gameObject.SetActive(true);
        m_SelectObj.transform.position = button.transform.position;
        LeanTween.delayedCall(gameObject, 0.2f, Hide);
    }
}
