/*
 * Drives the spa category bar by building one button per category for the current role, tracking
 * the selected button and switching the character into the chosen care step. Button clicks, the
 * next-step signal and the normal-state signal all end in SetCategory. SetCategory resets the
 * paint kit, syncs button highlights, runs that category's setup on the character, dispatches
 * SpaCategorySignal and scrolls the bar so the selected button shows. Scene drags go either to the
 * nozzle view or to rotating the character, unless they start on the UI collider.
 */
using System.Collections.Generic;
using TabTale;
using strange.extensions.signal.impl;
using ZenmeNia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CocoDebug;
using System;


public class SpaCategoryControl : TabTale.GameView
{
    /// <summary>
    /// Currently highlighted button; null until the first selection, and CheckSelectStates also
    /// reassigns it to whichever button matches m_Category.
    /// </summary>
    public SpaCategoryButton m_SelectedButton;
    List<SpaCategoryButton> m_ButtonList;
    /// <summary>
    /// Categories finished in this view, without duplicates; it is created in Start, so SetNext
    /// must not run before Start.
    /// </summary>
    List<SpaCategory> m_FinishList;
    [SerializeField]
    Collider m_UICollider;
    [SerializeField]
    CocoScrollControl m_CategoryScroll;
    [SerializeField]
    SpaPlantControl m_PlantControl;
    public GameSpaNozzleItemView m_NozzleView;

    [SerializeField]
    Camera UICamera;

    [Inject]
    public SpaNextSignal m_NextSingal { get; set; }
    [Inject]
    public DragGestureSignal dragGestureSignal { get; set; }
    [Inject]
    public SpaCategorySignal m_CategorySignal { get; set; }

    [Inject]
    public SelectRoleSignal SelectRoleSignal { get; set; }
    [Inject]
    public NormalStateSignal NormalStateSignal { get; set; }

    [Inject]
    public SpaGuideHideSignal SpaGuideHideSignal { get; set; }

    /// <summary>
    /// Active category, written only by SetCategory; SetNext checks it to decide whether to
    /// advance.
    /// </summary>
    SpaCategory m_Category = SpaCategory.Cleanser;
    /// <summary>
    /// Optional callback run at drag start (after the UI check) and on every drag update, but not
    /// when the drag ends.
    /// </summary>
    public Action m_dragAction;
    protected override void AddListeners()
    {
        base.AddListeners();

        m_NextSingal.AddListener(SetNext);
        dragGestureSignal.AddListener(OnSceneDrag);
        this.SelectRoleSignal.AddListener(OnSelectRole);
        this.NormalStateSignal.AddListener(NormalState);
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        m_NextSingal.RemoveListener(SetNext);
        dragGestureSignal.RemoveListener(OnSceneDrag);
        this.SelectRoleSignal.RemoveListener(OnSelectRole);
        this.NormalStateSignal.RemoveListener(NormalState);
    }
    private void OnSelectRole(bool isgirl)
    {
        m_NozzleView.Hide();
    }
    /// <summary>
    /// With None, CheckSelectStates finds no match and unselects every button, and no per-category
    /// setup runs, but SpaCategorySignal still fires with None.
    /// </summary>
    private void NormalState()
    {
        m_NozzleView.Hide();

        SetCategory(SpaCategory.None);
    }

    /// <summary>
    /// Destroys the button objects and empties the list so InitCategory can rebuild it; does
    /// nothing before the first build.
    /// </summary>
    void CleanCategoryButton()
    {
        if (null != m_ButtonList)
        {
            for (int i = 0; i < m_ButtonList.Count; i++)
            {
                Destroy(m_ButtonList[i].gameObject);
            }
            m_ButtonList.Clear();
        }

    }
    /// <summary>
    /// Rebuilds the buttons for the current role, then selects the category SpaData reports for the
    /// character and falls back to the first button. For example, Mask selects the Mask button,
    /// while None selects m_ButtonList[0]. When several buttons match, the last one wins because
    /// the loop does not break.
    /// </summary>
    public void InitCategory()
    {
        CleanCategoryButton();

        if (null == m_ButtonList)
        {
            m_ButtonList = new List<SpaCategoryButton>();
        }
        var CateGoryLists = SpaData.Instance.GetCategory(SpaData.Instance.CurRoleIsGirl);
        if (null == CateGoryLists)
        {
            return;
        }
        foreach (var item in CateGoryLists)
        {
            var button = SpaCategoryButton.Create(item, m_CategoryScroll.GridGroup.transform);
            // Buttons are created with dragging off and route their clicks to OnCategoryClick.
            button.SetDragEnable(false);
            button.onCategoryClick = OnCategoryClick;
            m_ButtonList.Add(button);
        }

        // Sized after every button is added so the scroll area counts all of them.
        m_CategoryScroll.InitSize();

        SpaCategory category = SpaData.Instance.GetSpaCategory(SpaData.CharacterControl);
        SpaCategoryButton targetCategoty = m_ButtonList[0];
        if (category != SpaCategory.None)
        {
            foreach (var item in m_ButtonList)
            {
                if (item.Category == category)
                {
                    targetCategoty = item;
                }
            }
        }

        // A selected button destroyed by CleanCategoryButton compares equal to null under Unity's
        // overloaded equality, so this click selects afresh.
        OnCategoryClick(targetCategoty);
    }
    protected override void Start()
    {
        base.Start();
        m_FinishList = new List<SpaCategory>();
    }

