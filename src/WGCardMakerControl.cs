/*
 * Collects snapshots during the minigame and later hands them to the card editor. Play flashes a
 * white mask, plays a shutter sound, captures a texture at the card's maximum size and stores it.
 * m_InPlay drops any call that overlaps a running capture. SetCardEdit must be called before Play
 * or ShowEditManager. ShowEditManager moves the editor under this object and loads every stored
 * texture. The textures are destroyed when this object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;
using Game.Wedding;
using UnityEngine.UI;

using TabTale;

public class WGCardMakerControl : GameView
{
    [SerializeField]
    private CardMakerShoot m_ShootControl = null;

    [SerializeField]
    private Image m_MaskImage = null;

    [SerializeField]
    private RawImage m_ShowImage = null;
    [SerializeField]
    private CardEditShootShow m_TextureShow = null;

    [SerializeField]
    private Camera m_UICamera = null;

    private CardEditManager m_CardManager;
    private List<Texture> m_TextureList;

    private WeddingShootConfigData m_ConfigData;

    private bool m_InPlay = false;

    protected override void Start()
    {
        base.Start();
        m_TextureList = new List<Texture>();

        m_TextureShow.gameObject.SetActive(false);
    }

    public void SetCardEdit(CardEditManager cardManager)
    {
        m_CardManager = cardManager;
    }

    public IEnumerator Play()
    {
        if (m_InPlay) yield break;

        m_InPlay = true;
        m_MaskImage.gameObject.SetActive(true);
        LeanTween.value(gameObject, (float percent) =>
        {
            m_MaskImage.color = new Color(1, 1, 1, 0.4f * percent);
        }, 0, 1, 0.1f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.1f);
        CocoAudio.PlaySound("Sfx/Video 2/Dance/camera_flash-0.7", false);
        yield return new WaitForSeconds(0.1f);
        m_MaskImage.gameObject.SetActive(false);

        // The capture uses the card's maximum size, so the snapshot fits the editor's card.
        var texture = m_ShootControl.TakeShoot(m_CardManager.CardItem.GetMaxSize());
        m_TextureList.Add(texture);
        float middleScale = 450f / texture.height;

        m_InPlay = false;
    }

    public CardEditManager CardManager
    {
        get
        {
            return m_CardManager;
        }
    }

    public void ShowEditManager()
    {
        // The editor is reparented here, then its local scale and position are reset so it sits at
        // this object's origin.
        m_CardManager.transform.parent = transform;
        m_CardManager.gameObject.SetActive(true);
        m_CardManager.transform.localScale = Vector3.one;
        m_CardManager.transform.localPosition = Vector3.zero;
        m_CardManager.SetUICamera(m_UICamera);
        m_CardManager.LoadLeftCard(m_TextureList);
        gameObject.SetActive(true);
        m_CardManager.PlayGameGuide();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Captured textures are destroyed here when the control goes away, and the list is then
        // emptied.
        foreach (var texture in m_TextureList)
        {
            if (texture != null)
            {
                Destroy(texture);
            }
        }
        m_TextureList.Clear();
    }
}
