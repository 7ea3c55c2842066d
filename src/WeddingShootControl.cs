/*
 * Captures the screen through a supplied camera into a texture, shows it as a sprite in a popup,
 * and lets the player save the image or close the popup. Start wires both buttons and runs the
 * capture coroutine. The capture sets the panel to zero scale, flashes a mask, then pops the panel
 * in. Save and close share one flag, so only the first click acts. Both paths destroy the object
 * and then call OnFinish.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using ZenmeNia;
using UnityEngine.UI;
using GameView = TabTale.GameView;

public class WeddingShootControl : GameView
{
    [SerializeField] private GameObject m_ScaleParent;
    [SerializeField] private GameObject m_End;
    [SerializeField] private CocoUINormalButton m_ButtonSave;
    [SerializeField] private CocoUINormalButton m_ButtonClose;
    [SerializeField] private Image m_ShootImage;
    [SerializeField] private Image m_MaskImage;
    private Texture2D m_Texture;
    private Sprite m_Sprite;
    private Image m_ImageScreen;
    private string m_TextureName;
    /// <summary>
    /// Set by the first Save or Close click and never cleared, so any later click on either button
    /// is ignored.
    /// </summary>
    private bool m_InClose;

    public System.Action OnFinish;

    [Inject]
    public SaveImageSignal SaveImageSignal
    {
        get;
        set;
    }

    public static WeddingShootControl Create(Transform parent)
    {
        return CocoLoad.Instantiate<WeddingShootControl>("wedding_dance_shoot", parent, CocoLoad.TransStayOption.Local);
    }

    public static WeddingShootControl CreatePhoto(Transform parent)
    {
        return CocoLoad.Instantiate<WeddingShootControl>("wedding_photo_shoot", parent, CocoLoad.TransStayOption.Local);
    }

    public void SetTextureName(string textureName)
    {
        m_TextureName = textureName;
    }

    private Camera m_Camera;

    /// <summary>
    /// Must be called before Start runs, because TakeShoot reads the camera before its first yield,
    /// inside Start.
    /// </summary>
    public void SetCamera(Camera camera)
    {
        m_Camera = camera;
    }
    
    protected override void Start()
    {
        base.Start();
        m_ButtonSave.OnClickEvent += Save;
        m_ButtonClose.OnClickEvent += ClosePopup;
        StartCoroutine(TakeShoot());
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Clear();
    }

    /// <summary>
    /// Texture and sprite created at runtime are not freed with the GameObject, so they are
    /// destroyed here explicitly.
    /// </summary>
    private void Clear()
    {
        if (m_Texture != null)
        {
            Destroy(m_Texture);
            m_Texture = null;
        }
        if (m_Sprite != null)
        {
            Destroy(m_Sprite);
            m_Sprite = null;
        }
    }

    private IEnumerator TakeShoot()
    {
        m_ScaleParent.transform.localScale = Vector3.zero;
        Rect rect = new Rect(0f, 0f, (float)Screen.width, (float)Screen.height);
        Texture2D texture = CCShot.GetScreenShotWithRect(rect, m_Camera, TextureFormat.ARGB32);

        // The rect covers the whole texture, and the zero pivot anchors the sprite at its
        // bottom-left corner.
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
        m_ShootImage.sprite = sprite;

        m_Sprite = sprite;
        m_Texture = texture;

        yield return new WaitForEndOfFrame();

        // Alpha rises from 0 to 0.4 over 0.1 s, and the ping-pong loop brings it back, about 0.2 s
        // in all, which the next wait matches.
        LeanTween.value(gameObject, (float percent) =>
        {
            m_MaskImage.color = new Color(1, 1, 1, 0.4f * percent);
        }, 0, 1, 0.1f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.2f);
        // Starts at 0.8 and eases to full size over 0.3 s with a slight overshoot.
        m_ScaleParent.transform.localScale = Vector3.one * 0.8f;
        LeanTween.scale(m_ScaleParent, Vector3.one, 0.3f).setEaseInOutBack();

        yield return new WaitForSeconds(0.4f);
    }

    private void Save(CocoUINormalButton button)
    {
        if (m_InClose)
        {
            return;
        }
        m_InClose = true;

        StartCoroutine(SaveTexture());
    }

    private void ClosePopup(CocoUINormalButton button)
    {
        if (m_InClose)
        {
            return;
        }
        m_InClose = true;

        StartCoroutine(ClosePopup());
    }

    private IEnumerator ClosePopup()
    {
        LeanTween.scale(m_ScaleParent, Vector3.zero, 0.2f);
        yield return new WaitForSeconds(0.2f);
        // Destroy takes effect at the end of the frame, so OnFinish still runs.
        Destroy(gameObject);
        if (OnFinish != null)
        {
            OnFinish();
        }
    }

    private IEnumerator SaveTexture()
    {
        // Cleared by the save callback and polled by WaitUntil each frame; if the callback never
        // fires, the popup stays open.
        bool m_InSave = true;
        string textureName = DateTime.Now.Ticks.ToString() + ".jpg";
        string path = CCShot.SaveTexture(textureName, m_Texture);
        SaveImageSignal.Dispatch(path, (success) =>
        {
            Debug.LogError("TakeShoot save = " + success);
            m_InSave = false;
        });

        yield return new WaitUntil(() => { return !m_InSave; });

        // Over 0.5 s, moves the panel to m_End, shrinks it to a tenth and turns it half a circle;
        // the wait below matches.
        LeanTween.move(m_ScaleParent, m_End.transform.position, 0.5f);
        LeanTween.scale(m_ScaleParent, Vector3.one * 0.1f, 0.5f);
        LeanTween.rotateAroundLocal(m_ScaleParent, Vector3.forward, -180, 0.5f);

        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
        if (OnFinish != null)
        {
            OnFinish();
        }
    }
}
