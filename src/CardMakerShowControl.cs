/*
 * Loads and shows the finished wedding card and records it in the save data. SetResultData must
 * precede LoadCard, which reads the score and result type from it. LoadCard reads the big card
 * image into m_RawCard, adds a card entry with the current time to the saved card list and saves.
 * It then clears the result's background and card files. Play briefly locks touch before showing
 * the tap button. Closing by tap or back button runs the close action at most once, and only after
 * SetCloseEnable(true).
 */
using System.Collections;
using System;
using UnityEngine;
using TabTale;
using UnityEngine.UI;
using ZenmeNia;
using Game.Wedding;
using System.Collections.Generic;

using Game.SaveModule;

public class CardMakerShowControl : GameBackView
{
    private CardItemData m_ItemData;
    private WeddingResultData m_ResultData;
    private List<int> m_BgShowList;

    [Inject]
    public GameSaveModule m_SaveModule { get; set; }

    [SerializeField]
    private CocoUINormalButton m_TapButton;

    [SerializeField]
    private RawImage m_RawCard;

    [SerializeField]
    private Transform m_CardItemRoot;

    [SerializeField]
    private Transform m_Anchor_Left;

    [SerializeField]
    private Transform m_Anchor_Right;

    private List<Texture2D> m_TextureList;

    private int m_CardIndex;

    private Action m_CloseAction;

    public static CardMakerShowControl Create(Transform parent)
    {
        return CocoLoad.Instantiate<CardMakerShowControl>("wedding_card_show", parent, CocoLoad.TransStayOption.Local);
    }

    protected override void Start()
    {
        base.Start();
        m_TapButton.OnClickEvent += Close;
    }

    public void SetCloseAction(Action action)
    {
        m_CloseAction = action;
    }

    public void SetResultData(WeddingResultData resultData)
    {
        m_ResultData = resultData;
    }

    protected override void OnBackButtonClick()
    {
        base.OnBackButtonClick();
        Close(null);
    }

    bool m_InClose;

    bool m_CloseEnable;

    /// <summary>
    /// Both guards must pass. Closing stays disabled until SetCloseEnable(true), and once m_InClose
    /// is set, later taps or back presses do nothing.
    /// </summary>
    public void Close(CocoUINormalButton button)
    {
        if(!m_CloseEnable)
        return;

        if (m_InClose)
            return;
        m_InClose = true;
        if (m_CloseAction != null)
        {
            m_CloseAction();
        }
    }


    public IEnumerator LoadCard()
    {
        m_BgShowList = new List<int>();
		gameObject.SetActive(true);
        m_TextureList = new List<Texture2D>();
        yield return new WaitForEndOfFrame();      

        yield return LoadCardItem();

        yield return new WaitForEndOfFrame();
        ClearFile();

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Touch is disabled for 0.1 s, then the tap button appears and touch is restored.
    /// </summary>
    public IEnumerator Play()
    {
        CocoMainController.Instance.TouchEnable = false;
        yield return new WaitForSeconds(0.1f);
        
        m_TapButton.gameObject.SetActive(true);
        CocoMainController.Instance.TouchEnable = true;
    }

    IEnumerator LoadCardItem()
    {
        // The path comes from the saved result's big-card path, not from m_ResultData.
        var loadPath = WeddingSceneData.GetCardPath(m_SaveModule.WeddingResultData.cardBigPath);
        WWW www = new WWW(loadPath);
        yield return www;

        // On a load error or empty bytes, m_RawCard keeps its current texture, but the save entry
        // below is still written.
        if (www != null && string.IsNullOrEmpty(www.error))
        {
            var data = www.bytes;
            if (data != null && data.Length > 0)
            {
                // LoadImage replaces the 2x2 size with the decoded image's size.
                var mesh = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                mesh.wrapMode = TextureWrapMode.Clamp;
                mesh.LoadImage(data);
                m_RawCard.texture = mesh;
            }
        }

        yield return new WaitForEndOfFrame();

        m_ItemData = new CardItemData();
        m_ItemData.path = m_SaveModule.WeddingResultData.cardSmallPath;
        m_ItemData.cardPath = m_SaveModule.WeddingResultData.cardBigPath;
        
        m_ItemData.score = m_ResultData.GetResultScore();
        m_ItemData.result = m_ResultData.GetResultType();
        m_ItemData.time = DateTime.Now;

        // The entry is saved before LoadCard calls ClearFile on the result's files.
        m_SaveModule.CardData.AddItemData(m_ItemData);
        m_SaveModule.SaveState();
    }

    private void ClearFile()
    {
        m_ResultData.bgData.CLearFile();
        m_ResultData.cardData.CLearFile();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ClearAssets();
    }

    /// <summary>
    /// Destroys the listed textures and the decoded card texture. Once the list is null, repeat
    /// calls return early.
    /// </summary>
    private void ClearAssets()
    {
        if (m_TextureList == null)
            return;

        foreach (var obj in m_TextureList)
        {
            Destroy(obj);
        }

        m_TextureList.Clear();
        m_TextureList = null;

        if (m_RawCard != null && m_RawCard.texture != null)
        {
            Destroy(m_RawCard.texture);
            m_RawCard.texture = null;
        }
    }

    public void SetCloseEnable(bool enable)
    {
        m_CloseEnable = enable;
    }
}
