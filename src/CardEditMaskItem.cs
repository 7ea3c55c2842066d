/*
 * Shows a photo inside one card slot and lets it be dragged out again. Init copies the slot's size
 * from its raw image, and SetTexture fits the photo within the slot and prepares a separate drag
 * image. The drag handlers swap the slot image for that drag copy until release. Unlike the drag
 * button, m_IsUsed here is true while a photo is shown, and drags are ignored without one.
 */
using ZenmeNia;
using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardEditMaskItem : CocoUIDragButton
{
	[SerializeField]
	private RectTransform m_RectTrans;

	[SerializeField]
	private RawImage m_RawIamge;

	[SerializeField]
	private RawImage m_DragRawImage;

	[SerializeField]
	private Transform m_DragParent;

	/// <summary>
	/// Width and height of the source raw image, set by Init; SetTexture and PlayDragAnimation
	/// divide and interpolate with them.
	/// </summary>
	private float m_Width;

	private float m_Height;

	private bool m_IsUsed;

	private int m_Index;

	public Action<CardEditMaskItem> OnDragStartAction;

	public Action<CardEditMaskItem, Vector3> OnDragEndAction;

	private float startSacale;

	private float endScale;

	private float endSize;

	private float startSize;

	/// <summary>
	/// Side of the drag image. Nothing in this class changes it from 110, so PlayPutDown always
	/// uses the 1.035 pulse.
	/// </summary>
	private float m_Size = 110f;

	private RectTransform m_DragRectTrans;

	public bool IsUsed
	{
		get
		{
			return this.m_IsUsed;
		}
	}

	public Texture RawTexture
	{
		get
		{
			return this.m_RawIamge.texture;
		}
	}

	public RectTransform TouchRectTransform
	{
		get
		{
			return this.m_RectTrans;
		}
	}

	public int Index
	{
		get
		{
			return this.m_Index;
		}
	}

	public void Init(int index, RawImage source)
	{
		this.m_Index = index;
		this.m_RectTrans.SetSize(source.rectTransform.GetSize());
		this.m_Width = source.rectTransform.GetWidth();
		this.m_Height = source.rectTransform.GetHeight();
		this.m_RawIamge.rectTransform.SetSize(this.m_RectTrans.GetSize());
	}

	public void SetTexture(Texture texture)
	{
		this.m_IsUsed = true;
		this.m_RawIamge.texture = texture;
		LeanTween.cancel(this.m_RawIamge.gameObject);
		this.m_RawIamge.transform.localScale = Vector3.one;
		// Fits the whole photo inside the slot: a wider photo than the slot fixes width, otherwise
		// height. A 200x100 photo in a 100x100 slot gets 100x50.
		float photoAspect = texture.width / (float)texture.height;
		float slotAspect = this.m_Width / this.m_Height;
		if (photoAspect > slotAspect)
		{
			this.m_RawIamge.rectTransform.SetWidth(this.m_Width);
			this.m_RawIamge.rectTransform.SetHeight(this.m_Width * texture.height / texture.width);
		}
		else
		{
			this.m_RawIamge.rectTransform.SetHeight(this.m_Height);
			this.m_RawIamge.rectTransform.SetWidth(this.m_Height * texture.width / texture.height);
		}
		// The drag copy gets the same photo but stays hidden until a drag starts.
		this.SetDragTexture(texture);
		this.m_DragTrans.gameObject.SetActive(false);
	}

	private void SetDragTexture(Texture texture)
	{
		this.m_DragRawImage.texture = texture;
		if (texture == null)
		{
			return;
		}
		float width = texture.width;
		float height = texture.height;
		RectTransform rectTransform = this.m_DragRawImage.rectTransform;
		// Crops to a 110 square: a 300x150 photo becomes 220x110.
		if (height > width)
		{
			float scale = this.m_Size / width;
			rectTransform.SetHeight(scale * height);
			rectTransform.SetWidth(this.m_Size);
		}
		else
		{
			float scale = this.m_Size / height;
			rectTransform.SetWidth(scale * width);
			rectTransform.SetHeight(this.m_Size);
		}
	}

	/// <summary>
	/// Destroys the shown texture, so a photo passed to SetTexture is owned by this item from then
	/// on.
	/// </summary>
	public void ClearTexture()
	{
		this.m_IsUsed = false;
		if (this.m_RawIamge.texture != null)
		{
			UnityEngine.Object.Destroy(this.m_RawIamge.texture);
			this.m_RawIamge.texture = null;
		}
	}

	protected override void OnCCDragStart(PointerEventData eventData)
	{
		if (!this.m_IsUsed)
		{
			return;
		}
		base.OnCCDragStart(eventData);
		this.m_DragTrans.gameObject.SetActive(true);
		// The drag copy is reparented to m_DragParent and the slot image is hidden, so only the
		// moving copy is seen; drag end undoes both.
		this.m_DragTrans.parent = this.m_DragParent;
		this.PlayDragAnimation();
		this.m_RawIamge.gameObject.SetActive(false);
		if (this.OnDragStartAction != null)
		{
			this.OnDragStartAction(this);
		}
	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		if (!this.m_IsUsed)
		{
			return;
		}
		base.OnCCDragEnd(eventData);
		this.m_DragTrans.transform.parent = base.transform;
		this.m_DragTrans.transform.localPosition = Vector3.zero;
		this.m_DragTrans.transform.localScale = Vector3.one;
		this.m_DragTrans.gameObject.SetActive(false);
		this.m_RawIamge.gameObject.SetActive(true);
		if (this.OnDragEndAction != null)
		{
			this.OnDragEndAction(this, eventData.position);
		}
	}

	public void PlayPutDown()
	{
		float scale = 1.02f;
		if (this.m_Size < 200f)
		{
			scale = 1.035f;
		}
		LeanTween.cancel(this.m_RawIamge.gameObject);
		this.m_RawIamge.transform.localScale = Vector3.one;
		LeanTween.scale(this.m_RawIamge.gameObject, Vector3.one * scale, 0.15f).setEaseInSine().setLoopPingPong(1);
	}

	private void PlayDragAnimation()
	{
		this.m_DragTrans.localScale = Vector3.one;
		Vector2 size = this.m_RectTrans.GetSize();
		if (this.m_DragRectTrans == null)
		{
			this.m_DragRectTrans = this.m_DragTrans.GetComponent<RectTransform>();
		}
		this.m_DragRectTrans.SetSize(size);
		// This replaces the size SetDragTexture gave, so the copy starts at the slot photo's
		// fitted size.
		this.m_DragRawImage.rectTransform.SetSize(this.m_RawIamge.rectTransform.GetSize());
		this.startSize = Mathf.Max(this.m_Width, this.m_Height);
		this.endSize = Mathf.Min(this.m_Width, this.m_Height);
		// Needs three ancestors above this item; the copy starts at that ancestor's x scale.
		this.startSacale = base.transform.parent.parent.parent.localScale.x;
		// Ends where the shorter slot side spans 110 units. A 200x100 slot tweens its width from
		// 200 to 100 and its scale from the start value to 1.1 over 0.15 seconds.
		this.endScale = 110f / this.endSize;
		LeanTween.value(this.m_DragTrans.gameObject, delegate(float percent)
		{
			float size = this.startSize + (this.endSize - this.startSize) * percent;
			if (this.m_Width > this.m_Height)
			{
				this.m_DragRectTrans.SetWidth(size);
			}
			else
			{
				this.m_DragRectTrans.SetHeight(size);
			}
			this.m_DragTrans.transform.localScale = Vector3.one * (this.startSacale + (this.endScale - this.startSacale) * percent);
		}, 0f, 1f, 0.15f);
	}
}
