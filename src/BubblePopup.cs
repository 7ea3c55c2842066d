/*
 * Animates a pop-up made of button items and a white background. Start calls Init, which shrinks
 * every item to zero scale and makes BgWhite transparent. ShowCoroutine then grows the first three
 * items with LeanTween, one after another. Hide cancels that sequence if it is running and starts
 * HideCoroutine. IntroSceneManager instantiates this popup as its think bubble and fades BgWhite
 * and toggles BgWhiteCloud directly.
 */
using System.Collections;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class BubblePopup : GameView
{
    [SerializeField]
    private GameObject[] _buttonItem;

    [SerializeField]
    public Image BgWhite;

    [SerializeField]
    public Image BgWhiteCloud;
    
    private Coroutine _showCoroutine;

    private float _time = 0.3f;
    private bool _isClickEnable = true;

    #region UI Methods

    protected override void Start()
    {
        base.Start();
        Init();
    }

    /// <summary>
    /// Items start invisible at zero scale, and only a ShowItem tween grows them back to
    /// Vector3.one.
    /// </summary>
    private void Init()
    {
        foreach (GameObject item in _buttonItem)
        {
            item.transform.localScale = Vector3.zero;
        }
        BgWhite.color = Color.clear;
    }

    private void Show()
    {
        _showCoroutine = StartCoroutine(ShowCoroutine());
    }

    /// <summary>
    /// The show sequence is stopped first so that it cannot keep scaling items while the hide runs.
    /// </summary>
    public void Hide()
    {
        if (_showCoroutine != null)
        {
            StopCoroutine(_showCoroutine);
        }
        StartCoroutine(HideCoroutine());
    }

    #endregion

    #region LogicContent

    /// <summary>
    /// Reveals items 0, 1 and 2 at 0.05 s intervals, so _buttonItem needs at least three entries or
    /// the indexing throws.
    /// </summary>
    IEnumerator ShowCoroutine()
    {
        ShowItem(_buttonItem[0]);
        yield return new WaitForSeconds(0.05f);
        ShowItem(_buttonItem[1]);
        yield return new WaitForSeconds(0.05f);
        ShowItem(_buttonItem[2]);
        yield return new WaitForSeconds(0.05f);
        yield return new WaitForSeconds(2f);
    }

    /// <summary>
    /// Deactivates the third item and then the second; the first item is left as it is.
    /// </summary>
    IEnumerator HideCoroutine()
    {
        _buttonItem[2].SetActive(false);
        _buttonItem[1].SetActive(false);
        yield return new WaitForEndOfFrame();
    }

    private void ShowItem(GameObject obj, float time = 0.3f)
    {
        LeanTween.scale(obj, Vector3.one, time).setEaseInSine();
    }

    private void ShowDialog(GameObject obj, float time = 0.3f)
    {
        LeanTween.scale(obj, Vector3.one, time).setEaseInOutQuad();
    }

    private void HideItem(GameObject obj, float time = 0.3f)
    {
        LeanTween.scale(obj, Vector3.back, time).setEaseInSine();
    }

    #endregion
}
