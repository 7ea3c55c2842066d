/*
 * Title banner that grows from zero to full scale over 0.6 s when shown with a name, and shrinks
 * back before deactivating.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeddingStartBanner : MonoBehaviour
{
    [SerializeField]
    Text _name;

    public void Show(string Name)
    {
        gameObject.SetActive(true);
        _name.text = Name;

        transform.localScale = Vector3.zero;
        LeanTween.scale(gameObject, Vector3.one, 0.6f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void HideWithAnim()
    {
        LeanTween.scale(gameObject, Vector3.zero, 0.6f).onComplete = Hide;
    }
}
