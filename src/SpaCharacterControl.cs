/*
 * Builds a temporary spa copy of the couple's girl or boy role and manages the painted treatment
 * layers on its face. Init picks the gender, copies only hair, beard and moustache items from the
 * source role, adds a bathrobe, swaps the head shader and paints each category's starting texture
 * onto canvas layers of the main paint kit. The tool setup methods then reconfigure the shared
 * kits and the shared round brush for erasing. IsTouchFace tests screen positions against a head
 * mesh collider that is only built once a lie-up animation has finished. SetSpaState and
 * SetLyingState switch between sitting up and lying, and the pimple index lists feed the guide
 * overlays.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class SpaCharacterControl: GameView
{   
    [SerializeField]
    private Transform _effectRoot;

    /// <summary>
    /// Temporary role created in InitCharacter and parented to this transform; Character exposes
    /// it.
    /// </summary>
    private CocoRoleEntity role;

    public CocoRoleEntity Character { get { return role; } }

    private SpaData m_SpaData;

    private CocoMakeupBrush m_RoundBrush;

    [HideInInspector]
    public CCCharacterAnimation spaAnimtion;

    [HideInInspector]
    public List<int> m_PimpleSwabData = new List<int>();

    [HideInInspector]
    public List<int> m_PimpleData = new List<int>();

    public List<SpaCategory> finishList;

    /// <summary>
    /// Last eye state requested, starting open, so SetEyeOpenEnable replays an eye animation only
    /// when the state changes.
    /// </summary>
    bool IsEyeOpen = true;

    private bool isGirl = false;
    public bool IsGirl { get { return isGirl; } }

    /// <summary>
    /// True from SetSpaState until SetLyingState; each of the two returns early when the state is
    /// already the one it sets.
    /// </summary>
    private bool _isSelectState;

    [Inject]
    public CocoRoleControl roleControl { get; set; }

    [Inject]
    public GameGlobalData gameGlobalData { get; set; }

    [Inject]
    public GameCoupleControl GameCoupleControl{ get; set; }

    /// <summary>
    /// The guides are chosen before InitCharacter, and InitPaintKit runs after it because the main
    /// paint kit is only created inside InitCharacter.
    /// </summary>
    public void Init(string name, GameRoleID roldID)
	{
		m_SpaData = SpaData.Instance;
        finishList = new List<SpaCategory>();
		isGirl = roldID == GameRoleID.Girl;

        m_PimpleGuide = IsGirl ? m_GirlPimpleGuide : m_BoyPimpleGuide;
        m_PouchGuide = IsGirl ? m_GirlPouchGuide : m_BoyPouchGuide;
		InitCharacter(name, roldID);
        InitPaintKit();
	}

	/// <summary>
	/// Wraps the brush texture in the round brush that every tool setup method reuses, at 16x16.
	/// The texture asset is unloaded right after the brush is built.
	/// </summary>
	private void InitPaintKit()
	{
		var brushTexture = Resources.Load<Texture2D>("brush/brush");
		m_RoundBrush = new CocoMakeupBrush(brushTexture);
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(16, 16);
        Resources.UnloadAsset(brushTexture);
	}

    private void InitCharacter(string charName, GameRoleID roldID)
	{
        // The source role supplies the dress ids and the home data copied onto the new temporary
        // role.
        CocoRoleEntity source = roldID == GameRoleID.Girl ? GameCoupleControl.Girl : GameCoupleControl.Boy;
        GameRoleDB sourceRoleDB = source.gameObject.GetComponent<CharacterBindInfo>().GameRoleDB;
        
        List<string> itemIds = source.Dress.GetAllDressIds();
        role = roleControl.CreateTempRole(gameGlobalData.GetRoleConfigID(roldID), charName, transform, false);
        role.Shadow.gameObject.SetActive(false);
        
        foreach (string itemId in itemIds)
        {
            // Substring match, so any id containing "hair", "beards" or "moustache" carries over;
            // all other items are dropped and the bathrobe is added instead.
            if (itemId.Contains("hair") || itemId.Contains("beards") || itemId.Contains("moustache")) {
                role.Dress.AddDressItem(itemId);
            }
        }

        string name = IsGirl ? "spa_bathrobe_girl" : "spa_bathrobe_boy";
        role.Dress.AddDressItem(name);
        GameCoupleControl.SetHomeData(roldID, role, sourceRoleDB.CharacterHomeDatas);
        CapsuleCollider col = role.gameObject.AddComponent<CapsuleCollider>();
        col.enabled = false;
        
        Material faceMat = role.Body.GetRenderer(CocoRoleRendererID.Head).material;

        // After the shader swap, _DetailTex2 is cleared; the detail paint kit later draws into
        // _DetailTex1 of the same head material.
        faceMat.shader = Shader.Find("CUSTOM/Surface/Rim Wrapped Light Detail (3 Layer) SPA");
        faceMat.SetTexture("_DetailTex2", null);
        spaAnimtion = role.Animation;
        spaAnimtion.SetAnimatorController("Animator/character_base");
		
        var data = new SpaAnimationData(IsGirl);
        spaAnimtion.SetAnimationData(data);
        // Automatic animation switching stays off while lying; SetSpaState turns it on.
        spaAnimtion.SetAutoSwithEnable(false);
		// Subscribed so that the head collider can be built once the lie-up animation finishes.
		spaAnimtion.m_OnFinishAnimation += OnPlayAnim;
        spaAnimtion.Play(isGirl ? AnimationConfig.SPA_LYING_PLAYER01 : AnimationConfig.SPA_LYING_PLAYER02);

        // Clears this gender's pouch and concealer position data so that recorded progress starts
        // empty.
        SpaData.Instance.PouchPosition(IsGirl).Clear();
        SpaData.Instance.ConcealerPosition(IsGirl).Clear();

        InitSpaPaintTextures(role);
    }

    /// <summary>
    /// AddPimple and AddPimpleSwab append without checking for duplicates, and the Contains methods
    /// only test membership.
    /// </summary>
    public void InitPimpleData()
    {
        m_PimpleSwabData.Clear();
        m_PimpleData.Clear();
    }

    public void AddPimple(int index)
    {
        m_PimpleData.Add(index);
    }

    public void AddPimpleSwab(int index)
    {
        m_PimpleSwabData.Add(index);
    }

    public bool ContainsPimpleSwab(int index)
    {
        return m_PimpleSwabData.Contains(index);
    }

    public bool ContainsPimpleZhen(int index)
    {
        return m_PimpleData.Contains(index);
    }

    private CocoMakeupPaintKit m_MainPaintKit;

    public CocoMakeupPaintKit MainPaintKit
    {
        get { return m_MainPaintKit; }
    }
    private CocoMakeupPaintKit m_DetailPaintKit;
    public CocoMakeupPaintKit DetailPaintKit
    {
        get { return m_DetailPaintKit; }
    }

    private MeshCollider m_HeadCollider;
    public MeshCollider HeadCollider
    {
        get { return m_HeadCollider; }
    }

    /// <summary>
    /// The detail kit covers _DetailTex1 at 512x512, cleared to transparent white. The main kit
    /// paints on the skinned mesh object through a full white mask.
    /// </summary>
    private void InitSpaPaintTextures(CocoRoleEntity role)
    {
        var headGo = role.Body.GetRenderer(CocoRoleRendererID.Head).gameObject;
        var skRenderer = headGo.GetComponentInChildren<SkinnedMeshRenderer>();

        m_DetailPaintKit = new CocoMakeupPaintKit(skRenderer.material, "_DetailTex1", 512,512, new Color(1f,1f,1f, 0));
        m_MainPaintKit = new CocoMakeupPaintKit(skRenderer.gameObject);
        
        m_MainPaintKit.IsEraseMode = false;
        m_MainPaintKit.CurrentPaintMask = new CocoMakeupMask(Texture2D.whiteTexture);
        if (IsGirl) {
            // The girl path sets no brush before the fills below, which call CurrentBrush.SetSize,
            // so the round brush is installed here. The boy path gets its brush from PaintPimples.
            InitPaintKit();
            PaintSpaTextures(SpaCategory.Cleanser);
            PaintSpaTextures(SpaCategory.Mask);
            PaintSpaTextures(SpaCategory.Concealer);
            PaintSpaTextures(SpaCategory.Steam);
        } else {
            PaintPimples();
            PaintSpaTextures(SpaCategory.Cleanser_Boy);
            PaintSpaTextures(SpaCategory.Nosestrip);
            PaintSpaTextures(SpaCategory.Pouch);
            PaintSpaTextures(SpaCategory.Steam_Boy);
        }
    }

    /// <summary>
    /// Runs at most until the collider exists, and reacts only to the animation named spa_lie_up.
    /// </summary>
    private void OnPlayAnim(CCAnimationData data)
    {
        if (m_HeadCollider) {
            return;
        }
        if (!data.AnimName.Equals("spa_lie_up")) {
            return;
        }
        StartCoroutine(createMeshCollider());
    }

    private IEnumerator createMeshCollider()
    {
        // Yielding 0 moves the collider build to a later frame than the animation-finish callback.
        yield return 0;
        initMeshCollider();
    }

    private void initMeshCollider()
    {
        GameObject head = role.Body.GetRenderer(CocoRoleRendererID.Head).gameObject;
        Debug.LogError(head.transform.lossyScale);
        Vector3 vector3 = head.transform.lossyScale;
        // Sets the head's localScale to the reciprocal of its current world scale. For example, a
        // world scale of (2,2,2) gives a localScale of (0.5,0.5,0.5), and a zero axis gives
        // Infinity.
        vector3 = new Vector3(1/vector3.x, 1/vector3.y, 1/vector3.z);
        head.transform.localScale = vector3;
        var skRenderer = head.GetComponentInChildren<SkinnedMeshRenderer>();
        MeshCollider collider = skRenderer.GetComponent<MeshCollider>();
        // An existing MeshCollider is reused. Otherwise the skinned mesh's current pose is baked
        // into a new Mesh, and the collider keeps that pose afterwards.
        if (collider == null)
        {
            collider = skRenderer.gameObject.AddComponent<MeshCollider>();
            Mesh mesh = new Mesh();
            skRenderer.BakeMesh(mesh);
            collider.sharedMesh = mesh;
        }
        m_HeadCollider = collider;
    }


    /// <summary>
    /// Makes two passes over the same positions: pimple_001 stamps on the Pimple layer, then
    /// pimple_002 stamps on the PimpleSwab layer. Each point is its own 16x16 stroke, closed by
    /// PaintEnd.
    /// </summary>
    private void PaintPimples()
    {
        pimples = m_SpaData.PimplePosition(isGirl);

        string name = isGirl ? "Spa/pimple_001": "Spa_boy/boy_pimple_001";
        Texture2D cleanerTex = Resources.Load(name, typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Pimple.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = new CocoMakeupBrush(cleanerTex);
        m_MainPaintKit.CurrentPattern = new CocoMakeupPattern(cleanerTex, CocoMakeupPattern.FillMode.BrushArea);
        m_MainPaintKit.CurrentBrush.Size = new Vector2(16, 16);
        int length = pimples.Length;
        for (int i = 0; i < length; i++) {
            m_MainPaintKit.Paint(pimples[i]);
            m_MainPaintKit.PaintEnd();
        }
        Resources.UnloadAsset(cleanerTex);


        name = isGirl ? "Spa/pimple_002": "Spa_boy/boy_pimple_002";
        cleanerTex = Resources.Load(name, typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.PimpleSwab.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = new CocoMakeupBrush(cleanerTex);
        m_MainPaintKit.CurrentPattern = new CocoMakeupPattern(cleanerTex, CocoMakeupPattern.FillMode.BrushArea);
        m_MainPaintKit.CurrentBrush.Size = new Vector2(16, 16);
        for (int i = 0; i < length; i++) {
            m_MainPaintKit.Paint(pimples[i]);
            m_MainPaintKit.PaintEnd();
        }
        Resources.UnloadAsset(cleanerTex);
        cleanerTex = null;
    }

    /// <summary>
    /// A category whose mask name is null or empty is skipped. Otherwise the texture is filled
    /// across the whole canvas layer.
    /// </summary>
    private void PaintSpaTextures(SpaCategory category)
    {
        string name = category.GetMaskName(isGirl);
        if (name.IsNullOrEmpty()) {
            return;
        }
        Texture2D cleanserTex = Resources.Load(name, typeof(Texture)) as Texture2D;
        m_MainPaintKit.SetCurrentCanvasLayer(category.GetPaintLayer());
        m_MainPaintKit.CurrentPattern = new CocoMakeupPattern(cleanserTex, CocoMakeupPattern.FillMode.CanvasArea);
        // A brush twice the screen width, for example 2048 on a 1024-wide screen, stamped once at
        // (0.5, 0.5), so a single paint covers the layer.
        m_MainPaintKit.CurrentBrush.SetSize(Screen.width *2);
        m_MainPaintKit.Paint(new Vector2(0.5f, 0.5f));
        m_MainPaintKit.PaintEnd();
        Resources.UnloadAsset(cleanserTex);
    }

    /// <summary>
    /// Points the detail kit at the round brush; its size is whatever a previous setup left on that
    /// shared brush.
    /// </summary>
    public void InitCleaner()
    {
        m_DetailPaintKit.CurrentPaintMask = new CocoMakeupMask(Texture2D.whiteTexture);
        m_DetailPaintKit.CurrentBrush = m_RoundBrush;
    }

    /// <summary>
    /// Leaves the canvas layer unchanged, so it erases whichever layer was selected last. Resizing
    /// the shared round brush to 32 also changes it for the detail kit.
    /// </summary>
    public void InitPimple()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.CurrentPaintMask = new CocoMakeupMask(Texture2D.whiteTexture);
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
    }

    public void InitConcealer()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Concealer.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.SetSize(32);
    }

    public void InitPouch()
    {
        m_MainPaintKit.IsEraseMode = true;
        m_MainPaintKit.SetCurrentCanvasLayer(SpaCategory.Pouch.GetPaintLayer());
        m_MainPaintKit.CurrentBrush = m_RoundBrush;
        m_MainPaintKit.CurrentBrush.Size = new Vector2(32, 32);
    }

    /// <summary>
    /// Pimple positions from SpaData, assigned in PaintPimples.
    /// </summary>
    Vector2[] pimples;

    [SerializeField]
    private SpaGuide m_GirlPimpleGuide;
    [SerializeField]
    private SpaGuide m_BoyPimpleGuide;

    [SerializeField]
    private SpaGuide m_GirlPouchGuide;
    [SerializeField]
    private SpaGuide m_BoyPouchGuide;
    
    /// <summary>
    /// Set in Init to the girl or boy variant of the matching guide.
    /// </summary>
    private SpaGuide m_PimpleGuide;
    private SpaGuide m_PouchGuide;

	/// <summary>
	/// For categories other than Pimple and PimpleSwab, the guide is shown with whatever state it
	/// already had.
	/// </summary>
	public void ShowPimpleGuide(SpaCategory category)
    {
        if (category == SpaCategory.Pimple) {
            m_PimpleGuide.InitState(m_PimpleData);
        } else if (category == SpaCategory.PimpleSwab) {
	       m_PimpleGuide.InitState(m_PimpleSwabData);
        }
        m_PimpleGuide.gameObject.SetActive(true);
    }

    public void HidePimpleGuide()
    {
	    m_PimpleGuide.gameObject.SetActive(false);
    }

    public void ShowPouchGuide()
    {
        // The pouch guide state comes from the pouch finished data, which InitCharacter cleared.
        m_PouchGuide.InitState(m_SpaData.PouchPosition(IsGirl).m_FinishedData);
        m_PouchGuide.gameObject.SetActive(true);
    }

    public void HidePouchGuide()
    {
        m_PouchGuide.gameObject.SetActive(false);
    }

    /// <summary>
    /// Leaves the reset layer selected, so later paint or erase calls act on it.
    /// </summary>
    public void EraseTextures(SpaCategory category)
    {
        m_MainPaintKit.SetCurrentCanvasLayer(category.GetPaintLayer());
        m_MainPaintKit.ResetCurrentLayer();
    }

    /// <summary>
    /// The debug line is drawn for one second. The result comes only from IsTouchCollider against
    /// m_HeadCollider, which is still unset until the lie-up collider build has run.
    /// </summary>
    public bool IsTouchFace(Vector3 screenPos)
    {
		var hit = CCCollider.GetColliderHit(m_HeadCollider, screenPos);
        Debug.DrawLine(Camera.main.transform.position, hit.point, Color.red, 1f);
		return CCCollider.IsTouchCollider(Camera.main, m_HeadCollider, screenPos);
    }

    /// <summary>
    /// Spawns a face particle under _effectRoot at a fixed local offset for each gender and plays a
    /// click sound. Effects pile up until CleanEffect removes them.
    /// </summary>
    public void PlayFaceEffect()
    {
        GameObject go = CocoLoad.Instantiate("particle_spa_face", _effectRoot);
        CocoAudio.PlaySound("sound_effect/button_click_03");
        if (IsGirl)
        {
            go.transform.localPosition = new Vector3(-0.005f, 1.503f, 0.172f);
        }
        else
        {
            go.transform.localPosition = new Vector3(0.004f, 1.605f, 0.172f);
        }
    }

    public void CleanEffect()
    {
        if (_effectRoot && _effectRoot.childCount > 0)
        {
            _effectRoot.RemoveAllChildren();
        }
    }

    public void FaceToCamera()
    {
        // Rotates the role back to zero rotation over 0.3 seconds, linearly.
        CCAction.RotateTo(role.gameObject, new Vector3(0,0,0), 0.3f, LeanTweenType.linear);   
    }
	
	/// <summary>
	/// Does nothing until a role has been selected. Auto-switching follows enable on every call,
	/// but an eye animation plays only when the state actually changes.
	/// </summary>
	public void SetEyeOpenEnable(bool enable)
    {
        if (!SpaData.Instance.HaveSelectRole) {
            return;
        }
        spaAnimtion.SetAutoSwithEnable(enable);
	    if (IsEyeOpen == enable) {
	        return;
	    }
	    IsEyeOpen = enable;
	    if (IsGirl) {
	        if (enable) {
	            spaAnimtion.Play(m_SpaData.CA_Spa_OpenEyes);
	        } else {
	            spaAnimtion.Play(m_SpaData.CA_Spa_CloseEyes);
	        }
	    } else {
	        if (enable) {
	            spaAnimtion.Play(m_SpaData.CA_Spa_OpenEyes_boy);
	        } else{
	            spaAnimtion.Play(m_SpaData.CA_Spa_CloseEyes_boy);
	        }
	    }
	}

    /// <summary>
    /// Plays the lie-up animation; its finish is where OnPlayAnim may build the head collider.
    /// </summary>
    public void SetSpaState()
    {
        if (_isSelectState) {
            return;
        }
        _isSelectState = true;
        spaAnimtion.SetAutoSwithEnable(true);
        spaAnimtion.Play(isGirl ? AnimationConfig.SPA_LIE_UP_PLAYER01 : AnimationConfig.SPA_LIE_UP_PLAYER02);
    }

    public void SetLyingState()
    {
        if (!_isSelectState) {
            return;
        }
        _isSelectState = false;
        spaAnimtion.SetAutoSwithEnable(false);
        // Queues the up-to-lie transition followed by the lying animation, and hides both guides.
        var list = new List<CCAnimationData>();
        list.Add(isGirl ? AnimationConfig.SPA_UP_LIE_PLAYER01 : AnimationConfig.SPA_UP_LIE_PLAYER02);
        list.Add(isGirl ? AnimationConfig.SPA_LYING_PLAYER01 : AnimationConfig.SPA_LYING_PLAYER02);
        spaAnimtion.PlayList(list);

        HidePimpleGuide();
        HidePouchGuide();
    }

    /// <summary>
    /// Wipes the painted textures of both kits.
    /// </summary>
    public void Clear()
    {
        m_MainPaintKit.CleanTexture();
        m_DetailPaintKit.CleanTexture();
    }
}