    void OnCategoryClick(SpaCategoryButton button)
    {
        // The guide is hidden even when the click lands on the button that is already selected.
        this.SpaGuideHideSignal.Dispatch();

        if (m_SelectedButton == button)
        {
            return;
        }

        if (m_SelectedButton != null)
        {
            m_SelectedButton.SetUnSelected();
        }

        button.SetSelected();

        // Leaving a previous category turns the character back to the camera, and leaving
        // Nosestrip also stops that step's blinking guide.
        if (m_SelectedButton != null)
        {
            SpaData.CharacterControl.FaceToCamera();
            if (m_SelectedButton.Category == SpaCategory.Nosestrip)
            {
                SpaNosestripControl _spaNosestripCtrl = FindObjectOfType<SpaNosestripControl>();
                if (null != _spaNosestripCtrl)
                {
                    _spaNosestripCtrl.StopsGuide();
                }

            }
        }

        m_SelectedButton = button;

        // Each newly chosen category starts with dragging allowed and mask pasting cleared.
        SpaData.Instance.canDrag = true;
        SpaData.Instance.isPasteMask = false;

        m_NozzleView.Hide();

        SetCategory(button.Category);

    }

    /// <summary>
    /// Runs when a category is completed. It marks the button finished, records the category in
    /// both finish lists without duplicates and resets the flags. It then advances to SpaData's
    /// suggested category, or to category.GetNext() when that is None. The switch happens only in
    /// the nozzle view's hide callback.
    /// </summary>
    public void SetNext(SpaCategory category)
    {
        SetFinished(category);
        SpaData.CharacterControl.FaceToCamera();

        StarScore(category);
        if (!SpaData.CharacterControl.finishList.Contains(category))
        {
            SpaData.CharacterControl.finishList.Add(category);
        }

        SpaData.Instance.canDrag = true;
        SpaData.Instance.isPasteMask = false;

        // Tests the active category rather than the finished one, so while a Mix step is active
        // nothing advances.
        if (m_Category == SpaCategory.Mix || m_Category == SpaCategory.Mix_Boy)
        {
            return;
        }
        SpaCategory next = SpaData.Instance.GetSpaCategory(SpaData.CharacterControl);

        if (next == SpaCategory.None)
        {
            next = category.GetNext();
        }

        // When both sources give None, the view stays on the current category.
        if (next != SpaCategory.None)
            m_NozzleView.Hide(() =>
            {
                SetCategory(next);
            });
    }

    void SetCategory(SpaCategory category)
    {
        // The detail paint kit is cleared before the switch, so the previous step's paint state
        // does not carry into the new one.
        SpaData.CharacterControl.DetailPaintKit.Reset();

        m_Category = category;
        CheckSelectStates();

        SpaData.CharacterControl.HidePouchGuide();
        // Mask also prepares cleanser data before its mask data and reuses the cleaner setup;
        // Nosestrip, Mix and None take no branch and rely only on the signal.
        if (category == SpaCategory.Cleanser || category == SpaCategory.Cleanser_Boy)
        {
            SpaData.Instance.InitCleanserData();
            SpaData.CharacterControl.InitCleaner();
        }
        else if (category == SpaCategory.Mask)
        {
            SpaData.Instance.InitCleanserData();
            SpaData.Instance.InitMaskData();
            SpaData.CharacterControl.InitCleaner();
        }
        else if (category == SpaCategory.Pimple)
        {
            SpaData.CharacterControl.InitPimple();
        }
        else if (category == SpaCategory.Concealer)
        {
            SpaData.CharacterControl.InitConcealer();
        }
        else if (category == SpaCategory.Pouch)
        {
            SpaData.CharacterControl.ShowPouchGuide();
            SpaData.CharacterControl.InitPouch();
        }

        m_CategorySignal.Dispatch(category);

        SpaData.CharacterControl.SetEyeOpenEnable(true);
       
        SpaData.CharacterControl.FaceToCamera();

        // Runs last so it scrolls to m_SelectedButton as CheckSelectStates just updated it.
        CheckScorll();


    }

