/*
 * Drives a card-editing screen: a card built from the selected task's wedding data on the right,
 * and a grid of draggable image buttons on the left. Dropping a button's image on a card slot
 * fills or swaps that slot, and dragging a slot's image onto a button or another slot swaps the
 * images back or across. m_AddCount tracks how many slots hold an image, and the OK button appears
 * only once every slot is filled. Callers pick a layout with one of the Set*State methods, then
 * call LoadRightCard, then Play or PlayList, because the left-side loading and the drop handling
 * both use m_LeftRoot and m_CardItem. SaveTexture moves the card to the show root and writes two
 * PNG captures of the area between the two anchors.
 */
using UnityEngine;
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;
using System;
using TabTale;
using Game.Wedding;
using Game.Task;

public class CardEditManager : GameView
{
	[SerializeField] Camera m_UICamera;
	[SerializeField] CardEditCardItem m_EditCardItem;
	[SerializeField] CocoUINormalButton m_ButtonRandom;
	[SerializeField] GameUIScaleButton m_ButtonOk;
	[SerializeField] Transform m_CardRoot;
	[SerializeField] Transform m_DragRoot;
	[SerializeField] Transform m_ShowRoot;
	[SerializeField] Transform m_ButtonRoot;
	[SerializeField] Transform m_Anchor_Left;
	[SerializeField] Transform m_Anchor_Right;
	[SerializeField] GameObject m_Loading, m_BG, m_ButtonDisable;

	[SerializeField] UnityEngine.UI.GridLayoutGroup m_DanceGrid, m_PhotoGrid,m_GameGrid;
	[SerializeField] DragGuideControl m_GuideControl;

	Transform m_LeftRoot;

	List<CardEditDragButton> m_DragButtonList;

	CardMakerItem m_CardItem;
	public CardMakerItem CardItem { get { return m_CardItem; } }

	public Action OnOKAction;

	[Inject]
	public TaskRecordModel TaskModule { get; set; }

	public void SetUICamera(Camera camera)
	{
		m_UICamera = camera;
	}

	/// <summary>
	/// Base size of a left button; each grid cell is set 2 smaller, so 192 gives 190x190 cells. The
	/// Set*State methods replace it through SetRawSize before buttons are created, but
	/// SetDanceState leaves it unchanged on narrower screens.
	/// </summary>
	float m_Size = 160;

	EditState m_EditState;

	public void SetDanceState()
	{
		m_EditState = EditState.Dance;
		m_OKFinish = false;

		// Wide screens take this branch, for example 1920/1080 = 1.78; a 1024x768 screen gives
		// 1.33 and keeps the current layout.
		if ((float)Screen.width / Screen.height > 1.5f)
		{
			SetRawSize(192);
			m_DanceGrid.cellSize = new Vector2(m_Size - 2, m_Size - 2);

			m_CardRoot.localScale = Vector3.one * 0.62f;
			m_CardRoot.SetLocal_Y(75);
			m_ButtonRoot.SetLocal_Y(-226);
		}

		// Every edit state puts the left buttons in m_DanceGrid, and LoadLeftCard needs this root
		// set first.
		m_LeftRoot = m_DanceGrid.transform;
	}

	public void SetGameState()
	{
		m_EditState = EditState.Game;
		m_OKFinish = false;

		if ((float)Screen.width / Screen.height > 1.5f)
		{
			SetRawSize(592);
			m_DanceGrid.cellSize = new Vector2(m_Size - 2, m_Size - 2);
			m_DanceGrid.spacing = new Vector2(10, 10);
			m_DanceGrid.padding = new RectOffset(20, 20, 10, 10);

			m_CardRoot.localScale = Vector3.one * 0.62f;
			m_CardRoot.SetLocal_Y(75);
			m_ButtonRoot.SetLocal_Y(-226);

		}
		else
		{
			SetRawSize(492);
			m_DanceGrid.cellSize = new Vector2(m_Size - 2, m_Size - 2);
			m_DanceGrid.spacing = new Vector2(10, 10);
			m_DanceGrid.padding = new RectOffset(20, 0, 10, 10);

			m_CardRoot.localScale = Vector3.one * 0.5f;
			m_CardRoot.SetLocal_Y(67);
		}

		m_LeftRoot = m_DanceGrid.transform;
	}		

