/*
 * A category tab button that loads its icon for a given SpaCategory and tells listeners when it is
 * clicked. The owner selects or unselects it, which slides the background to a stored Y position
 * and swaps the background sprite. While selected, the button reports touch as disabled. A
 * finished flag can be set but is never cleared.
 */
using System;
using ZenmeNia;
using UnityEngine;
using UnityEngine.UI;

public class SpaCategoryButton : TallenorScrollDragButton
{
    /// <summary>
    /// Starts as an empty lambda so OnClick can invoke it without a null check; the owner assigns
    /// or adds the real handler.
    /// </summary>
    public Action<SpaCategoryButton> onCategoryClick = (t) => { };
    public bool InSelected;
 
    [SerializeField]
    private SpaCategory m_Category;

    [SerializeField]
    private GameObject m_BgImage;
    [SerializeField]
    private float m_normalPosY;
    [SerializeField]
    private float m_selectPosy;
    [SerializeField]
    private GameObject m_FinishedObj;

    [SerializeField]
    private Image m_Icon;

    [SerializeField]
    private Image _bgImage;

    /// <summary>
    /// Duration in seconds of the background slide used by both SetSelected and SetUnSelected.
    /// </summary>
    float animTime = 0.2f;

    public SpaCategory Category
    {
        get
        {
            return m_Category;
        }
    }

    /// <summary>
    /// Instantiates the button from the "spa_category" resource under the parent and runs InitInfo,
    /// so callers receive a button with its category and icon already set.
    /// </summary>
    public static SpaCategoryButton Create(SpaCategory category, Transform parent)
    {
        SpaCategoryButton categoryButton = TallenorLoad.Instantiate<SpaCategoryButton>("spa_category", parent, TallenorLoad.TransStayOption.Non);
        categoryButton.InitInfo(category);
        return categoryButton;
    }

    public void InitInfo(SpaCategory category)
    {
        m_Category = category;
        string spriteName = category.GetSpriteName_Normal();
        // Resources.Load returns null when no sprite exists at that name, which would leave the
        // icon without a sprite.
        m_Icon.sprite = Resources.Load<Sprite>(spriteName);
        m_Icon.SetNativeSize();
    }

    /// <summary>
    /// While selected, the button reports touch as disabled, so input is refused on the already
    /// active tab; otherwise the base rule decides.
    /// </summary>
    protected override bool IsTouchEnabled
    {
        get
        {
            if (InSelected)
            {
                return false;
            }
            return base.IsTouchEnabled;
        }
    }

    protected override void OnClick()
    {
        base.OnClick();
        onCategoryClick(this);
    }

    /// <summary>
    /// SetSelected and SetUnSelected mirror each other: the flag, the tween target (m_selectPosy or
    /// m_normalPosY) and the background sprite name all change together.
    /// </summary>
    public void SetSelected()
    {
        InSelected = true;
        LeanTween.moveLocalY(m_BgImage, m_selectPosy, animTime);
        TallenorSprite.SetSprite(_bgImage, "ico_bg_xz", true);
    }

    public void SetUnSelected()
    {
        InSelected = false;
        LeanTween.moveLocalY(m_BgImage, m_normalPosY, animTime);
        TallenorSprite.SetSprite(_bgImage, "ico_bg", true);
    }

    private bool isFinished;
    public bool IsFinished { get { return isFinished; }}
   
    /// <summary>
    /// One-way: nothing here sets isFinished back to false.
    /// </summary>
    public void SetFinished()
    {
        isFinished = true;
    }
}