    /// <summary>
    /// Highlights every button whose category equals m_Category and unhighlights the rest;
    /// m_SelectedButton changes only on a match.
    /// </summary>
    void CheckSelectStates()
    {
        foreach (var item in m_ButtonList)
        {
            if (item.Category == m_Category)
            {
                item.SetSelected();
                m_SelectedButton = item;
            }
            else
            {
                item.SetUnSelected();
            }

        }
    }

    void SetFinished(SpaCategory category)
    {
        if (!m_FinishList.Contains(category))
        {
            m_FinishList.Add(category);
        }
        foreach (var item in m_ButtonList)
        {
            if (item.Category == category)
            {
                item.SetFinished();
            }
        }
    }

    /// <summary>
    /// y is the selected button's offset plus the grid's offset. Example: originY 0 and button at
    /// -800 give y -800, below -690. The target is then 0 - (-800 + 710) + 79 = 169, and the time
    /// is 169 / 100 * 0.3 ≈ 0.51 s. From -690 to 0 nothing moves.
    /// </summary>
    public void CheckScorll()
    {

        var group = m_CategoryScroll.GridGroup;


        float originY = group.transform.localPosition.y;
        var cellSize = group.cellSize;

        var height = m_CategoryScroll.GetComponent<RectTransform>().GetHeight();
        float y = originY + m_SelectedButton.transform.localPosition.y;
        if (y < -690)
        {
            float targetPosition = originY - (y + 710) + 79;
            float time = Mathf.Abs(originY - targetPosition) / 100 * 0.3f;

            CCAction.MoveLocalY(group.gameObject, targetPosition, time);
        }
        else if (y > 0)
        {
            float targetPosition = originY - Mathf.Abs((m_SelectedButton.transform.localPosition.y + 158));
            targetPosition = 0;
            float time = Mathf.Abs(originY - targetPosition) / 100 * 0.3f;
            CCAction.MoveLocalY(group.gameObject, targetPosition, time);

        }
    }
    /// <summary>
    /// Drag state kept between gesture phases; only the Ended phase clears it.
    /// </summary>
    bool isUGUITouched;
    private bool m_IsDragRotating;
    private bool m_InDragNozzle;

    void OnSceneDrag(DragGesture pDragGesture)
    {

        switch (pDragGesture.Phase)
        {
            case (ContinuousGesturePhase.Started):

                isUGUITouched = CCCollider.IsTouchCollider(UICamera, m_UICollider);

                if (isUGUITouched) return;

                // A touch on the nozzle takes priority, and any other drag outside the UI collider
                // rotates the character.
                m_InDragNozzle = m_NozzleView.IsTouch();

                if (m_InDragNozzle)
                {
                    SpaData.CharacterControl.FaceToCamera();
                    m_NozzleView.DragStart();
                }
                else
                {
                    m_IsDragRotating = true;
                }

                if (m_Category == SpaCategory.Nosestrip)
                {
                    var guide = GameObject.FindObjectOfType<SpaNosestripControl>();
                    guide.StopsGuide();
                }

                if (m_Category == SpaCategory.Pouch)
                {
                    SpaData.CharacterControl.HidePouchGuide();
                }

                if(null!=m_dragAction)
                {
                    m_dragAction();
                }

                break;
            case (ContinuousGesturePhase.Updated):
                if (m_IsDragRotating)
                {
                    if (SpaData.Instance.canDrag && SpaData.Instance.HaveSelectRole)
                    {
                        // Yaw is -0.3 degrees per unit of horizontal movement, so a 100-unit drag
                        // to the right turns the character -30 degrees, and only once a role is
                        // chosen and dragging is allowed.
                        SpaData.CharacterControl.Character.transform.Rotate(0.0f, -pDragGesture.DeltaMove.x * 0.3f, 0.0f);
                    }
                }
                else if (m_InDragNozzle)
                {
                    m_NozzleView.OnDrag(pDragGesture.Position);
                }
                if(null!=m_dragAction)
                {
                    m_dragAction();
                }
                break;

            case (ContinuousGesturePhase.Ended):
                // The nozzle gets DragEnd only if this drag began on it, and both flags clear so
                // the next drag decides afresh.
                if (m_InDragNozzle)
                {
                    m_NozzleView.DragEnd();
                    m_InDragNozzle = false;
                }
                isUGUITouched = false;
                m_IsDragRotating = false;
                break;

        }
    }
    bool m_Finished;

    public void StarScore(SpaCategory TempAssetCategoryType)
    {
    }
}
