/*
 * Coordinates the nose-strip step by wiring every child strip button to shared callbacks, blinking
 * a guide while a strip is dragged and driving a tray that slides in for a strip in use. When a
 * strip finishes, the tray slides out. Its callback then hides the plant mask, erases the
 * nose-strip textures and dispatches the next-step signal. StopsGuide is public so the category
 * control can end the blink.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;
using ZenmeNia;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CocoDebug;

public class SpaNosestripControl : MonoBehaviour
{
    public GameObject m_Guide;
    Coroutine m_GuideCoroutine;
    #region private prop
    List<SpaNosestripButton> buttons;
    SpaPlantControl m_PlantControl;

    [SerializeField]
    SpaTrayView m_TrayPrefab;

    [SerializeField]
    Vector3 guidePos;

    SpaTrayView m_Tray;

    Canvas _renderCanvas;
    #endregion
    #region  private method

    void Start()
    {
        // Buttons are gathered once at Start, and all of them share guidePos as their end
        // position.
        buttons = new List<SpaNosestripButton>(this.GetComponentsInChildren<SpaNosestripButton>());

        foreach (var item in buttons)
        {
            item.OnDragEnd = HidePlant;
            item.OnMoveEnd = OnMoveEnd;
            item.OnDrageStart = OnDragStart;
            item.SetEndPos(guidePos);
        }

        m_PlantControl = this.GetComponentInParent<SpaPlantControl>();
        _renderCanvas=this.GetComponentInParent<Canvas>();

        // The tray lives under the plant control's parent and stays hidden until a strip is in
        // use.
        m_Tray = CocoLoad.InstantiateOrCreate<SpaTrayView>(m_TrayPrefab.gameObject, m_PlantControl.transform.parent, CocoLoad.TransStayOption.Non);

        m_Tray.gameObject.SetActive(false);
    }

    /// <summary>
    /// The tray and every strip button are destroyed together with this control.
    /// </summary>
    void OnDestroy()
    {
        if (null != m_Tray)
        {
            UnityEngine.Object.Destroy(m_Tray.gameObject);
            m_Tray = null;
        }

        if (null != buttons)
        {
            foreach (var item in buttons)
            {
                if (null != item)
                {
                    UnityEngine.Object.Destroy(item.gameObject);
                }

            }
            buttons = null;
        }

    }
    void HidePlant()
    {
        m_PlantControl.ShowMask();
        StopsGuide();
    }

    /// <summary>
    /// Any running blink is stopped before a new one starts, so only one guide coroutine runs at a
    /// time.
    /// </summary>
    void OnDragStart()
    {
        if (null != m_GuideCoroutine)
        {
            StopCoroutine(m_GuideCoroutine);
            m_GuideCoroutine = null;
        }
        m_GuideCoroutine =StartCoroutine(ShowGuide());
    }
    void OnMoveEnd(SpaNosestripButton dragButton, bool inUsing)
    {
        StopsGuide();

        // A strip in use recreates the tray if it is gone, slides it in and sends the strip to the
        // tray's first icon slot.
        if (inUsing)
        {
            if (null==m_Tray)
            {
                m_Tray = CocoLoad.InstantiateOrCreate<SpaTrayView>(m_TrayPrefab.gameObject, m_PlantControl.transform.parent, CocoLoad.TransStayOption.Non);
            }
            m_Tray.gameObject.SetActive(true);
            m_Tray.Show();
            dragButton.PrepareRemove(m_Tray.GetIconPosTrans(0));
        }
        else
        {
            if (!(m_Tray == null))
            {
                // The cleanup and next-step dispatch wait until the tray's slide-out finishes.
                m_Tray.Hide(() =>
                {
                    m_PlantControl.HideMask();
                    SpaData.CharacterControl.EraseTextures(SpaCategory.Nosestrip);
                    dragButton.m_NextSingal.Dispatch(SpaCategory.Nosestrip);
                    dragButton.ResetDrag();
                });
            }
        }
    }

    void OnOver()
    {

    }

    /// <summary>
    /// After a one-second delay it places the guide and toggles it every half second, blinking
    /// until StopsGuide stops the coroutine.
    /// </summary>
    IEnumerator ShowGuide()
    {
        yield return new WaitForSeconds(1f);
        m_Guide.transform.localPosition = GetRealPos(guidePos);
        while (true)
        {
            m_Guide.SetActive(!m_Guide.activeSelf);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Converts a position in the canvas's local space to this transform's local space and flattens
    /// z to 0.
    /// </summary>
    Vector3 GetRealPos(Vector3 pos)
    {

        var realPos = _renderCanvas.transform.TransformPoint(pos);
        realPos = this.transform.InverseTransformPoint(realPos);
        realPos.z = 0;
        return realPos;
    }

    /// <summary>
    /// Hides the guide and stops the blink; when no coroutine is running, only the hide happens.
    /// </summary>
    public void StopsGuide()
    {
        m_Guide.SetActive(false);
        if (null != m_GuideCoroutine)
        {
            StopCoroutine(m_GuideCoroutine);
            m_GuideCoroutine = null;
        }
    }
    #endregion

}
