/*
 * A draggable cucumber icon that the player pastes onto the face and later sends back to a tray.
 * Pointer down enlarges it and stops the character moving. Dragging follows the pointer. Release
 * runs either the Paste or the Remove coroutine, chosen by m_Status. Both coroutines freeze input,
 * tween the icon with MoveIconTo, reparent it and rescale it, then report through onPasteFinished
 * or onRemoveFinished. PrepareRemove must be called before a removal; it switches the state and
 * starts the blink prompt that Remove stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using strange.extensions.context.api;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using Game;
using TabTale;
using System;
using ZenmeNia;

public class SpaPasteButton : GameView, IPointerDownHandler, IPointerUpHandler, IDragHandler {
    enum Status {
        Paste,
        Remove,
        Freeze,
    }
    /// <summary>
    /// Starts as Paste, becomes Freeze while moving and after each finish, and is set to Remove
    /// only by PrepareRemove.
    /// </summary>
    private Status m_Status;
    [SerializeField]
    private Image m_IconImage;
    [SerializeField] private float m_TargetScale = 1;
    [SerializeField] private float m_TrayScale = 0.6f;
    [SerializeField] private float m_DragScale = 1.1f;
    [SerializeField] private float m_AutoMoveSpeed = 1f;
    private SpaPlantControl m_PlantControl;
    private Transform m_OriginParent;
    private Transform m_TrayPosTrans;
    public Action<SpaPasteButton> onPasteFinished;
    public Action<SpaPasteButton> onRemoveFinished;
    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    private Coroutine m_WaitCoroutine;
    protected override void Start() {
        base.Start();
        m_Status = Status.Paste;

        m_OriginParent = transform.parent;
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
        _renderCanvas = GetComponentInParent<Canvas>();
        _rendercCamera = _renderCanvas.worldCamera;
    }
    Camera _rendercCamera;
    Canvas _renderCanvas;

    #region Event System

    /// <summary>
    /// Turns the character to the camera with eye blinking disabled, and clears SpaData.canDrag so
    /// other drags are held off during the paste.
    /// </summary>
    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {
        if (!CanTouch) { return; }
        CocoAudio.PlaySound(CocoAudioID.Button_Click_01);
        transform.localScale = Vector3.one * m_DragScale;
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.Instance.canDrag = false;
        SpaData.Instance.isPasteMask = true;
    }

    /// <summary>
    /// Freeze is never matched here, and CanTouch already returns early for it.
    /// </summary>
    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData) {
        if (!CanTouch) { return; }
        switch (m_Status) {
            case Status.Paste:
                StartCoroutine(Paste());
                break;
            case Status.Remove:
                StartCoroutine(Remove());
                break;
        }
    }

    public void OnDrag(UnityEngine.EventSystems.PointerEventData eventData) {
        if (!CanTouch) { return; }
        transform.position = CCTool.GetScreenToUIWorldPos(eventData.position);
    }
    #endregion

    bool CanTouch { get {
        return m_Status != Status.Freeze;
    } }

    /// <summary>
    /// Any running tween on the icon is cancelled first. Duration = local distance × 0.001 / speed:
    /// 500 units at speed 1 takes 0.5 s. The coroutine waits that long before returning.
    /// </summary>
    IEnumerator MoveIconTo(Vector3 pos) {
        LeanTween.cancel(gameObject);

        var moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001f / m_AutoMoveSpeed;
        Debug.LogError(pos);
      
        LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeInOutQuad);
        yield return new WaitForSeconds(moveTime);
    }

    /// <summary>
    /// Freeze is set before moving so that touches during the flight are ignored.
    /// </summary>
    IEnumerator Paste() {
        CocoAudio.PlaySound("sound_effect/spa_11_cucumber");
        m_Status = Status.Freeze;
        transform.SetParent(m_OriginParent);
        // SpaData returns the nearest cucumber spot in canvas space. It is moved to world space
        // through the canvas, then into the origin parent's local space, because MoveIconTo tweens
        // local position.
        var pos = SpaData.Instance.GetCucumberNearPos(transform.localPosition);
        pos=_renderCanvas.transform.TransformPoint(pos);
        pos = m_OriginParent.InverseTransformPoint(pos);
        pos.z = 0;
        Debug.LogError(pos);
        yield return StartCoroutine(MoveIconTo(pos));
        // After landing the icon leaves the tray parent and joins the plant control's parent at
        // the target scale.
        transform.SetParent(m_PlantControl.transform.parent);
        transform.localScale = Vector3.one * m_TargetScale;
        if (onPasteFinished != null) {
            onPasteFinished(this);
        }
    }

    /// <summary>
    /// Stops the blink prompt and turns the image back on, since the blink may have left it hidden.
    /// </summary>
    IEnumerator Remove() {
        if (m_Status == Status.Remove && m_WaitCoroutine != null) {
            StopCoroutine(m_WaitCoroutine);
            m_WaitCoroutine = null;
            m_IconImage.enabled = true;
        }
        m_Status = Status.Freeze;

        // With the tray as parent, tweening to local zero lands the icon on the tray transform.
        transform.SetParent(m_TrayPosTrans);
        yield return StartCoroutine(MoveIconTo(Vector3.zero));
        transform.localScale = Vector3.one * m_TrayScale;

        if (onRemoveFinished != null) {
            onRemoveFinished(this);
        }
    }

    /// <summary>
    /// Stores where the icon must return and starts the blink that prompts the player to remove it.
    /// </summary>
    public void PrepareRemove(Transform posTrans) {
        m_TrayPosTrans = posTrans;
        m_Status = Status.Remove;
        m_WaitCoroutine = StartCoroutine(PromptForRemove());
    }

    /// <summary>
    /// Waits 0.5 s, then toggles visibility every 0.5 s until Remove stops it.
    /// </summary>
    IEnumerator PromptForRemove() {
        yield return new WaitForSeconds(0.5f);
        while (true) {
            m_IconImage.enabled = !m_IconImage.enabled;
            yield return new WaitForSeconds(0.5f);
        }
    }
}