	public void SetPhotoState()
	{
		m_EditState = EditState.Photo;
		m_OKFinish = false;

		if ((float)Screen.width / Screen.height > 1.5f)
		{
			SetRawSize(300);			
			m_DanceGrid.cellSize = new Vector2(m_Size - 2, m_Size - 2);
			m_DanceGrid.spacing = new Vector2(20, 20);

			m_CardRoot.localScale = Vector3.one * 0.62f;
			m_CardRoot.SetLocal_Y(88);
			m_ButtonRoot.SetLocal_Y(-226);
		}
		else
		{
			SetRawSize(240);
			m_DanceGrid.cellSize = new Vector2(m_Size - 2, m_Size - 2);
			m_DanceGrid.spacing = new Vector2(10, 10);			

			m_CardRoot.localScale = Vector3.one * 0.5f;
		}

		// Photo mode lays out two columns on both screen shapes.
		m_DanceGrid.constraintCount = 2;
		m_LeftRoot = m_DanceGrid.transform;
	}

	public void LoadRightCard(string roleName)
	{
		// The card design index is kept in 1..12, so a stored 0 gives design 1 and 15 gives design
		// 12.
		int index = Mathf.Clamp(TaskModule.CurSelectTask.WeddingData.index_Card, 1, 12); 
        
		m_CardItem = CardMakerItem.Create(index, m_CardRoot);

		DateTime now = DateTime.Now;
		// D2 only pads to two digits, so the year keeps all of its digits.
		m_CardItem.SetSingature(roleName, string.Format("{0:D2}.{1:D2}.{2:D2}", now.Month, now.Day, now.Year));

		// The card stays hidden until Play or PlayList shows it.
		m_CardItem.gameObject.SetActive(false);
		m_EditCardItem.SetCardItem(m_CardItem);
		m_EditCardItem.SetDragAction(OnCardDragStart, OnCardDragEnd);

		// Each call adds another subscription to both buttons.
		m_ButtonRandom.OnClickEvent += PlayRandom;
		m_ButtonOk.OnClickEvent += PlayOk;

		m_ButtonOk.gameObject.SetActive(false);
		m_ButtonDisable.SetActive(true);

		// The count restarts at zero, so OK stays hidden until every slot is filled again.
		m_AddCount = 0;
	}

	public void LoadLeftCard(CardEditTextureData textureData)
	{
		m_LeftRoot.RemoveAllChildren();
		m_DragButtonList = new List<CardEditDragButton>();

		foreach (CardEditTexture item in textureData.list)
		{
			if (item == null || item == null)
			{
				continue;
			}
			var button = CardEditDragButton.Create(m_LeftRoot);
			button.SetDragParent(m_DragRoot);

			// Only the end handler is set in this path, so starting a drag here does not hide the
			// guide.
			button.OnDragEndAction = OnDragEndAction;
			button.SetSize(m_Size);

			button.SetEditTexture(item);
			m_DragButtonList.Add(button);
		}
	}

	List<Texture> m_TextureList;

	public void LoadLeftCard(List<Texture> textureList)
	{
		// Kept so that PlayRandom_Dance can give each button back its own texture by index.
		m_TextureList = textureList;

		m_LeftRoot.RemoveAllChildren();
		m_DragButtonList = new List<CardEditDragButton>();

		foreach (var tex in textureList)
		{
			if (tex == null || tex == null)
			{
				continue;
			}
			var button = CardEditDragButton.Create(m_LeftRoot);
			button.SetDragParent(m_DragRoot);

			button.OnDragStartAction = OnDragStartAction;
			button.OnDragEndAction = OnDragEndAction;
			button.SetSize(m_Size);

			button.SetTexture(tex);
			m_DragButtonList.Add(button);
		}
	}

