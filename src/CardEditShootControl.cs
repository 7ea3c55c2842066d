/*
 * Takes photos sized to the wedding card chosen for the current task. Init must run first, because
 * it measures the card. Play flashes a white mask, then stores a capture of the shoot camera's
 * view in the scene data and calls back; AutoPlay captures at once, with no flash and no InPlay
 * guard.
 */
using ZenmeNia;
using Game.Task;
using Game.Wedding;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class CardEditShootControl : GameView
{
    [SerializeField]
    Camera m_ShootCamera;

    [SerializeField]
    Image m_MaskImage;

    [SerializeField]
    CardEditShootShow m_ShowImagePrefabs;

    CardMakerItem m_CaidItem;
    WeddingShootConfigData m_ConfigData;

    /// <summary>
    /// Filled by LoadCard from the card's GetMaxSize; it stays zero until Init runs.
    /// </summary>
    Vector2 m_ShootSize;

    [Inject]
    public TaskRecordModel TaskModule { get; set; }

    [Inject]
    public Game.Wedding.WeddingSceneData SceneData { get; set; }

    bool m_InPlay;
    public bool InPlay
    {
        get
        {
            return m_InPlay;
        }
    }

    public void SetShootCamera(Camera camera)
    {
        m_ShootCamera = camera;
    }

    public void Init()
    {
        m_ShowImagePrefabs.gameObject.SetActive(false);

        LoadCard();
    }

    void LoadCard()
    {
        // The index is clamped to 1..12, so a stored 0 loads card 1 and 15 loads card 12; the card
        // object exists only long enough to read its size.
        var cardIndex = Mathf.Clamp(TaskModule.CurSelectTask.WeddingData.index_Card, 1, 12);
        m_CaidItem = CardMakerItem.Create(cardIndex, transform);
        m_ShootSize = m_CaidItem.GetMaxSize();
        Destroy(m_CaidItem.gameObject);
    }

    public IEnumerator Play(System.Action onShootAction)
    {
        if (m_InPlay)
        {
            yield break;
        }

        m_InPlay = true;

        m_MaskImage.gameObject.SetActive(true);

        // Mask alpha rises from 0 to 0.4 over 0.1 s and ping-pongs back once. The sound plays at
        // the peak, and the capture waits a further 0.1 s while the mask fades.
        LeanTween.value(m_MaskImage.gameObject, delegate (float percent) {
            m_MaskImage.color = new Color(1, 1, 1, 0.4f * percent);
        }, 0, 1, 0.1f).setLoopPingPong(1);

        yield return new WaitForSeconds(0.1f);
        CocoAudio.PlaySound("Sfx/Video 2/Dance/camera_flash-0.7");
        yield return new WaitForSeconds(0.1f);

        var texture = CardMakerShoot.GetScreenShotBySize(m_ShootCamera, m_ShootSize);
        SceneData.AddShootTexture(texture);

        // Runs only after the texture is stored; the dance UI uses it to decrement the shot count.
        if (onShootAction != null)
            onShootAction();

        m_MaskImage.gameObject.SetActive(false);

        m_InPlay = false;
    }

    public void AutoPlay()
    {
        var texture = CardMakerShoot.GetScreenShotBySize(m_ShootCamera, m_ShootSize);
        SceneData.AddShootTexture(texture);
    }
}
