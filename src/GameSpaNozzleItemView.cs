/*
 * A draggable water nozzle that rinses the character's face. While dragged, it follows the pointer
 * at a fixed depth in front of the camera. Its showerhead reports collision bounds, which are
 * projected to screen space and raycast onto the head collider. Each hit erases on the detail
 * paint kit, fades in an extra water material on the head renderer, and strikes nearby target UV
 * points from the shared nozzle position list. Once fewer than two points remain, the category
 * counts as finished, so releasing the drag resets the layer and dispatches the next-step signal;
 * otherwise the nozzle slides back to its show position.
 */
using System.Collections;
using UnityEngine;
using TabTale;

public class GameSpaNozzleItemView : GameView
{
    #region dynamic inject
    [Inject] public SpaCategorySignal m_CategorySignal { get; set; }
    [Inject] public SpaNextSignal m_NextSingal { get; set; }
    [Inject] public Game.GameGlobalData gameGlobalData { get; set; }
	#endregion

	/// <summary>
	/// Set in OnRegister to the distance between showPos and hidePos; MoveTo divides by it to scale
	/// move durations.
	/// </summary>
	private float m_ShowDistance;
	private Camera mainCamera;

	[SerializeField] private SpaCategory m_Category;
	[SerializeField] private CocoMakeupShowerhead waterShowerhead;
	public Transform rayPos;
	public Vector3 shootPos;
	public Texture2D eraseMask;

	/// <summary>
	/// Both positions are in the main camera's local space and only become world points through
	/// realShowPos and realHidePos.
	/// </summary>
	[SerializeField] private Vector3 showPos = new Vector3(0.074f, -0.04f, 0.289f);
	[SerializeField] private Vector3 hidePos = new Vector3(100, -0.04f, 0.287f);
	/// <summary>
	/// Depth handed to ScreenToWorldPoint in OnDrag, so the dragged nozzle always sits this far in
	/// front of the camera.
	/// </summary>
	[SerializeField] private float offset = 0.42f;

	/// <summary>
	/// 实际浅出位置需要转换
	/// </summary>
	/// <returns></returns>
	Vector3 realShowPos()
	{
		return mainCamera.transform.TransformPoint(showPos);
	}

	Vector3 realHidePos()
	{
		return mainCamera.transform.TransformPoint(hidePos);
	}

	private Material paintWaterMat = null;
	private Material waterMat = null;
	private bool isCategoryFinished;
	private Collider m_Collider;

	ZenmeNia.CocoMakeupPaintKit m_PaintKit = null;

	/// <summary>
	/// Re-reads DetailPaintKit on every access, so the field only holds the latest value; it needs
	/// CharacterControl to be non-null.
	/// </summary>
	private ZenmeNia.CocoMakeupPaintKit PaintKit {
		get {
			m_PaintKit = SpaData.CharacterControl.DetailPaintKit;
			return m_PaintKit;
		}
	}


	/// <summary>
	/// Does its work once per instance, guarded by initWaterMat, and only once CharacterControl
	/// exists. It loads the girl or boy water material and instantiates a copy, so later alpha
	/// changes touch the copy and not the loaded asset. The copy is appended as an extra material
	/// slot on the head renderer and starts fully transparent.
	/// </summary>
	void InitPaintData()
	{
		if (SpaData.CharacterControl == null)
		{
			return;
		}

		if (initWaterMat)
		{
			return;
		}

		initWaterMat = true;
		string path = "Spa/spa_water_002";
		if (!SpaData.Instance.CurRoleIsGirl)
		{
			path = "Spa_boy/spa_water";
		}

		paintWaterMat = Resources.Load(path, typeof(Material)) as Material;
		waterMat = Instantiate(paintWaterMat);
		var renderer = SpaData.CharacterControl.HeadCollider.gameObject.GetComponent<Renderer>();
		var materials = new System.Collections.Generic.List<Material>(renderer.materials);
		materials.Add(waterMat);
		renderer.materials = materials.ToArray();
		HideWater();
	}

	/// <summary>
	/// Raises alpha by 0.5 per second of frame time, clamped to 0..1; at deltaTime 0.02 one call
	/// adds 0.01. Passing false forces alpha to 0 instead.
	/// </summary>
	void AddWaterColorAlpha(bool pAdd = true)
	{
		if (waterMat == null)
		{
			return;
		}

		Color color = waterMat.color;
		color.a += Time.deltaTime * 0.5f;
		color.a = Mathf.Clamp(color.a, 0, 1);
		if (!pAdd)
		{
			color.a = 0;
		}

		waterMat.color = color;
	}

	private bool initWaterMat;