	void OnDragStartAction(CardEditDragButton button)
	{
		StopGuide();
	}

	void OnDragEndAction(CardEditDragButton button, Vector2 pos)
	{	
		// A negative index means the drop missed every slot, and nothing changes.
		int touchIndex = m_CardItem.GetTouchIndex(m_UICamera, pos);

		if (touchIndex < 0)
		{
			return;
		}

		bool isUsed = m_EditCardItem.GetTextureEnable(touchIndex);

		// A filled slot swaps its image with the button and the filled count stays the same; an
		// empty slot takes the image, the button is emptied, and the count rises.
		if (isUsed)
		{			
			Texture oldEditTex = m_EditCardItem.GetTexture(touchIndex);

			m_EditCardItem.SetTexture(touchIndex, button.EditTexture);
			button.SetTexture(oldEditTex);
		}
		else
		{
			m_EditCardItem.SetTexture(touchIndex, button.EditTexture);
			button.Clear();
			m_AddCount++;
			UpdataOkButton();
			
		}
		m_EditCardItem.PlayPutDown(touchIndex);
		CocoAudio.PlaySound("Sfx/Video 1/Common/task_bar_open-0.12");
	}

	/// <summary>
	/// Needs LoadRightCard to have run first, because it shows m_CardItem.
	/// </summary>
	public void Play(CardEditTextureData textureData)
	{
		gameObject.SetActive(true);

		m_CardItem.gameObject.SetActive(true);

		LoadLeftCard(textureData);
	}

	public void PlayList(List<Texture> textureList)
	{		
		gameObject.SetActive(true);
		m_CardItem.gameObject.SetActive(true);
		LoadLeftCard(textureList);
	}

	void PlayRandom(CocoUINormalButton button)
	{
		// Photo mode uses the same shuffle as Game mode.
		if (m_EditState == EditState.Dance)
		{
			PlayRandom_Dance();
		}
		else
		{
			PlayRandom_Game();
		}		
		StopGuide();
	}

	void PlayRandom_Dance()
	{
		int count = m_DragButtonList.Count;
		// First every button gets back its texture from m_TextureList, then each slot draws a
		// random button id, takes that texture, and empties that button.
		for (int i = 0; i < count; i++)
		{
			m_DragButtonList[i].SetTexture(m_TextureList[i]);
		}

		CocoRandomIdGenerator leftRandom = new CocoRandomIdGenerator(count);
		int id_count = m_CardItem.m_ImageEnableArray.Length;

		for (int i = 0; i < id_count; i++)
		{
			int id = leftRandom.RandomId;
			m_EditCardItem.SetTexture(i, m_TextureList[id]);
			m_DragButtonList[id].SetTexture(null);
		}
		// Every slot has just been assigned, so the count equals the slot count and OK becomes
		// available.
		m_AddCount = id_count;
		UpdataOkButton();
	}

