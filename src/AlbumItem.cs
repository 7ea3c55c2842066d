/*
 * Shows one saved album card. CreateItem instantiates the "Albumitem" prefab under a parent, fills
 * it from a CardItemData and numbers it. SetData starts a coroutine that loads the card image from
 * the data's path. It also sets the rating sprite and localized result text from the wedding
 * result, and hooks the card button so that clicks reach OnClickEvent with the data and this
 * GameObject. The texture made by the loader belongs to this item and is destroyed with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class AlbumItem : MonoBehaviour
{
    [SerializeField] RawImage _mainImage;
    [SerializeField] private Image _evaluateTip;
    [SerializeField] private TallenorUINormalButton _cardButton;
    [SerializeField] private Text _itemIndex;

    [SerializeField]
    private Text m_ResultText;
    
    /// <summary>
    /// Set by the caller after CreateItem; clicks are forwarded only while a handler is attached.
    /// </summary>
    public Action<CardItemData, GameObject> OnClickEvent;

    private CardItemData _data;
    /// <summary>
    /// Index is written as plain text, so the numbering base is the caller's choice: passing 0
    /// shows "0".
    /// </summary>
    public static AlbumItem CreateItem(CardItemData data, Transform parent, int Index)
    {
        AlbumItem item =
            TallenorLoad.Instantiate<AlbumItem>("Albumitem", parent, TallenorLoad.TransStayOption.Non);
        item.SetData(data);
        item.SetIndex(Index);
        return item;
    }

    private void SetData(CardItemData data)
    {
        _data = data;
        StartCoroutine(LoadSaveImage(data.GetLoadPath()));
        SetEvaluate();
        // Subscribes once per SetData call, and SetData is reached only from CreateItem, so each
        // item holds one subscription.
        _cardButton.OnClickEvent += OnItemClick;
    }

    void SetEvaluate()
    {
        // Values outside the five cases leave the prefab's sprite and text as they are. Okey
        // reuses the "rating_good" sprite but has its own text key.
        switch (_data.result)
        {
            case WeddingResultType.Amazing:
                TallenorSprite.SetSprite(_evaluateTip, "rating_amazing", false);
                this.m_ResultText.text = ZenmeNia.GameLocalization.Get("txt_result_amazing");
                break;
            case WeddingResultType.Excellent:
                TallenorSprite.SetSprite(_evaluateTip, "rating_excellent", false);
                this.m_ResultText.text = ZenmeNia.GameLocalization.Get("txt_result_excellent");
                break;
            case WeddingResultType.Great:
                TallenorSprite.SetSprite(_evaluateTip, "rating_great", false);
                this.m_ResultText.text = ZenmeNia.GameLocalization.Get("txt_result_great");
                break;
            case WeddingResultType.Good:
                TallenorSprite.SetSprite(_evaluateTip, "rating_good", false);
                this.m_ResultText.text = ZenmeNia.GameLocalization.Get("txt_result_good");
                break;
            case WeddingResultType.Okey:
                TallenorSprite.SetSprite(_evaluateTip, "rating_good", false);
                this.m_ResultText.text = ZenmeNia.GameLocalization.Get("txt_result_okay");
                break;
        }
    }

    void OnItemClick(TallenorUINormalButton item)
    {
        if (this.OnClickEvent != null)
        {
            this.OnClickEvent(_data, gameObject);
        }
    }

    void OnDestroy()
    {
        if (_mainImage != null)
        {
            // Runtime-created textures are not freed along with their GameObject, so the one set
            // by LoadSaveImage is destroyed here.
            Destroy(_mainImage.texture);
            _mainImage.texture = null;
        }
    }

    private void SetIndex(int index)
    {
        _itemIndex.text = index.ToString();
    }

    private IEnumerator LoadSaveImage(string imageName)
    {
        // A null or empty path sends no request, and the RawImage keeps whatever texture the
        // prefab has.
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
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                yield break;
            }
            // The 2x2 size is a placeholder, because LoadImage resizes the texture to the decoded
            // image. On a request error the coroutine stops before any texture is made.
            pPreViewTexture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
            pPreViewTexture.LoadImage(www.bytes);
            www.Dispose();
        }
        if (pPreViewTexture != null)
        {
            _mainImage.texture = pPreViewTexture;
            // The uvRect returned for this RectTransform and texture decides which part of the
            // image the RawImage shows.
            var rect = CCTool.AutoAdaptImage(_mainImage.GetComponent<RectTransform>(), pPreViewTexture);
            _mainImage.uvRect = rect;
        }
    }
}
