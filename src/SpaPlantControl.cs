/*
 * Slides the tool panel holding the current spa category's items in and out. A category signal
 * stops any pending switch, then waits for running movement, blocks input with a mask, slides to
 * the hidden position, replaces the instantiated item panel with the new category's prefab, widens
 * its spacing for the screen width and slides back. m_IsMoving makes MoveTo calls run one after
 * another. After each switch, a first-time drag guide may be shown, with a saved limit of three.
 */
using System.Collections;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class SpaPlantControl : GameView
{
	[Inject]
	public SpaCategorySignal m_CategorySignal { get; set; }
    [Inject]
    public SpaGuideHideSignal SpaGuideHideSignal { get; set; }
    [Inject]
    public NormalStateSignal NormalStateSignal { get; set; }

    [Inject]
    public GameRoleStateModel GameRoleStateModel { get; set; }

    [SerializeField]
	private Vector3 m_ShowPos = new Vector3(0f, 0f, 0f);

	[SerializeField]
	private Vector3 m_HidePos = new Vector3(0f, 0f, 0f);

	private float m_ShowDistance;

	public SpaCategory m_CurCategory;

	public GameObject m_Plant;

	[SerializeField]
	private Mask _ItemPanelMask;

	[SerializeField] private DragGuideControl _dragGuideControl;

	private bool m_IsMoving;

	public GameSpaNozzleItemView nozzle;

	private Coroutine m_SwitchPlantCoroutine;

	[SerializeField]
	private GameObject m_mask;

	[SerializeField] private GameObject _guideEndPos;

	private Coroutine guideAnim;

    protected override void Awake()
    {
        base.Awake();
        // Full hide-to-show travel distance, used as the reference for scaling move durations.
        m_ShowDistance = (m_HidePos - m_ShowPos).magnitude;
        transform.localPosition = m_HidePos;
		_dragGuideControl.gameObject.SetActive(false);
    }

    protected override void AddListeners() 
	{
		base.AddListeners();
		m_CategorySignal.AddListener(OnCategoryClick);
		SpaGuideHideSignal.AddListener(HideGuide);
		NormalStateSignal.AddListener(HideGuide);
	}

	protected override void RemoveListeners () 
	{
		SpaGuideHideSignal.RemoveListener(HideGuide);
		m_CategorySignal.RemoveListener(OnCategoryClick);
		NormalStateSignal.RemoveListener(HideGuide);
		base.RemoveListeners();
	}

	public void OnCategoryClick(SpaCategory category)
	{
		// Clicking the current category again does nothing.
		if (category == m_CurCategory)
			return;

		m_CurCategory = category;
		if (m_SwitchPlantCoroutine != null) {
			StopCoroutine(m_SwitchPlantCoroutine);
			m_SwitchPlantCoroutine = null;
		}
		var name = category.GetPlantName();
		m_SwitchPlantCoroutine = StartCoroutine(SwitchPlant(name));
	}

	private IEnumerator SwitchPlant(string plantName)
	{
		// Waits for any move in progress before masking and hiding.
		while (m_IsMoving) {
			yield return new WaitForEndOfFrame();
		}
		m_mask.gameObject.SetActive(true);
		yield return StartCoroutine(MoveTo(m_HidePos));
		if (m_Plant != null) {
			Destroy(m_Plant);
			m_Plant = null;
		}

		// With an empty plant name the panel stays hidden; ShowGuide then returns early because
		// there is no plant.
		if (!string.IsNullOrEmpty(plantName)) {
			m_Plant = CocoLoad.Instantiate(plantName, transform);
			HorizontalLayoutGroup layout = m_Plant.GetComponent<HorizontalLayoutGroup>();
			if (layout) {
				SetLayout(layout);
			}
			yield return StartCoroutine(MoveTo(m_ShowPos));
		}
		ShowGuide();
		m_SwitchPlantCoroutine = null;
		m_mask.gameObject.SetActive(false);
	}

	private IEnumerator MoveTo(Vector3 pos)
	{
		while (m_IsMoving) {
			yield return new WaitForEndOfFrame();
		}
		// Cancels any tween on this object before starting a new one.
		LeanTween.cancel(gameObject);
		m_IsMoving = true;
		// Duration scales with distance, for example 0.3 seconds for the full distance and 0.15
		// seconds for half of it.
		float moveTime = 0.3f * Vector3.Distance(transform.localPosition, pos) / m_ShowDistance;
		LeanTween.moveLocal(gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds(moveTime);
		m_IsMoving = false;
	}

	public void Hide()
	{
		m_mask.gameObject.SetActive(true);
		StartCoroutine(MoveTo(m_HidePos));
	}

	public void ShowMask()
	{
		m_mask.gameObject.SetActive(true);
	}

	public void HideMask()
	{
		m_mask.gameObject.SetActive(false);
	}

	/// <summary>
	/// Marks the guide as handled before the count check, so later switches skip it. The guide
	/// appears at most three times across saves, dragging from the plant's first child to
	/// _guideEndPos.
	/// </summary>
	private void ShowGuide()
	{
		if (SpaData.Instance.HaveGuide) {
			return;
		}
		SpaData.Instance.HaveGuide = true;
        if (GameRoleStateModel.HaveGuideCount >= 3)
        {
            return;
        }
        GameRoleStateModel.HaveGuideCount++;
        GameRoleStateModel.PublicSave();

		GameObject itemGo = null;
		if (m_Plant)
		{
			itemGo = m_Plant.transform.GetChild(0).gameObject;
		}
		if (!itemGo)
		{
			return;
		}
		_dragGuideControl.ShowGuide(itemGo.transform.position, _guideEndPos.transform.position);
	}

    private void HideGuide()
    {
		if (_dragGuideControl.ShowingGuide)
		{
		}
        // Hides the guide whether or not one is showing.
        _dragGuideControl.HideGuide();
    }

    private float _normalScreenWeight = 1024;
    private float _maxScrreenWeight = 1664;
	private void SetLayout(HorizontalLayoutGroup layout)
	{
	    var width = transform.GetComponent<RectTransform>().GetWidth();
        // Extra spacing grows linearly with panel width: 0 at 1024, 35 at 1344 and 70 at 1664,
        // negative below 1024. It is added to the existing spacing.
        float factor = 70 * ((width - _normalScreenWeight) / (_maxScrreenWeight - _normalScreenWeight));
        layout.spacing += factor; 
    }


}