	void PlayRandom_Game()
	{
		// textList holds the left images first (indices 0..count-1) followed by the card's images.
		List<Texture> textList = new List<Texture>();
		int count = m_DragButtonList.Count;

		List<Texture> leftTexList = new List<Texture>();

		for (int i = 0; i < count; i++)
		{
			Texture tex = m_DragButtonList[i].EditTexture;
			leftTexList.Add(tex);
			textList.Add(tex);
		}

		List<Texture> rightTexList=m_EditCardItem.GetTextureList();
		textList.AddRange(rightTexList.ToArray());

		int id_count = rightTexList.Count;

		CocoRandomIdGenerator leftRandom = new CocoRandomIdGenerator(count);
		CocoRandomIdGenerator rightRandom = new  CocoRandomIdGenerator(id_count);

		// The int overload of Random.Range excludes the maximum. With 4 buttons and 3 slots,
		// left_count is 1 or 2.
		int left_count = UnityEngine.Random.Range(1, Mathf.Min(count,id_count));

		CocoRandomIdGenerator rightTexRandom = new  CocoRandomIdGenerator(left_count);
		CocoRandomIdGenerator rightLeftRandom = new  CocoRandomIdGenerator(count+id_count-left_count);

		// left_count random slots take images drawn from the first left_count entries of textList,
		// which are left-button images.
		for (int i = 0; i < left_count; i++)
		{
			int id1 = rightRandom.RandomId;
			int id2 = rightTexRandom.RandomId;
			m_EditCardItem.SetTexture(id1,textList[id2]);
		}	

		// The remaining slots, then every button, draw from the rest of textList starting at
		// offset left_count, using the same generator.
		for (int i = 0, j=id_count - left_count; i < j; i++)
		{
			int id1 = rightRandom.RandomId;
			int id2 = rightLeftRandom.RandomId;			
			m_EditCardItem.SetTexture(id1,textList[left_count+id2]);
		}	

		for (int i = 0, j=count; i < j; i++)
		{			
			int id2 = rightLeftRandom.RandomId;			
			m_DragButtonList[i].SetTexture(textList[left_count+id2]);
		}			

		// The shuffle may leave slots empty, so the filled count is taken again from the card.
		m_AddCount = 0;
		for (int i = 0; i < id_count; i++)
		{
			if (m_EditCardItem.GetTextureEnable(i))
				m_AddCount++;
		}
		UpdataOkButton();
	}

	void UpdataOkButton()
	{
		// The effect plays only when OK is currently hidden, so later calls with all slots filled
		// do not replay it.
		if (m_AddCount == m_CardItem.m_ImageEnableArray.Length)
        {
            m_ButtonDisable.SetActive(false);
            if (!m_ButtonOk.gameObject.activeSelf)
            {
				m_ButtonOk.PlayWithEffect();
            }	
		}
		else
		{
            m_ButtonDisable.SetActive(true);
			m_ButtonOk.gameObject.SetActive(false);
		}
	}

	bool m_OKFinish;
	void PlayOk(CocoUINormalButton button)
	{
		// Repeated taps are ignored until a Set*State method clears the flag.
		if (m_OKFinish)
		{
			return;
		}

		m_OKFinish = true;
		FtueDDNAExtensions.TutorialStepComplete("Mission1_wedding_photo");
		// A caller-supplied action replaces the default step-complete signal.
		if (OnOKAction != null)
        {
            OnOKAction();
        }
        else
        {
			WeddingSignals.StepCompleteSingal.Dispatch(WeddingSceneStep.EditPhoto_Dance);
        }
	}

	public void Playloading()
	{
		m_Loading.gameObject.SetActive(true);
	}

	public void StopLoading()
	{
		m_Loading.gameObject.SetActive(false);
	}

	/// <summary>
	/// Destroys the textures left on the buttons and removes the buttons themselves.
	/// </summary>
	public void ClearNoUsedTexture()
	{
		foreach (var item in m_DragButtonList)
		{
			item.DestroyTexture();
		}
		m_DragButtonList.Clear();
		m_LeftRoot.RemoveAllChildren();
	}

	public void SetRawSize(float size)
	{
		m_Size = size;
	}