	ZenmeNia.CocoMakeupBrush m_CocoMakeupBrush;

	/// <summary>
	/// Cleanser and Mask switch to their own paint layer, while other categories keep the current
	/// one. The brush built in Start is then used in erase mode at size 180, so this must run after
	/// Start.
	/// </summary>
	void InitEraseData()
	{
		switch (m_Category)
		{
			case SpaCategory.Cleanser:
				PaintKit.SetCurrentCanvasLayer(m_Category.GetPaintLayer());
				break;
			case SpaCategory.Mask:
				PaintKit.SetCurrentCanvasLayer(m_Category.GetPaintLayer());
				break;
		}

		PaintKit.IsEraseMode = true;
		PaintKit.CurrentBrush = m_CocoMakeupBrush;
		PaintKit.CurrentBrush.SetSize(180);
	}


	public void DragStart()
	{
		transform.localEulerAngles = new Vector3(0, 170, 0);
		ZenmeNia.CocoAudio.PlayOnTarget(this.gameObject, "sound_effect/hair_02_water", true);
	}

	float durationTime = 0;

	public void OnDrag(Vector3 pScreenPos)
	{
		// A negative z acts as a cancel: the nozzle snaps to its show position, the shower stops
		// and the eyes may open again.
		if (pScreenPos.z < 0)
		{
			transform.localPosition = realShowPos();
			waterShowerhead.ShowerEnd();
			SpaData.CharacterControl.SetEyeOpenEnable(true);
			return;
		}

		// The first move of a drag, while the shower is still off, does the one-time setup.
		// Resetting lastPoint keeps the first hit from being dropped by the distance filter.
		if (!waterShowerhead.ShowerIsRunning)
		{
			SpaData.CharacterControl.FaceToCamera();
			SpaData.CharacterControl.SetEyeOpenEnable(false);
			waterShowerhead.ShowerStart();
			InitPaintData();
			InitEraseData();

			lastPoint = Vector3.zero;
		}

		// Replacing z with the fixed offset sets the world depth of the nozzle.
		pScreenPos.z = offset;
		transform.position = mainCamera.ScreenToWorldPoint(pScreenPos);
	}

	public void DragEnd()
	{
		SpaData.CharacterControl.SetEyeOpenEnable(true);
		ZenmeNia.CocoAudio.StopOnTarget(this.gameObject);
		// A finished category clears the layer and advances to the next step; otherwise the nozzle
		// eases back to its show position.
		if (isCategoryFinished)
		{
			SpaData.CharacterControl.DetailPaintKit.ResetCurrentLayer();
			m_NextSingal.Dispatch(m_Category);
		}
		else
		{
			Show();
		}
	}

	void OnShowerCollision(Bounds pBounds)
	{
		// Projects the collision centre to screen space so ProcessMakeupUpdate can cast a camera
		// ray through it.
		ProcessMakeupUpdate(Camera.main.WorldToScreenPoint(pBounds.center));
	}

	Vector3 lastPoint = Vector3.zero;

	void ProcessMakeupUpdate(Vector3 pPropPoint)
	{
		// Hits are ignored while Time.time is below durationTime.
		if (durationTime > Time.time)
		{
			return;
		}

		// Skips points within 2 pixels of the last processed one: a move of (1,1) gives 2 and is
		// skipped, while (2,1) gives 5 and is processed.
		if (Vector3.SqrMagnitude(pPropPoint - lastPoint) < 4)
		{
			return;
		}

		lastPoint = pPropPoint;
		Ray ray = Camera.main.ScreenPointToRay(pPropPoint);
		var collider = SpaData.CharacterControl.HeadCollider;
		RaycastHit hit;
		// Only the head collider is tested, up to 5 units away. A hit paints at its UV, and a miss
		// ends the current stroke.
		if (collider.Raycast(ray, out hit, 5))
		{
			PaintKit.Paint(hit.textureCoord);
			AddWaterColorAlpha(true);
			CheckHitOverPos(hit.textureCoord);
		}
		else
		{
			PaintKit.PaintEnd();
		}
	}

