// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, WorldSpace = 2 }
    public enum HorizontalWrapMode { Wrap }

    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera;
        /// <summary>
        /// This stub sizes a root canvas to the screen once, in Awake, whatever its render mode.
        /// Unity keeps screen-space canvases sized to the screen as it changes and leaves a
        /// world-space canvas at its own size.
        /// </summary>
        void Awake() { if (transform.parent == null && transform is RectTransform rt) rt.sizeDelta = new Vector2(Screen.width, Screen.height); }
    }

    public sealed partial class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public sealed partial class CanvasRenderer : Component
    {
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
        public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
    public abstract partial class Graphic : UIBehaviour
    {
        static Material s_Default;
        public static Material defaultGraphicMaterial { get { return s_Default ?? (s_Default = new Material(Shader.Find("UI/Default"))); } }
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;
        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual Material material { get { return m_Material != null ? m_Material : defaultMaterial; } set { m_Material = value; SetMaterialDirty(); } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
        /// <summary>
        /// These three dirty marks have empty bodies in this stub. In Unity they queue the graphic
        /// for a layout, vertex or material rebuild by its canvas, so changing color, sprite or
        /// material here triggers no rebuild.
        /// </summary>
        public virtual void SetAllDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }
    }

    public abstract partial class MaskableGraphic : Graphic
    {
    }

    public partial class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        [NonSerialized] Sprite m_OverrideSprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; SetAllDirty(); } }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>
        /// This stub divides by a fixed 100. Unity divides by the parent canvas's
        /// referencePixelsPerUnit, which is 100 by default. A sprite at 200 pixels per unit gives 2
        /// here, so its preferred size is half its pixel rect.
        /// </summary>
        public float pixelsPerUnit { get { return sprite != null ? sprite.pixelsPerUnit / 100f : 1f; } }
        public float preferredWidth { get { return overrideSprite != null ? overrideSprite.rect.width / pixelsPerUnit : 0f; } }
        public float preferredHeight { get { return overrideSprite != null ? overrideSprite.rect.height / pixelsPerUnit : 0f; } }
        public override void SetNativeSize()
        {
            if (overrideSprite == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(preferredWidth, preferredHeight);
        }
    }

    public partial class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get { return m_Texture; } set { m_Texture = value; SetAllDirty(); } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
        public override void SetNativeSize()
        {
            if (m_Texture == null) return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(m_Texture.width * uvRect.width, m_Texture.height * uvRect.height);
        }
    }

    public partial class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; SetVerticesDirty(); } }
        public int fontSize = 14;
        public float lineSpacing = 1f;
        public HorizontalWrapMode horizontalOverflow;
        /// <summary>
        /// This is an estimate built from the count of newline-separated lines, fontSize,
        /// lineSpacing and a 1.15 factor. Unity measures the text laid out with its font and
        /// wrapping. For example, "a\nb" at size 14 gives 2 * 14 * 1 * 1.15 = 32.2, however long
        /// each line is.
        /// </summary>
        public virtual float preferredHeight { get { return m_Text.Split('\n').Length * fontSize * lineSpacing * 1.15f; } }
    }

    [RequireComponent(typeof(RectTransform))]
    public partial class Mask : UIBehaviour
    {
    }

    public partial class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public partial class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }



    public partial class Slider : Selectable, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] bool m_WholeNumbers;
        public SliderEvent onValueChanged = new SliderEvent();
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
        protected virtual void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }

    public partial class Scrollbar : Selectable, IBeginDragHandler, IDragHandler
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        [SerializeField] int m_NumberOfSteps;
        public ScrollEvent onValueChanged = new ScrollEvent();
        public float value
        {
            get { float v = m_Value; if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1); return v; }
            set { Set(value, true); }
        }
        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }
        void Set(float input, bool notify) { float v = Mathf.Clamp01(input); if (m_Value == v) return; m_Value = v; if (notify) onValueChanged.Invoke(value); }
    }

    // Holds content, viewport and the normalized scroll position; a drag moves the content by the pointer delta.
    public partial class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public MovementType movementType = MovementType.Elastic;
        [SerializeField] RectTransform m_Viewport;
        public Scrollbar horizontalScrollbar, verticalScrollbar;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        [NonSerialized] bool m_Dragging;
        public RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        float Hidden(int axis)
        {
            if (content == null) return 0f;
            return content.rect.size[axis] - viewRect.rect.size[axis];
        }
        float GetNormalized(int axis)
        {
            if (content == null) return 0f;
            float hidden = Hidden(axis);
            if (hidden <= 0f) return 0f;
            Rect vr = viewRect.rect, cr = content.rect;
            Vector3 cmin = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(cr.xMin, cr.yMin)));
            return (vr.min[axis] - cmin[axis]) / hidden;
        }
        void SetNormalized(float value, int axis)
        {
            if (content == null) return;
            float hidden = Hidden(axis);
            Rect vr = viewRect.rect, cr = content.rect;
            Vector3 cmin = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(cr.xMin, cr.yMin)));
            float want = vr.min[axis] - value * Mathf.Max(0f, hidden);
            Vector3 lp = content.localPosition;
            lp[axis] += want - cmin[axis];
            content.localPosition = lp;
            Changed();
        }
        void Changed()
        {
            if (horizontalScrollbar != null) horizontalScrollbar.SetValueWithoutNotify(horizontalNormalizedPosition);
            if (verticalScrollbar != null) verticalScrollbar.SetValueWithoutNotify(verticalNormalizedPosition);
            onValueChanged.Invoke(normalizedPosition);
        }
        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalized(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalized(value, 1); } }
        public Vector2 normalizedPosition { get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); } set { SetNormalized(value.x, 0); SetNormalized(value.y, 1); } }
        public virtual void OnBeginDrag(PointerEventData eventData) { if (IsActive()) m_Dragging = true; }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || content == null) return;
            Vector2 d = eventData.delta;
            if (!horizontal) d.x = 0; if (!vertical) d.y = 0;
            content.anchoredPosition += d;
            // Only Clamped is handled here. Elastic moves like Unrestricted in this stub, with no
            // spring back after the drag and no inertia, unlike Unity.
            if (movementType == MovementType.Clamped) { normalizedPosition = new Vector2(Mathf.Clamp01(horizontalNormalizedPosition), Mathf.Clamp01(verticalNormalizedPosition)); }
            else Changed();
        }
        public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }
    }

    public partial class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text; public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }
        [Serializable] public class OptionDataList { public List<OptionData> options = new List<OptionData>(); }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public Text captionText;
        public Image captionImage;
        [SerializeField] int m_Value;
        [SerializeField] OptionDataList m_Options = new OptionDataList();
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options { get { return m_Options.options; } set { m_Options.options = value; RefreshShownValue(); } }
        public int value { get { return m_Value; } set { Set(value, true); } }
        void Set(int v, bool notify)
        {
            v = Mathf.Clamp(v, 0, Math.Max(0, options.Count - 1));
            if (v == m_Value) return;
            m_Value = v; RefreshShownValue();
            if (notify) onValueChanged.Invoke(m_Value);
        }
        public void RefreshShownValue()
        {
            OptionData d = m_Value >= 0 && m_Value < options.Count ? options[m_Value] : new OptionData();
            if (captionText != null) captionText.text = d.text ?? "";
            if (captionImage != null) captionImage.sprite = d.image;
        }
        public void AddOptions(List<string> o) { foreach (string s in o) options.Add(new OptionData(s)); RefreshShownValue(); }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
    }

    public partial class InputField : Selectable, IPointerClickHandler
    {
        public enum ContentType { Standard, Password = 7 }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string m_Text = "";
        public Text textComponent;
        public ContentType contentType;
        public int characterLimit;
        public char asteriskChar = '*';
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public int caretPosition { get; set; }
        public bool isFocused { get; private set; }
        public string text { get { return m_Text; } set { SetText(value, true); } }
        void SetText(string v, bool notify)
        {
            v = v ?? "";
            if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
            if (v == m_Text) return;
            m_Text = v;
            caretPosition = v.Length;
            if (textComponent != null) textComponent.text = contentType == ContentType.Password ? new string(asteriskChar, v.Length) : v;
            if (notify) onValueChanged.Invoke(m_Text);
        }
    }

    public abstract partial class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get { return m_Padding; } set { m_Padding = value; } }
    }

    public abstract partial class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
    }
    public partial class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
    public partial class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
    public partial class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible }
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] Vector2 m_Spacing = Vector2.zero;
        public Constraint constraint;
        [SerializeField] int m_ConstraintCount = 2;
        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); } }
    }
}