	public TabTale.Pair<string, string> SaveTexture()
	{				
		// Hides everything except the card so that the camera captures only it. The card is moved
		// to m_ShowRoot at zero position and unit scale, and none of this is undone here.
		m_BG.gameObject.SetActive(false);
		m_UICamera.gameObject.SetActive(true);
		m_DanceGrid.gameObject.SetActive(false);

		m_ButtonRoot.gameObject.SetActive(false);
		m_CardItem.transform.parent = m_ShowRoot;
		m_CardItem.transform.localPosition = Vector3.zero;
		m_CardItem.transform.localScale = Vector3.one;

		string folderPath = System.IO.Path.Combine(Application.persistentDataPath, "wedding_card");
		// Names come from the current tick count, read separately for each name. Only the file
		// names are returned, and they are relative to the wedding_card folder.
		string small_name = (string.Format("{0}.png",DateTime.Now.Ticks.ToString()));
		string big_name = (string.Format("{0}_card.png", DateTime.Now.Ticks.ToString()));

		// A half-scale capture is written first, then a full-scale one.
		Texture2D texture_1 = GetScreenShotWithRect(m_UICamera, .5f);		
		string path_1 = System.IO.Path.Combine(folderPath, small_name);
		if (!System.IO.Directory.Exists(folderPath))
		{
			System.IO.Directory.CreateDirectory(folderPath);
		}
		byte[] bytes = texture_1.EncodeToPNG();
		UnityEngine.Object.Destroy(texture_1);
		Debug.LogError(path_1);
		System.IO.File.WriteAllBytes(path_1, bytes);

		Texture2D texture_2 = GetScreenShotWithRect(m_UICamera, 1);		
		string path_2 = System.IO.Path.Combine(folderPath, big_name);
		if (!System.IO.Directory.Exists(folderPath))
		{
			System.IO.Directory.CreateDirectory(folderPath);
		}
		byte[] bytes_2 = texture_2.EncodeToPNG();
		UnityEngine.Object.Destroy(texture_2);
		Debug.LogError(path_2);
		System.IO.File.WriteAllBytes(path_2, bytes_2);

		return new Pair<string, string>{First = small_name, Second = big_name};
	}

	public Texture2D GetScreenShotWithRect(Camera pCamera, float scale = 1.0f, TextureFormat pTextureFormat = TextureFormat.RGBA32)
	{
		var clearFlags = pCamera.clearFlags;
		pCamera.clearFlags = CameraClearFlags.SolidColor;

		// Anchor screen points are scaled to the render texture size: at 1920x1080 and scale 0.5
		// the texture is 960x540, and an anchor at (400,300) maps to (200,150).
		var p1 = pCamera.WorldToScreenPoint(m_Anchor_Left.position) * scale;
		var p2 = pCamera.WorldToScreenPoint(m_Anchor_Right.position) * scale;
				
		float width = Mathf.Abs(p1.x - p2.x);
		float height = Mathf.Abs(p1.y - p2.y);

		var rt = new RenderTexture((int)(Screen.width * scale), (int)(Screen.height * scale), 24);		
		// The camera renders once into rt, and rt is made active so that ReadPixels reads from it.
		// Both are reset afterwards, and the clear flags go back to the caller's value.
		pCamera.targetTexture = rt;
		pCamera.Render();
		RenderTexture.active = rt;

		var texshot = new Texture2D((int)width, (int)height, pTextureFormat, false);
		
		// The read rectangle starts at the left anchor's point, so that anchor acts as the
		// bottom-left corner.
		texshot.ReadPixels(new Rect(p1.x, p1.y, width, height), 0, 0);
		
		pCamera.targetTexture = null;
		RenderTexture.active = null;		
		rt.Release();
		UnityEngine.Object.Destroy(rt);
		texshot.Apply();

		pCamera.clearFlags = clearFlags;

		return texshot;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (m_DragButtonList != null)
		{
			foreach (var item in m_DragButtonList)
			{
				item.ClearTexture();
			}
			m_DragButtonList.Clear();
			m_DragButtonList = null;
		}

		if (m_EditCardItem != null)
		{
			m_EditCardItem.ClearTexture();
		}
	}

	void OnCardDragStart(CardEditMaskItem item)
	{
		// The card item at the dragged slot stays active only while the drag lasts.
		m_CardItem.SetItemActive(item.Index, true);
		StopGuide();
	}

