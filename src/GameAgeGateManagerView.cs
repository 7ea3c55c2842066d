/*
 * Shows a popup wheel for picking an age and reports the choice as a birth year to the PSDK
 * audience interface and to CocoGcGpgsService. InitAgeItems builds a vertical list of age items
 * that wraps around, with a "--" placeholder centred at local y 0, and SetCurAge makes whichever
 * item is nearest y 0 the current age. Arrow buttons, item clicks and drag flings scroll the list
 * by pushing dragRolerTrans off zero and letting Update ease it back, which moves every item by
 * the same world-space step each frame. Every item movement passes through CheckoutItemPos, which
 * wraps items past either end, plays a tick when a new item reaches the centre, and rescales and
 * recolours the label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TabTale;
using ZenmeNia;
using UnityEngine.EventSystems;
using TabTale.Plugins.PSDK;

public class GameAgeGateManagerView : CocoGenericPopupBase {
	//the pop window instance, it has lean tween animations, instance separation may help the acting more flexable
    public int minAge;  // 1~99
	public GameObject scaleParent;

    public GameObject scrollRect;
    public GameObject itemPrefab;

    public int maxAge = 99;
    /// <summary>
    /// Sets the starting value used by InitAgeItems to decide where the placeholder goes; after
    /// that it holds the targetAge of the centred item, which is -1 while the placeholder is
    /// centred.
    /// </summary>
    public int curAge = 1;
    public float itemSizeY = 60f;

    public Color fromColor = Color.white;
    public Color toColor = new Color(1f, 1f, 1f, 0.5f);

    private Transform itemUIParent;
    private Camera uiCamera;
    private List<GameObject> ageGateItemList = new List<GameObject>();
    /// <summary>
    /// Half the wheel's height: (item count + 2) * itemSizeY / 2. Items past this distance from the
    /// centre, in either direction, get wrapped.
    /// </summary>
    private float limitPosY;
    /// <summary>
    /// The distance a wrapped item jumps, which is one full cycle of the list.
    /// </summary>
    private float totalLengthY;

    /// <summary>
    /// A moving anchor. Pushing its local position away from zero and easing it back drives all of
    /// the animated scrolling.
    /// </summary>
    public Transform dragRolerTrans;

    public GameObject disableOkButton;
    public GameObject imageBgUI;

    /// <summary>
    /// Ensures only one placeholder is inserted even though the loop revisits srcAge.
    /// </summary>
    private bool setDefaultAge = false;
    public float clickScrollSpeed = 15f;
    public float dragScrollSpeed = 15f;
    private bool isDragItems = false;
    private bool clickToScrollItems = false;
    private bool dragToScrollitems = false;
    private Vector3 recrodPos = Vector2.zero;
    private Vector2 startDragPos = Vector3.zero;
    private float dragEndSpeed;
    private float startTime;
    private float distance;
    public float dragFactor = 10f;

    /// <summary>
    /// The item that last came near the centre. It lets CheckoutMusic play its sound once for each
    /// new item instead of on every frame.
    /// </summary>
    GameObject m_TempCurItem;

    /// <summary>
    /// Falls back to scaling this object itself. The items must exist before the pop-in animation
    /// starts.
    /// </summary>
    protected override void OnRegister() {
        base.OnRegister();

        if (scaleParent == null) {
            scaleParent = this.gameObject;
        }

        itemUIParent = scrollRect.transform;
        InitAgeItems();

        AppearView();
    }

    /// <summary>
    /// Unhooks the handlers added in InitAgeItems and Start so the item views no longer call back
    /// into this popup.
    /// </summary>
    protected override void OnUnRegister()
    {
        itemPrefab = null;
        scrollRect = null;
        scaleParent = null;

        for(int i=0;i<ageGateItemList.Count;i++)
        {
            ageGateItemList[i].GetComponent<GameAgeGateDragView>().onClickSignal.RemoveListener(onClickEvent);
            ageGateItemList[i].GetComponent<GameAgeGateDragView>().onBeginDragSignal.RemoveListener(onBeginDragEvent);
            ageGateItemList[i].GetComponent<GameAgeGateDragView>().onDragSignal.RemoveListener(onDragEvent);
            ageGateItemList[i].GetComponent<GameAgeGateDragView>().onEndDragSignal.RemoveListener(onEndDragEvent);
        }

        imageBgUI.GetComponent<GameAgeGateDragView>().onBeginDragSignal.RemoveListener(onBeginDragEvent);
        imageBgUI.GetComponent<GameAgeGateDragView>().onDragSignal.RemoveListener(onDragEvent);
        imageBgUI.GetComponent<GameAgeGateDragView>().onEndDragSignal.RemoveListener(onEndDragEvent);

        base.OnUnRegister();
    }

    protected override void Start()
    {
        base.Start();

        // The canvas camera turns pointer screen positions into world positions during drags. The
        // background forwards drags too, so dragging anywhere on it scrolls the wheel.
        uiCamera = imageBgUI.GetComponent<Image>().canvas.worldCamera;
        imageBgUI.GetComponent<GameAgeGateDragView>().onBeginDragSignal.AddListener(onBeginDragEvent);
        imageBgUI.GetComponent<GameAgeGateDragView>().onDragSignal.AddListener(onDragEvent);
        imageBgUI.GetComponent<GameAgeGateDragView>().onEndDragSignal.AddListener(onEndDragEvent);
    }

    protected override void OnButtonClickWithButtonName(string buttonName)
    {
        switch (buttonName)
        {
            case "AgeGateOK":
                var audienceInterface = PSDKMgr.Instance.GetAudience();
                // The birth year is the current year minus the chosen age; for example, age 10
                // gives the current year minus 10.
                audienceInterface.SetBirthYear(DateTime.Now.Year - curAge);
                CocoGcGpgsService.Instance.SetAgeGateAge(curAge);

                CloseBtnClick();
                break;
            case "AgeGateUp":
                // "AgeGateUp" passes false, which moves the roller up and so scrolls the items
                // down, bringing the previous age to the centre.
                onClickArrawButton(false);
                break;
            case "AgeGateDown":
                onClickArrawButton(true);
                break;
            case "age_skip":
                SaveSkipAge();
                CloseBtnClick();
                break;
            default:
                break;
        }
    }

	//popup appear, it has lean tween animation
	private void AppearView()
	{
		// Starts at zero scale and grows to full size over 0.4 s. Ignoring the time scale lets the
		// animation play while the game is paused.
		scaleParent.transform.localScale = new Vector3 (0,0,0);
		LeanTween.scale (scaleParent, new Vector3(1,1,1), 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeOutBack);
	}

	//popup disappear
	public void DisappearView()
	{
		// Shrinks the popup to nothing, then closes the modal when the tween completes.
		LeanTween.scale (scaleParent, new Vector3(0,0,0), 0.4f).setIgnoreTimeScale(true).setEase(LeanTweenType.easeInBack).setOnComplete(base.GetComponent<AppModalView>().Close);
	}

    /// <summary>
    /// Example with minAge 1, curAge 1 and itemSizeY 60: "--" sits at y 0, followed by 1 at -60, 2
    /// at -120, up to 80, and then 81 labelled "80+", for 82 items in total. This gives limitPosY =
    /// 84 * 60 * 0.5 = 2520 and totalLengthY = 82 * 60 + 1 = 4921.
    /// </summary>
    private void InitAgeItems()
    {
        int srcAge = curAge;
        curAge = -1;

        for (int i = minAge; i <= maxAge; i++)
        {
            GameObject _item = GameObject.Instantiate<GameObject>(itemPrefab);
            _item.name = itemPrefab.name + "_" + i;
            _item.transform.SetParent(itemUIParent);
            _item.transform.localScale = Vector3.one;
            _item.GetComponent<RectTransform>().SetHeight(itemSizeY);
            ageGateItemList.Add(_item);

            int age = i;
            // Each new item goes one slot lower than the one before. The first item sits at
            // (srcAge - minAge) * itemSizeY, which puts the item created for srcAge at y 0.
            _item.transform.localPosition = Vector3.up * itemSizeY * (srcAge - minAge + 1 - ageGateItemList.Count);

            // limitPosY and totalLengthY are still unset here, so this call only updates sound and
            // styling. The second loop below does the real wrapping.
            CheckoutItemPos(_item);

            Text textComponent = _item.GetComponentInChildren<Text>();
            textComponent.text = age.ToString();

            if (!setDefaultAge && i == srcAge)
            {
                age = -1;
                textComponent.text = "--";

                // Steps back so the next pass builds the real item for srcAge one slot below the
                // placeholder.
                i--;

                setDefaultAge = true;
            }

            _item.GetComponent<GameAgeGateDragView>().targetAge = age;
            _item.GetComponent<GameAgeGateDragView>().onClickSignal.AddListener(onClickEvent);
            _item.GetComponent<GameAgeGateDragView>().onBeginDragSignal.AddListener(onBeginDragEvent);
            _item.GetComponent<GameAgeGateDragView>().onDragSignal.AddListener(onDragEvent);
            _item.GetComponent<GameAgeGateDragView>().onEndDragSignal.AddListener(onEndDragEvent);

            // Stops the list at the first age above 80 and relabels it "80+", so any maxAge above
            // 81 has no effect.
            if(i > 80)
            {
                textComponent.text = "80+";
                break;
            }
        }

        limitPosY = (ageGateItemList.Count + 2) * itemSizeY * 0.5f;
        totalLengthY = ageGateItemList.Count * itemSizeY + 1f;

        // Restarts the roller at rest so that Update has no leftover scroll to play out.
        dragRolerTrans.localPosition = Vector3.zero;

        for (int i = 0; i < ageGateItemList.Count; i++)
        {
            CheckoutItemPos(ageGateItemList[i]);
        }

        SetCurAge();
    }

    public void SaveAgeGate()
    {

    }

    private void Update()
    {
        // Each frame moves the roller a fraction deltaTime * speed of the way back to zero; at 60
        // fps with speed 15, that is a quarter of the remaining gap. The roller's world-space
        // change is then added to every item, so the items travel the same path.
        if (clickToScrollItems)
        {
            Vector3 lastPos = dragRolerTrans.position;
            dragRolerTrans.localPosition = Vector3.Lerp(dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * clickScrollSpeed);

            // Snaps the roller to zero and stops the scroll once it is within 0.05 units, since
            // the lerp alone would only ever approach zero.
            if (Mathf.Abs(dragRolerTrans.localPosition.y) < 0.05f)
            {
                dragRolerTrans.localPosition = Vector3.zero;
                clickToScrollItems = false;
            }
            float offsetY = dragRolerTrans.position.y - lastPos.y;
            for (int i = 0; i < ageGateItemList.Count; i++)
            {
                ageGateItemList[i].transform.position += Vector3.up * offsetY;
                CheckoutItemPos(ageGateItemList[i]);
            }
            SetCurAge();
        }

        // Plays out a drag fling exactly the way a click scroll plays out, just with its own
        // speed.
        if(dragToScrollitems)
        {

            Vector3 lastPos = dragRolerTrans.position;
            dragRolerTrans.localPosition = Vector3.Lerp(dragRolerTrans.localPosition, Vector3.zero, Time.deltaTime * dragScrollSpeed);

            if (Mathf.Abs(dragRolerTrans.localPosition.y) < 0.05f)
            {
                dragRolerTrans.localPosition = Vector3.zero;
                dragToScrollitems = false;
            }
            float offsetY = dragRolerTrans.position.y - lastPos.y;
            for (int i = 0; i < ageGateItemList.Count; i++)
            {
                ageGateItemList[i].transform.position += Vector3.up * offsetY;
                CheckoutItemPos(ageGateItemList[i]);
            }
            SetCurAge();
        }
    }

    private void onClickArrawButton(bool pIsUp)
    {
        // The roller moves one slot down for true. Easing it back up carries every item up one
        // slot, which brings the next age to the centre.
        Vector3 offset = pIsUp ? Vector3.down * itemSizeY : Vector3.up * itemSizeY;
        dragRolerTrans.localPosition += offset;

        dragToScrollitems = false;
        clickToScrollItems = true;
    }

    private void onClickEvent(GameObject pSelectItem)
    {
        dragToScrollitems = false;
        // Moving the roller onto the clicked item lets the lerp back to zero carry that item to
        // the centre. No scroll starts if the item is already centred.
        clickToScrollItems = pSelectItem.transform.localPosition.y != 0f ? true : false;
        dragRolerTrans.position = pSelectItem.transform.position;
    }

    private void onBeginDragEvent(PointerEventData eventData)
    {
        dragToScrollitems = false;
        isDragItems = true;
        // recrodPos is the last pointer position seen; onDragEvent compares each new position
        // against it.
        recrodPos = eventData.position;
        startDragPos = eventData.position;
        startTime = Time.time;
        clickToScrollItems = false;
    }

    private void onDragEvent(PointerEventData eventData)
    {
        // Moves items by the pointer's vertical world delta since the last event, so the list
        // follows the finger exactly. curAge is only updated later, by Update after the drag ends.
        Vector3 lastPos = uiCamera.ScreenToWorldPoint(recrodPos);
        Vector3 pos = uiCamera.ScreenToWorldPoint(eventData.position);
        Vector3 offset = Vector3.up*(pos.y - lastPos.y);
        
        for (int i = 0; i < ageGateItemList.Count; i++)
        {
            ageGateItemList[i].transform.position += offset;
            CheckoutItemPos(ageGateItemList[i]);
            SetItemScaleAndColor(ageGateItemList[i]);
        }
        recrodPos = eventData.position;        
    }
    private void onEndDragEvent(PointerEventData eventData)
    {
        isDragItems = false;
        // The fling is the last frame's pointer delta times dragFactor. For example, delta.y 5
        // with factor 10 places the roller 50 local units below the centre.
        dragEndSpeed = eventData.delta.y * dragFactor;
        Vector3 offset = Vector3.down * dragEndSpeed;
        dragRolerTrans.localPosition = offset;
        float minDis = float.MaxValue;
        Transform selectItem = null;
        for (int i = 0; i < ageGateItemList.Count; i++)
        {
            var distance = Mathf.Abs(ageGateItemList[i].transform.position.y - dragRolerTrans.position.y);
            if (distance < minDis)
            {
                minDis = distance;
                selectItem = ageGateItemList[i].transform;
            }
        }
        // Snaps the roller onto the item nearest the fling point, so the ease back ends with that
        // item exactly centred.
        this.dragRolerTrans.position = selectItem.position;
        dragToScrollitems = true;
	}

    /// <summary>
    /// Wraps an item by one full cycle once it passes limitPosY on either side. Each call moves the
    /// item at most once, so a single step has to stay shorter than totalLengthY.
    /// </summary>
    private void CheckoutItemPos(GameObject pItem)
    {
        if (pItem.transform.localPosition.y < -limitPosY)
        {
            pItem.transform.localPosition += Vector3.up * totalLengthY;
        }
        else if (pItem.transform.localPosition.y > limitPosY)
        {
            pItem.transform.localPosition -= Vector3.up * totalLengthY;
        }
        CheckoutMusic(pItem);

        SetItemScaleAndColor(pItem);
    }

    /// <summary>
    /// On first use it picks the item currently nearest the centre. After that, the sound plays
    /// whenever a different item comes within 0.2 * itemSizeY of the centre, which is 12 units when
    /// itemSizeY is 60.
    /// </summary>
    void CheckoutMusic(GameObject pItem)
    {
        if(m_TempCurItem == null)
        {
            float minDis = Int32.MaxValue;
            foreach(GameObject go in ageGateItemList)
            {
                float dis = Mathf.Abs(go.transform.localPosition.y);
                if (dis < minDis)
                {
                    minDis = dis;
                    m_TempCurItem = go;
                }
            }
        }
        float dis1 = Mathf.Abs(pItem.transform.localPosition.y);

        if (dis1 < itemSizeY * 0.2f && pItem != m_TempCurItem )
        {
            m_TempCurItem = pItem;
            CocoAudio.PlayOnTarget(m_TempCurItem, "sound_effect/machinery",false);
        }
    }
    private void SetItemScaleAndColor(GameObject pItem)
    {
        Vector3 maxScale = Vector3.one*1.2f;
        Vector3 minScale = Vector3.one;
        // fromDis runs from 0 at the centre to 1 at one slot away. For example, y 30 with
        // itemSizeY 60 gives 0.5, a scale of 1.1, and a colour halfway between toColor and
        // fromColor.
        float fromDis = Mathf.Clamp(Mathf.Abs(pItem.transform.localPosition.y) / itemSizeY, 0f, 1f);
        Vector3 targetScale = maxScale - (maxScale - minScale) * fromDis;
        pItem.GetComponentInChildren<Text>().transform.localScale = targetScale;

        // The centred label takes toColor and labels one slot or more away take fromColor.
        Color targetColor = toColor - (toColor - fromColor) * fromDis;
        pItem.GetComponentInChildren<Text>().color = targetColor;
    }
    private void SetCurAge()
    {
        float dis = float.MaxValue;
        GameObject curItem = null;
        for (int i = 0; i < ageGateItemList.Count; i++)
        {
            float distance = Mathf.Abs(ageGateItemList[i].transform.localPosition.y);
            if (distance < dis)
            {
                dis = distance;
                curItem = ageGateItemList[i];
            }
        }

        if (curItem == null)
            return;

        curAge = curItem.GetComponent<GameAgeGateDragView>().targetAge;
		// The disableOkButton object shows only while the placeholder (age -1) is centred.
		disableOkButton.SetActive(curAge < 0);
    }

    protected override bool OnBackButtonPress()
    {
        Debug.LogError("aaaaaa");
        // Saves the age and closes the popup only for ages above 12. Otherwise it falls back to
        // the default back action and reports the press as not handled.
        if (curAge > 12)
        {
            Debug.LogError("bbbbbb");
            var audienceInterface = PSDKMgr.Instance.GetAudience();
            audienceInterface.SetBirthYear(DateTime.Now.Year - curAge);
            CocoGcGpgsService.Instance.SetAgeGateAge(curAge);

            return base.OnBackButtonPress();
        }

        backButtonService.DefaultBackButtonAction();
        return false;

    }

    /// <summary>
    /// Skipping records a fixed age of 11 in both services.
    /// </summary>
    private void SaveSkipAge()
    {
        var audienceInterface = PSDKMgr.Instance.GetAudience();
        audienceInterface.SetBirthYear(DateTime.Now.Year - 11);
        CocoGcGpgsService.Instance.SetAgeGateAge(11);
    }
}
