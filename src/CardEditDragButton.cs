/*
 * Shows one photo in a square mask as a draggable source button. SetSize fixes the mask side,
 * SetTexture or SetEditTexture loads a photo cropped to fill that square, and Clear returns the
 * button to its empty look. m_IsUsed is true when the button is empty: then drags and
 * DestroyTexture do nothing and EditTexture returns null. While dragging, the inherited drag
 * transform is moved under the drag parent and shrunk. It is put back at drag end, before
 * OnDragEndAction gets the pointer position.
 */
using ZenmeNia;
using System;
using TabTale;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CardEditDragButton : CocoUIDragButton
{
	[SerializeField]
	private RectTransform m_MaskTrans;

	[SerializeField]
	private RawImage m_RawIamge;

	[SerializeField]
	private GameObject m_EmptyBG;

	[SerializeField]
	private GameObject m_GreyIcon;

	private Texture m_Texture;

	private CardEditTexture m_EditTexture;

	private Transform m_DragParent;

	/// <summary>
	/// True after Clear and false after a texture is loaded, so it marks an empty button rather
	/// than a used photo.
	/// </summary>
	private bool m_IsUsed;

	public Action<CardEditDragButton> OnDragStartAction;

	public Action<CardEditDragButton, Vector2> OnDragEndAction;

	private float m_Size = 120f;

	[SerializeField]
	private float scaleTime = 0.15f;

	public RectTransform TouchRectTransform
	{
		get
		{
			return this.m_MaskTrans;
		}
	}

	public bool IsUsed
	{
		get
		{
			return this.m_IsUsed;
		}
	}

	public Texture EditTexture
	{
		get
		{
			return (!this.m_IsUsed) ? this.m_Texture : null;
		}
	}

	public void DestroyTexture()
	{
		if (!this.m_IsUsed)
		{
			UnityEngine.Object.Destroy(this.m_Texture);
			this.m_Texture = null;
			this.m_IsUsed = false;
		}
	}

	public void ClearTexture()
	{
		if (this.m_Texture != null)
		{
			UnityEngine.Object.Destroy(this.m_Texture);
			this.m_Texture = null;
		}
	}

	public static CardEditDragButton Create(Transform parent)
	{
		return CocoLoad.Instantiate<CardEditDragButton>("cardedit_item", parent, CocoLoad.TransStayOption.Local);
	}

	public void SetDragParent(Transform dragParent)
	{
		this.m_DragParent = dragParent;
	}

	/// <summary>
	/// The mask side is the given size minus 20, and the grey icon scales by size over 445. A size
	/// of 300 gives a 280 mask and an icon scale of about 0.67.
	/// </summary>
	public void SetSize(float size)
	{
		this.m_Size = size - 20f;
		this.m_GreyIcon.transform.localScale = Vector3.one * (size / 445f);
	}

	public void SetEditTexture(CardEditTexture textureItem)
	{
		if (textureItem == null)
		{
			this.Clear();
			return;
		}
		this.m_MaskTrans.gameObject.SetActive(true);
		this.m_EmptyBG.gameObject.SetActive(false);
		this.m_MaskTrans.SetSize(new Vector2(this.m_Size, this.m_Size));
		this.m_IsUsed = false;
		this.m_EditTexture = textureItem;
		this.m_Texture = textureItem.texture;
		this.m_RawIamge.texture = textureItem.texture;
		float width = textureItem.texture.width;
		float height = textureItem.texture.height;
		RectTransform rectTransform = this.m_RawIamge.rectTransform;
		// Scales so the shorter side equals the mask side and the longer one overflows the mask: a
		// 400x200 photo with a 100 side becomes 200x100. A square photo takes the else branch and
		// gets both sides equal to the mask.
		if (width > height)
		{
			float scale = this.m_Size / height;
			rectTransform.SetWidth(scale * width);
			rectTransform.SetHeight(this.m_Size);
		}
		else
		{
			float scale = this.m_Size / width;
			rectTransform.SetHeight(scale * height);
			rectTransform.SetWidth(this.m_Size);
		}
	}

	public void SetTexture(Texture texture)
	{
		this.m_Texture = texture;
		this.m_RawIamge.texture = texture;
		if (texture == null)
		{
			this.Clear();
			return;
		}
		// Stops any put-down pulse and resets its scale first, so a new photo does not keep an
		// earlier tween's size.
		LeanTween.cancel(this.m_RawIamge.gameObject);
		this.m_RawIamge.transform.localScale = Vector3.one;
		this.m_MaskTrans.gameObject.SetActive(true);
		this.m_EmptyBG.gameObject.SetActive(false);
		this.m_MaskTrans.SetSize(new Vector2(this.m_Size, this.m_Size));
		this.m_IsUsed = false;
		float width = texture.width;
		float height = texture.height;
		RectTransform rectTransform = this.m_RawIamge.rectTransform;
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
	/// Does not touch m_Texture; ClearTexture still destroys it, while DestroyTexture and
	/// EditTexture ignore it once m_IsUsed is true.
	/// </summary>
	public void Clear()
	{
		this.m_IsUsed = true;
		this.m_EditTexture = null;
		this.m_RawIamge.texture = Texture2D.whiteTexture;
		this.m_RawIamge.rectTransform.SetWidth(this.m_Size);
		this.m_RawIamge.rectTransform.SetHeight(this.m_Size);
		this.m_EmptyBG.gameObject.SetActive(true);
		this.m_MaskTrans.gameObject.SetActive(false);
	}

	protected override void OnCCDragStart(PointerEventData eventData)
	{
		if (this.m_IsUsed)
		{
			return;
		}
		base.OnCCDragStart(eventData);
		this.m_DragTrans.transform.parent = this.m_DragParent;
		// Shrinks the dragged copy to 110 units across: with a 280 mask it tweens to a scale of
		// about 0.39 over scaleTime.
		LeanTween.scale(this.m_DragTrans.gameObject, Vector3.one * (110f / this.m_Size), this.scaleTime);
		this.m_EmptyBG.gameObject.SetActive(true);
		if (this.OnDragStartAction != null)
		{
			this.OnDragStartAction(this);
		}
	}

	protected override void OnCCDragEnd(PointerEventData eventData)
	{
		if (this.m_IsUsed)
		{
			return;
		}
		base.OnCCDragEnd(eventData);
		// The scale tween is cancelled before the reset, or it could keep running and overwrite
		// the scale set below.
		LeanTween.cancel(this.m_DragTrans.gameObject);
		this.m_DragTrans.transform.parent = base.transform;
		this.m_DragTrans.transform.localPosition = Vector3.zero;
		this.m_DragTrans.transform.localScale = Vector3.one;
		this.m_EmptyBG.gameObject.SetActive(false);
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
}