	void OnCardDragEnd(CardEditMaskItem item, Vector3 pos)
	{
		m_CardItem.SetItemActive(item.Index, false);

		// A drop over a left button takes priority over a drop on the card and swaps the slot's
		// image with the button's.
		foreach (var button in m_DragButtonList)
		{			
			if
			(
				RectTransformUtility.RectangleContainsScreenPoint
				(
					button.TouchRectTransform,
					pos,
					m_UICamera
				)
			)
			{
				Texture tex = item.RawTexture;
				bool isUsed = button.IsUsed;

				m_EditCardItem.SetTexture(item.Index, button.EditTexture);
				button.SetTexture(tex);
				button.PlayPutDown();
								
				CocoAudio.PlaySound("Sfx/Video 1/Common/task_bar_open-0.12");

				// IsUsed means the button was empty, so the slot has given its image away and is
				// empty now; a swap with a button that held an image keeps the count.
				if (isUsed)
				{
					m_AddCount--;
					UpdataOkButton();
				}

				return;
			}
		}

		int touchIndex = m_CardItem.GetTouchIndex(m_UICamera, pos);

        // A drop outside the card, or back on the slot it came from, changes nothing.
        if (touchIndex < 0 || touchIndex == item.Index)
		{
			return;
		}

		bool isUsed2 = m_EditCardItem.GetTextureEnable(touchIndex);

		// A slot-to-slot drop either swaps the two images or moves the image and empties the
		// source; either way the filled count is unchanged.
		if (isUsed2)
		{
			Texture oldEditTex = m_EditCardItem.GetTexture(touchIndex);

			m_EditCardItem.SetTexture(touchIndex, item.RawTexture);
			m_EditCardItem.SetTexture(item.Index, oldEditTex);
		}
		else
		{
			m_EditCardItem.SetTexture(touchIndex, item.RawTexture);
			m_EditCardItem.SetTexture(item.Index, null);

		}
		m_EditCardItem.PlayPutDown(touchIndex);		
		CocoAudio.PlaySound("Sfx/Video 1/Common/task_bar_open-0.12");
	}

	int m_AddCount;

    public void PlayDanceGuide()
	{
		// The tutorial start is recorded even when the guide is then skipped.
		FtueDDNAExtensions.TutorialStepStart("Mission1_wedding_photo");

		// The guide is skipped once the item count for this key reaches 3. Otherwise it points
		// from the second button to the card, so at least two buttons must exist.
		if (GameCenterData.Instance.GetItemCount("key_weddingguru") >= 3)
		{
			return;
		}

		m_GuideControl.ShowGuide(m_DragButtonList[1].transform.position, m_EditCardItem.GetGuidePos());
		m_InGuide = true;		
	}
    
	public void PlayGameGuide()
	{
		if (GameCenterData.Instance.GetItemCount("key_weddingguru") >= 3)
		{
			return;
		}

		// Waits two frames before pointing from the first button.
		StartCoroutine(CocoWait.WaitForFrame(2, () => 
		{
			m_InGuide = true;
			m_GuideControl.ShowGuide(m_DragButtonList[0].transform.position, m_EditCardItem.GetGuidePos());
		}));
	}

	bool m_InGuide;
	public void StopGuide()
	{
		// Hiding is skipped when no guide is showing, so callers may call this freely.
		if (m_InGuide == false)
		{
			return;
		}

		m_GuideControl.HideGuide();
		m_InGuide = false;
	}

	public void SetPhotoMiddle()
	{
		// Applies only to a layout with exactly three buttons.
		if (m_DragButtonList.Count != 3)
        {
            return;
        }
        StartCoroutine(IEPhotoMiddle());
	}

	IEnumerator IEPhotoMiddle()
	{
		// The camera is turned off for one frame, and the grid is disabled so it stops positioning
		// its children. The third button then moves to the midpoint of the first two: x1=100 and
		// x2=300 give 100-(-200)*0.5 = 200.
		m_UICamera.gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();

        m_DanceGrid.enabled = false;
		var x_01 = m_DragButtonList[0].transform.position.x;
		var x_02 = m_DragButtonList[1].transform.position.x;
		var x_03 = m_DragButtonList[2].transform.position.x;

		x_03 = x_01 - (x_01 - x_02) * 0.5f;
		m_DragButtonList[2].transform.Set_X(x_03);
		m_UICamera.gameObject.SetActive(true);
    }

	enum EditState
	{
		Dance,
		Photo,
		Game,
	}
}
