/*
 * A nose strip drag button with two phases. The first drag to end pastes it on, reparenting and
 * tweening it to EndPos and then reporting OnMoveEnd(this, true). PrepareRemove fills a progress
 * bar that blocks dragging, then blinks the icon. The next drag to end plays a face effect, tweens
 * the strip to the drag root, and reports OnMoveEnd(this, false). ResetDrag restores the original
 * parent, transform and flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpaNosestripButton : SpaDragButton
{
	[SerializeField] private GameObject m_Shadow;
	[SerializeField] private Image m_ProcessImage;
	[SerializeField] SpaCategory m_category;

	Vector3 EndPos;


	/// <summary>
	/// Empty default delegates let these be invoked without subscribers; OnDrageStart has no
	/// default and is null-checked.
	/// </summary>
	public System.Action OnDragEnd = () => { };

	public System.Action<SpaNosestripButton, bool> OnMoveEnd = (button, inUsing) => { };

	bool InUsing;
	bool canDrag = true;
	Coroutine m_WaitCoroutine;
	[SerializeField] float speed = 1f;
	/// <summary>
	/// Fill rate per second, so the bar goes from 0 to 1 in about 1.67 s.
	/// </summary>
	float processSpeed = 0.6f;

	public void SetEndPos(Vector3 endPos)
	{
		EndPos = endPos;
	}

	float GetProcessBarValue
	{
		get
		{
			// A hidden progress image counts as 0.
			return m_ProcessImage.gameObject.activeSelf ? m_ProcessImage.fillAmount : 0;
		}
	}

	Transform _originParent;
	Vector3 _originScale, _originPos;
	protected override void Start()
	{
		base.Start();
		_originParent = transform.parent;
		_originScale = transform.localScale;
		_originPos = transform.localPosition;
	}

	float m_Amount;
	public System.Action OnDrageStart;

	static System.Action bns;
	static System.Action<SpaNosestripButton, bool> bnt;

	protected override void OnCCDragStart(PointerEventData eventData)
	{
		if (!canDrag)
		{
			return;
		}

		base.OnCCDragStart(eventData);
		if (m_Shadow != null)
		{
			m_Shadow.gameObject.SetActive(false);
		}
		SpaData.CharacterControl.FaceToCamera();
		SpaData.CharacterControl.SetEyeOpenEnable(false);
		SpaData.Instance.canDrag = false;

		// Dragging stops the fill or blink coroutine, and re-showing the icon undoes a blink that
		// left it hidden.
		if (m_WaitCoroutine != null)
		{
			StopCoroutine(m_WaitCoroutine);
		}

		m_Icon.gameObject.SetActive(true);

		if (InUsing)
		{
			ZenmeNia.CocoAudio.PlaySound("sound_effect/spa_06_nosepaste_down", false);
		}
		if (OnDrageStart != null)
		{
			OnDrageStart();
		}
	}

	protected override void OnCCDragMove(PointerEventData eventData)
	{
		if (!canDrag)
		{
			return;
		}
		base.OnCCDragMove(eventData);

		m_StartLocalPos = transform.localPosition;
	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		if (!canDrag)
		{
			return;
		}
		base.OnCCDragEnd(eventData);

		// InUsing decides between peeling the strip off and pasting it on.
		if (InUsing)
		{
			StartCoroutine(Remove());
		}
		else
		{
			InUsing = true;
			OnDragEnd();
			StartCoroutine(PasteOn());
		}
	}

	IEnumerator WaitForRemve()
	{
		var gameObj = m_ProcessImage.transform.parent.gameObject;
		gameObj.SetActive(true);
		// Dragging stays blocked until the bar is full.
		canDrag = false;
		while (GetProcessBarValue < 1)
		{
			float pAmount = GetProcessBarValue + Time.deltaTime * processSpeed;
			pAmount = Mathf.Clamp(pAmount, 0, 1);

			SetProcessBarValue(pAmount);
			yield return new WaitForEndOfFrame();
		}
		ZenmeNia.CocoAudio.PlaySound("sound_effect/button_click_03", false);
		canDrag = true;
		gameObj.SetActive(false);
		// Toggles the icon every 0.5 s until a drag start or ResetDrag stops the coroutine.
		while (true)
		{
			var acitveIcon = m_Icon.gameObject.activeSelf;
			m_Icon.gameObject.SetActive(!acitveIcon);
			yield return new WaitForSeconds(0.5f);
		}
	}

	private IEnumerator MoveTo(Vector3 pos, Vector3 scale)
	{
		LeanTween.cancel(this.gameObject);
		// Duration is distance × 0.001 / speed; 500 units at speed 1 takes 0.5 s.
		float moveTime = Vector3.Distance(transform.localPosition, pos) * 0.001F / speed;
		LeanTween.moveLocal(this.gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
		LeanTween.scale(this.gameObject, scale, moveTime).setEase(LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds(moveTime);
	}

	private IEnumerator PasteOn()
	{
		ZenmeNia.CocoAudio.PlaySound("sound_effect/spa_05_nosepaste_up", false);
		// Reparenting must come before GetRealPos, which converts through transform.parent.
		transform.SetParent(m_PlantControl.transform.parent);

		yield return StartCoroutine(MoveTo(GetRealPos(EndPos), Vector3.one));

		OnMoveEnd(this, true);

	}

	private IEnumerator Remove()
	{
		SpaData.CharacterControl.PlayFaceEffect();
		SpaData.CharacterControl.SetEyeOpenEnable(true);
		transform.SetParent(m_DragRoot);
		// Halves the scale at once, then tweens it to 0.9 while moving to the drag root's origin.
		transform.localScale = Vector3.one * 0.5f;
		yield return StartCoroutine(MoveTo(Vector3.zero, Vector3.one * 0.9f));

		OnMoveEnd(this, false);

	}

	public void ResetDrag()
	{
		transform.SetParent(_originParent);
		transform.localPosition = _originPos;
		transform.localScale = _originScale;

		canDrag = true;
		InUsing = false;

		SetProcessBarValue(0);
		SpaData.Instance.canDrag = true;
		m_Icon.gameObject.SetActive(true);

		if (m_WaitCoroutine != null)
		{
			StopCoroutine(m_WaitCoroutine);
			m_WaitCoroutine = null;
		}
	}


	/// <summary>
	/// Sets the drag root that Remove later reparents to, so call this before the removal drag.
	/// </summary>
	public void PrepareRemove(Transform posTrans)
	{
		m_DragRoot = posTrans;
		m_WaitCoroutine = StartCoroutine(WaitForRemve());
	}

	private void SetProcessBarValue(float pValue)
	{
		m_ProcessImage.fillAmount = pValue;
	}

	/// <summary>
	/// Treats pos as canvas-local, converts it through world space into the parent's local space,
	/// and flattens z to 0.
	/// </summary>
	private Vector3 GetRealPos(Vector3 pos)
	{
		var canvas = GetComponentInParent<Canvas>();
		var wPos = canvas.transform.TransformPoint(pos);
		var lPos = transform.parent.InverseTransformPoint(wPos);
		lPos.z = 0;
		return lPos;
	}
}