	/// <summary>
	/// While the paint position list still has entries, it only calls InitCleanserData. Once fewer
	/// than two nozzle points remain, it finishes the category exactly once. Otherwise it removes
	/// the first point within 0.1 in UV space: a hit at (0.5,0.5) against (0.55,0.58) gives 0.0089,
	/// which is below 0.01, so that point is removed. At most one point goes per hit, and the list
	/// is shared data.
	/// </summary>
	void CheckHitOverPos(Vector2 pTargetPos)
	{
		if (SpaData.Instance.PaintPositionList(SpaData.Instance.CurRoleIsGirl).Count > 0)
		{
			SpaData.Instance.InitCleanserData();
		}
		else if (SpaData.Instance.NozzlePosition(SpaData.Instance.CurRoleIsGirl).Count < 2) // 最后2个位置就判断为清理完毕了
		{
			if (!isCategoryFinished)
			{
				isCategoryFinished = true;
				SpaData.CharacterControl.DetailPaintKit.Reset();
				SpaData.CharacterControl.PlayFaceEffect();
			}
		}
		else
		{
			for (int i = 0; i <
			               SpaData.Instance.NozzlePosition(SpaData.Instance.CurRoleIsGirl).Count; i++)
			{
				if (Vector2.SqrMagnitude(SpaData.Instance.NozzlePosition(SpaData.Instance.CurRoleIsGirl)[i] -
				                         pTargetPos) < 0.01f)
				{
					SpaData.Instance.NozzlePosition(SpaData.Instance.CurRoleIsGirl).RemoveAt(i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Switches the category without clearing isCategoryFinished, unlike SetCategory.
	/// </summary>
	void ShowOrHidePlateEvent(bool pShow, SpaCategory pCategoryType)
	{
		m_Category = pCategoryType;
		HideWater();
	}

	void HideWater()
	{
		if (waterMat == null)
		{
			return;
		}

		Color color = waterMat.color;
		color.a = 0;
		waterMat.color = color;
	}

	public bool IsTouch()
	{
		return CCCollider.IsTouchCollider(Camera.main, m_Collider);
	}

	/// <summary>
	/// Stops the shower, slides to the hidden position, and runs endAction after the move.
	/// </summary>
	public void Hide(System.Action endAction = null)
	{
		waterShowerhead.ShowerEnd();
		StartCoroutine(MoveTo(realHidePos(),endAction));
	}

	public void Show()
	{
		if (waterShowerhead != null)
		{
			waterShowerhead.ShowerEnd();
		}
		transform.localEulerAngles = new Vector3(0, 180, 0);
		StartCoroutine(MoveTo(realShowPos()));
	}

	/// <summary>
	/// Handler for the category signal: clears the water tint and resets the finished flag.
	/// </summary>
	void OnChangeCategory(SpaCategory category)
	{
		HideWater();
		SetCategory(category);
	}

	public void SetCategory(SpaCategory category)
	{
		isCategoryFinished = false;
		m_Category = category;
	}

	/// <summary>
	/// 移动动画，到相应的位置
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="endAction"></param>
	/// <returns></returns>
	private IEnumerator MoveTo(Vector3 pos, System.Action endAction = null)
	{
		// The collider is disabled for the length of the tween and re-enabled afterwards.
		if (m_Collider != null)
		{
			m_Collider.enabled = false;
		}

		// Cancels any running tween on this object so the new move takes over.
		LeanTween.cancel(this.gameObject);
		// Moving the full show-hide distance takes 0.5 s, and half of it takes 0.25 s.
		var moveTime = 0.5f * Vector3.Distance(transform.localPosition, pos) / m_ShowDistance;
		LeanTween.moveLocal(this.gameObject, pos, moveTime).setEase(LeanTweenType.easeOutQuad);
		yield return new WaitForSeconds(moveTime);
		if (m_Collider != null)
		{
			m_Collider.enabled = true;
		}
		if (endAction != null)
		{
			endAction();
		}
	}


	protected override void OnRegister()
	{
		base.OnRegister();
		m_ShowDistance = Vector3.Distance(showPos, hidePos);
	}

	protected override void AddListeners()
	{
		base.AddListeners();
		m_CategorySignal.AddListener(OnChangeCategory);
	}

	protected override void RemoveListeners()
	{
		base.RemoveListeners();
		m_CategorySignal.RemoveListener(OnChangeCategory);
	}

	protected override void Start()
	{
		base.Start();

		m_Collider = GetComponent<Collider>();

		mainCamera = Camera.main;

		// The erase brush that InitEraseData installs on the paint kit.
		m_CocoMakeupBrush = new ZenmeNia.CocoMakeupBrush(eraseMask);

		if (waterShowerhead == null)
		{
			waterShowerhead = GetComponentInChildren<CocoMakeupShowerhead>();
		}

		// Falls back to a child showerhead and routes its collisions into painting.
		waterShowerhead.OnShowerCollision = OnShowerCollision;
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();


		// Unloads the loaded asset and destroys the instantiated copy that InitPaintData created.
		Resources.UnloadAsset(paintWaterMat);
		Destroy(waterMat);
		paintWaterMat = null;
		waterMat = null;
	}
}
