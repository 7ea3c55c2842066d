/*
 * Enlarges a saved card image from the position of the clicked album item and shrinks it back on
 * close. Show starts the ShowAnim coroutine, which blocks touch input, places the panel at zero
 * scale over the item, and waits for LoadSaveImage to read the file into a new texture before
 * tweening the panel to the centre. Close tweens the panel back to the stored item position and,
 * once the scale tween finishes, hides it and destroys that texture. The _showCard flag is set and
 * cleared at once in Show and Close, so it is already true while the open animation still plays.
 */
using System.Collections;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class CardImageControl : MonoBehaviour
{
    [SerializeField] private TallenorUINormalButton _closeButton;
    [SerializeField] private TallenorUINormalButton _closebg;
    [SerializeField] private GameObject _mask;
    [SerializeField] private GameObject _manPanel;
    [SerializeField] private RawImage _mainImage;
    /// <summary>
    /// Seconds for each open and close tween, also used as the wait before touch is re-enabled.
    /// </summary>
    private float _animtime = 0.4f;
    private bool _showCard;
    /// <summary>
    /// World position of the clicked item, kept so Close can move the panel back to it.
    /// </summary>
    private Vector3 _originPos;
    public bool ShowCard => _showCard;

    void Start()
    {
        _manPanel.SetActive(false);
        _mask.SetActive(false);
        // The close button and the background both run the same close path.
        _closeButton.OnClickEvent += OnCloseButtonClick;
        _closebg.OnClickEvent += OnCloseButtonClick;
    }

    public void Show(CardItemData data, GameObject target)
    {
        // Ignores further clicks while a card is open or opening.
        if (_showCard)
        {
            return;
        }

        _manPanel.SetActive(true);
        _mask.SetActive(true);
        _originPos = target.transform.position;
        StartCoroutine(ShowAnim(data.GetCardPath(), target));
        _showCard = true;
    }

    private IEnumerator ShowAnim(string path, GameObject target)
    {
        
        TallenorMainController.Instance.TouchEnable = false;
        _mask.SetActive(true);
        // Starting at zero scale on the item makes the card appear to grow out of it.
        _manPanel.transform.localScale = Vector3.zero;
        _manPanel.transform.position = target.transform.position;
        // The tweens start only after loading ends, so the image is in place before it becomes
        // visible.
        yield return LoadSaveImage(path);
        LeanTween.scale(_manPanel, Vector3.one, _animtime);
        LeanTween.moveLocal(_manPanel, Vector3.zero, _animtime);
        yield return new WaitForSeconds(_animtime);
        TallenorMainController.Instance.TouchEnable = true;
    }
    
    private IEnumerator LoadSaveImage(string imageName)
    {
        // An empty path leaves the image as it is and skips loading.
        if (string.IsNullOrEmpty(imageName))
        {
            yield break;
        }

        string pTexturePath = imageName;
        Debug.LogError(pTexturePath);
        Texture2D pPreViewTexture = null;
        using (WWW www = new WWW(pTexturePath))
        {
            yield return www;

            // Check for errors
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                // On a load error the coroutine stops here and the previous texture stays.
                yield break;
            }

            // The 2×2 size is only a start; LoadImage resizes the texture to the decoded image.
            pPreViewTexture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
            pPreViewTexture.LoadImage(www.bytes);
            www.Dispose();
        }

        if (pPreViewTexture != null)
        {
            _mainImage.texture = pPreViewTexture;
            // The UV rect comes from the helper's fit of the texture to the image's RectTransform.
            Rect adaptRect = CCTool.AutoAdaptImage(_mainImage.GetComponent<RectTransform>(), pPreViewTexture);
            _mainImage.uvRect = adaptRect;
        }
    }

    public void Close()
    {
        // Touch stays off until the scale tween's completion callback turns it back on.
        TallenorMainController.Instance.TouchEnable = false;
        LeanTween.move(_manPanel, _originPos, _animtime);
        LeanTween.scale(_manPanel, Vector3.zero, _animtime).onComplete = ()=>
        {
            TallenorMainController.Instance.TouchEnable = true;
            _mask.SetActive(false);
            _manPanel.SetActive(false);
            DisPoseTexture();
        };
        _showCard = false;
    }

    private void DisPoseTexture()
    {
        if (_mainImage.texture != null)
        {
            // Textures created at runtime are not freed with their references, so each loaded card
            // is destroyed here.
            Destroy(_mainImage.texture);
            _mainImage.texture = null;
        }
    }


    private void OnCloseButtonClick(TallenorUINormalButton button)
    {
        Close();
    }

    
}
