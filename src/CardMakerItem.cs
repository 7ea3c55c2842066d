/*
 * Manages one card layout's photo slots. Create loads a prefab by card number and calls Init; Init
 * sets up the per-slot arrays that most members rely on, writes the default signature text and
 * caches each slot's size and starting color so a slot can be restored later. Pictures arrive
 * through SetSprite or SetTexture, either directly or from the two LoadTexture coroutines that
 * read files by saved path. SaveTexture writes the filled slots as JPG files and records them in
 * m_SaveData, and ClearAssets, also run on destroy, destroys owned textures and resets the slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using Game.Wedding;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class CardMakerItem : MonoBehaviour
{
    /// <summary>
    /// Its length fixes the slot count for every per-slot array that Init creates.
    /// </summary>
    [SerializeField] public RawImage[] m_RawImageArray;
    [SerializeField] private List<Text> m_SignatureList;
    [SerializeField] private SingatureType m_SingatureType;
    [SerializeField] private Transform m_MaskRoot;

    /// <summary>
    /// Textures indexed by slot that this component destroys when a slot is replaced, deleted or
    /// cleared.
    /// </summary>
    private Texture2D[] m_TextureList;

    /// <summary>
    /// True where a slot shows a loaded picture rather than its placeholder; IsFinished,
    /// GetNeedCount, GetShootIndex and SaveTexture all read it.
    /// </summary>
    [HideInInspector] public bool[] m_ImageEnableArray;
	[HideInInspector] public int m_CardIndex;

    /// <summary>
    /// Rect sizes per slot, in m_RawImageArray order, captured once in InitRatioList.
    /// </summary>
    private List<Vector2> m_SizeList;
	private List<Color> m_DefaultColorList;
    public List<Vector2> SizeList
    {
	    get { return m_SizeList; }
    }

    /// <summary>
    /// Holds the largest width and the largest height taken separately, so it may match no single
    /// slot.
    /// </summary>
    private Vector2 m_MaxSize;

    public Vector2 GetMaxSize()
    {
	    return m_MaxSize;
    }

    public Transform MaskShowRoot
    {
	    get { return m_MaskRoot; }
    }

	public static CardMakerItem Create(int cardIndex, Transform parent)
    {
        // The card index is padded to three digits, so 7 gives card/cardmaker_007.
        var path = string.Format("card/cardmaker_{0:D3}", cardIndex);
        var item = CocoLoad.Instantiate<CardMakerItem>(path, parent);
        item.Init(cardIndex);
        return item;
    }

    [HideInInspector] public CardTextureSaveData m_SaveData;

    /// <summary>
    /// Must run before the texture, save and shoot methods, because they use the arrays and save
    /// data it allocates.
    /// </summary>
    public void Init(int cardIndex)
    {
	    m_CardIndex = cardIndex;
        m_SaveData = new CardTextureSaveData();
		m_SaveData.Init();
		
		m_SaveData.cardIndex = m_CardIndex;

        m_ImageEnableArray = new bool[m_RawImageArray.Length];
		m_TextureList = new Texture2D[m_RawImageArray.Length];
        for (var i = m_RawImageArray.Length; i-- > 0;)
        {
	        m_ImageEnableArray[i] = false;
        }
        InitSignature();

        // Colors are captured here, before any picture tints a slot white, so DeleteTexture and
        // ClearAssets can restore them.
        InitRatioList();
    }

    private void InitRatioList()
    {
	    m_DefaultColorList = new List<Color>();
	    m_SizeList = new List<Vector2>();
		m_MaxSize = new Vector2(0, 0);
		foreach (var item in m_RawImageArray)
		{
			// Example: slots of 200x300 and 400x100 give m_MaxSize 400x300.
			var size = new Vector2(item.rectTransform.GetWidth(), item.rectTransform.GetHeight());
			m_SizeList.Add(size);
			m_DefaultColorList.Add(item.color);
			if (size.x > m_MaxSize.x)
			{
				m_MaxSize.x = size.x;
			}
			if (size.y > m_MaxSize.y)
			{
				m_MaxSize.y = size.y;
			}
		}
    }

    /// <summary>
    /// Out-of-range indices report false, so LoadTexture treats them as empty slots.
    /// </summary>
    public bool GetTextureEnable(int index)
    {
	    if (index < 0 || index >= m_RawImageArray.Length)
	    {
		    return false;
	    }

	    return m_ImageEnableArray[index];
    }

    /// <summary>
    /// Takes ownership of the texture. It shows the texture at full white tint, marks the slot
    /// filled and destroys the texture the slot owned before. A null texture or a bad index leaves
    /// the slot unchanged.
    /// </summary>
    public void SetSprite(int index, Texture texture2D)
    {
	    if (index < 0 || index >= m_RawImageArray.Length)
	    {
		    return;
	    }

	    if (texture2D == null)
	    {
		    Debug.LogErrorFormat("SetSprite[{0}] = null", index);
		    return;
	    }

	    
        var rawImage = m_RawImageArray[index];

        rawImage.texture = texture2D;
		rawImage.color = Color.white;
        m_ImageEnableArray[index] = true;
        

        // The old texture is destroyed only after the image points at the new one, so the slot
        // never displays a destroyed texture.
        var texture = m_TextureList[index];

        if (texture != null)
        {
	        Destroy(texture);
        }

        // Inputs that are not a Texture2D are stored as null, so the slot shows them but this
        // class never destroys them.
        m_TextureList[index] = texture2D as Texture2D;
    }

    /// <summary>
    /// Acts only on filled slots: it destroys the owned texture and returns the slot to the white
    /// placeholder with its cached default color.
    /// </summary>
    public void DeleteTexture(int index)
    {
	    if (index < 0 || index >= m_RawImageArray.Length)
	    {
		    return;
	    }

	    if (m_ImageEnableArray[index])
	    {
		    Destroy(m_TextureList[index]);
		    m_RawImageArray[index].texture = Texture2D.whiteTexture;
		    m_RawImageArray[index].color = m_DefaultColorList[index];
            m_ImageEnableArray[index] = false;
	    }
    }

    /// <summary>
    /// Loads each enabled saved entry into the slot index it recorded and skips slots that are
    /// already filled. Paths go through WeddingSceneData.GetLoadPath before the WWW request. A
    /// failed or empty download leaves that slot empty.
    /// </summary>
    public IEnumerator LoadTexture(CardTextureSaveData loadData)
    {
	    if (loadData == null || loadData.list == null)
	    {
		    yield break;
	    }

	    foreach (var textureData in loadData.list)
	    {
		    var index = textureData.index;
		    if (GetTextureEnable(index))
		    {
			    continue;
		    }
		    if (!textureData.enable)
		    {
			    continue;
		    }
		    var path = textureData.path;
		    var loadPath = WeddingSceneData.GetLoadPath(path);
			CCDebug.Log(string.Format("start_{0} = {1}", index, loadPath));
			{
			    var opear = new WWW(loadPath);
			    yield return opear;
			    if (opear != null && string.IsNullOrEmpty(opear.error))
			    {
				    var bytes = opear.bytes;
				    if (bytes != null && bytes.Length > 0)
				    {
					    // The 2x2 size is only a starting size; LoadImage resizes the texture to
					    // the decoded image.
					    var texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
					    texture.LoadImage(bytes);
					    SetSprite(index, texture);
					    CCDebug.Log(string.Format("end_{0} = {1}", index, loadPath));
				    }
				    else
				    {
					    CCDebug.Log(string.Format("null_{0} = {1}", index, loadPath));
				    }
			    }

		    }
		    // Waiting for the end of the frame spreads decoding across frames, one entry per
		    // frame.
		    yield return new WaitForEndOfFrame();
	    }
    }

	/// <summary>
	/// Fills slot i from list entry i, in list order. Unlike the other overload it logs an error
	/// line when the download fails.
	/// </summary>
	public IEnumerator LoadTexture(WeddingShootSaveData loadData)
	{
		if (loadData == null || loadData.m_ScreenShootList == null)
		{
			yield break;
		}

		for (var i = 0; i < loadData.m_ScreenShootList.Count; i++)
		{
			if (GetTextureEnable(i))
			{
				continue;
			}
			// This one-based number appears only in log messages; the slot used is still i.
			var index = i + 1;
			var path = loadData.m_ScreenShootList[i];
			var loadPath = WeddingSceneData.GetLoadPath(path);
			CCDebug.Log(string.Format("start_{0} = {1}", index, loadPath));
			{
				var opear = new WWW(loadPath);
				yield return opear;
				if (opear != null && string.IsNullOrEmpty(opear.error))
				{
					var bytes = opear.bytes;
					if (bytes != null && bytes.Length > 0)
					{
						var texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
						texture.LoadImage(bytes);
						SetSprite(i, texture);
						CCDebug.Log(string.Format("end_{0} = {1}", index, loadPath));
					}
					else
					{
						CCDebug.Log(string.Format("null_{0} = {1}", index, loadPath));
					}
				}
				else
				{
					
					CCDebug.Log(string.Format("error_{0} = {1}", index, loadPath));
				}

			}
			yield return new WaitForEndOfFrame();
		}
	}


	public RawImage GetImage(int index)
    {
        if(index < 0 || index >= m_RawImageArray.Length)
		{
			return null;
		}

        return m_RawImageArray[index];
    }

    /// <summary>
    /// Moves the parent, not this object, to local x 25 over 0.3 s.
    /// </summary>
    public void Show()
    {
        LeanTween.moveLocalX(gameObject.transform.parent.gameObject, 25, 0.3f);
    }

    /// <summary>
    /// Moves the parent to local x -200. The coroutine finishes after the same 0.3 s, so a caller
    /// can yield on it until the tween ends.
    /// </summary>
    public IEnumerator Hide()
    {
        LeanTween.moveLocalX(gameObject.transform.parent.gameObject, -200, 0.3f);
        yield return new WaitForSeconds(0.3f);
    }

    private void InitSignature()
    {
	    SetSingature("Best Forever", "mm.dd.yy");
    }

    /// <summary>
    /// The layout depends on m_SingatureType. NameLeft and TimeLeft put both parts in the first
    /// text, separated by two spaces; Up uses two texts and UpDown uses three, so m_SignatureList
    /// needs that many entries. UpDown splits the name at the first hyphen, so "Sun-Moon" gives
    /// "Sun" and "Moon"; with no hyphen it shows the fixed words Best and Forever.
    /// </summary>
    public void SetSingature(string roleName, string time)
    {
	    switch (m_SingatureType)
	    {
		    case SingatureType.NameLeft:
			    m_SignatureList[0].text = string.Format("{0}  {1}", roleName, time);
			    break;
		    case SingatureType.TimeLeft:
			    m_SignatureList[0].text = string.Format("{0}  {1}", time, roleName);
			    break;
		    case SingatureType.Up:
			    m_SignatureList[0].text = roleName; 
			    m_SignatureList[1].text = time;
			    break;
		    case SingatureType.UpDown:
			    if (roleName.Contains("-"))
			    {
				    var index = roleName.IndexOf("-");

				    m_SignatureList[0].text = roleName.Substring(0, index);
				    m_SignatureList[1].text = roleName.Substring(index + 1, roleName.Length - index - 1);
				    m_SignatureList[2].text = time;
			    }
			    else
			    {
				    m_SignatureList[0].text = "Best";
				    m_SignatureList[1].text = "Forever";
				    m_SignatureList[2].text = time;
			    }
			    
			    break;

	    }
    }

    /// <summary>
    /// UpDown has the explicit value 4, and that is the number a serialized field stores for it.
    /// </summary>
    private enum SingatureType
    {
	    NameLeft,
	    TimeLeft,
		Up,
		UpDown = 4,
    }

	void OnDestroy()
	{
		ClearAssets();
		
	}

	/// <summary>
	/// Destroys the owned texture of each filled slot and restores its placeholder look, then
	/// resets the shoot cursor and unloads unused assets. It returns early when Init has not run,
	/// because m_TextureList is only allocated there.
	/// </summary>
	public void ClearAssets()
	{
		if (m_TextureList == null)
		{
			return;
		}
		for (var i = 0; i < m_ImageEnableArray.Length;i++)
		{
			if (m_ImageEnableArray[i])
			{
				var texture = m_TextureList[i];
				if (texture != null)
				{
					Destroy(texture);
				}

				m_ImageEnableArray[i] = false;
				m_RawImageArray[i].texture = Texture2D.whiteTexture;
				m_RawImageArray[i].color = m_DefaultColorList[i];
			}

		}

		m_ShootIndex = 0;
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Stamps the save time and creates persistentDataPath/wedding if needed. It then writes each
	/// filled slot except m_DeleteIndex as a JPG and adds an entry to m_SaveData.list. Entries are
	/// appended, so a second call lists the slots again.
	/// </summary>
	public void SaveTexture()
	{
        m_SaveData.time = DateTime.Now;
		var directoryPath = System.IO.Path.Combine(Application.persistentDataPath, "wedding");

		if (!System.IO.Directory.Exists(directoryPath))
		{
			System.IO.Directory.CreateDirectory(directoryPath);
		}

        for (var i = 0; i < m_ImageEnableArray.Length; i++)
        {
	        var data = new CardTextureItemData();
	        data.index = i;
	        if (m_ImageEnableArray[i] && i != m_DeleteIndex)
	        {
		        data.enable = true;
		        var texture = m_TextureList[i];

		        // File names come from the current tick count and the slot, so each saved picture
		        // gets its own name even within one tick.
		        var fileName = string.Format("{0}_{1}.jpg", DateTime.Now.Ticks.ToString(), i);
		        var path = System.IO.Path.Combine(directoryPath, fileName);
		        var bytes = texture.EncodeToJPG();
		        Debug.LogError(path);

		        System.IO.File.WriteAllBytes(path, bytes);

		        // Only the file name is stored; LoadTexture rebuilds the full location through
		        // WeddingSceneData.GetLoadPath.
		        data.path = fileName;
		        m_SaveData.list.Add(data);
	        }
        }
        
	}

	public void AddDeleteButton(CardEditDeleteButton button)
	{
	}

	public void SetButtonActive()
	{
	}

	/// <summary>
	/// Cursor that GetShootIndex moves round the slots; ClearAssets resets it to 0.
	/// </summary>
	private int m_ShootIndex;

	/// <summary>
	/// Returns the first empty slot if there is one. Once every slot is filled it advances the
	/// cursor and wraps, so with 3 full slots and the cursor at 2 the next call returns 0.
	/// </summary>
	public int GetShootIndex()
	{
		var index = -1;
		var length = m_ImageEnableArray.Length;
		for (var i = 0; i < length; i++)
		{
			if (!m_ImageEnableArray[i])
			{
				index = i;
				break;
			}
		}

		if (index >= 0)
		{
			m_ShootIndex = index;
		}
		else
		{
            m_ShootIndex++;
            if (m_ShootIndex >= length)
            {
                m_ShootIndex = 0;
            }
		}

		return m_ShootIndex;
	}

	/// <summary>
	/// Counts the empty slots, that is, how many pictures the card still needs.
	/// </summary>
	public int GetNeedCount()
	{
		var count = 0;
		foreach (var item in m_ImageEnableArray)
		{
			if (!item)
			{
				count++;
			}
		}

		return count;
	}

	public bool IsFinished
	{
		get
		{
			foreach (var item in m_ImageEnableArray)
			{
				if (!item)
				{
					return false;
				}
			}

			return true;
		}
	}

	/// <summary>
	/// Slot that SaveTexture skips; -1 means no slot is skipped.
	/// </summary>
	private int m_DeleteIndex = -1;

	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so any slot from 0 to n-1 can be
	/// chosen. A single-slot card never gets one, so its only picture stays in the save.
	/// </summary>
	public void DeleteRandomTexture()
	{
		if (m_ImageEnableArray.Length == 1)
		{
			return;
		}

		m_DeleteIndex = UnityEngine.Random.Range(0, m_ImageEnableArray.Length);
	}

	/// <summary>
	/// Returns the first slot in array order whose rect contains the screen point as seen by the
	/// camera, or -1. Where slots overlap, the lower index wins.
	/// </summary>
	public int GetTouchIndex(Camera camera, Vector2 screenPos)
	{
		for (int i = m_RawImageArray.Length, index = 0; index < i; index++)
		{
			var item = m_RawImageArray[index];
			if (RectTransformUtility.RectangleContainsScreenPoint(item.rectTransform, screenPos, camera))
				return index;
		}

		return -1;

	}

	/// <summary>
	/// Works like SetSprite but never destroys the texture the slot owned before. A null texture
	/// resets the slot to its placeholder and marks it empty, while m_TextureList keeps its old
	/// entry.
	/// </summary>
	public void SetTexture(int index, Texture texture2D)
	{
		if (index < 0 || index >= m_RawImageArray.Length)
		{
			return;
		}

		if (texture2D == null)
		{
			
			m_RawImageArray[index].texture = Texture2D.whiteTexture;
			m_RawImageArray[index].color = m_DefaultColorList[index];
			m_ImageEnableArray[index] = false;
			return;
		}


		var rawImage = m_RawImageArray[index];

		rawImage.texture = texture2D;
		rawImage.color = Color.white;
		m_ImageEnableArray[index] = true;

		m_TextureList[index] = texture2D as Texture2D;
	}

	/// <summary>
	/// Only the GameObject is toggled; the slot's filled flag stays as it was.
	/// </summary>
	public void SetItemActive(int index, bool active)
	{
		m_RawImageArray[index].gameObject.SetActive(active);
    }
}
