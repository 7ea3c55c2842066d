/*
 * Runs the photo-card step. A card with image slots is loaded, some slots are removed for the
 * chosen photo type, and the rest are numbered. Each press of the shoot button captures a picture
 * for the card's next slot and flies it into place, and OnFinishAction fires after the shot that
 * completes the card. SetCardItem must run first, since every other method reads m_CaidItem.
 * ShowCard and HideCard enlarge the card over a mask and return it, guarded by m_InShow and
 * m_InHide, while PlayEndShow reuses ShowCard for a closing display.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class WGPhotoMakerControl : GameView
{
    [SerializeField]
    private RawImage m_ShowImage;
    [SerializeField]
    private Image m_MaskImage;
    [SerializeField]
    private Camera m_ShootCamera; 

    [SerializeField]
    private GameObject m_ScaleParent;
    [SerializeField]
    private CocoUINormalButton m_ButtonShoot;
    [SerializeField]
    private CocoUINormalButton m_ShowButton;
    [SerializeField]
    private CocoUINormalButton m_HideButton;
    [SerializeField]
    private Game.Wedding.CardMakerShoot m_ShootControl;

    [SerializeField]
    private CardEditControl m_CardEditControl;
    [SerializeField]
    private GameObject m_CardMoveRoot;
    [SerializeField]
    private GameObject m_CardLoadRoot;
    [SerializeField]
    private GameObject m_ScreenMask;
    [SerializeField]
    private Transform  m_ShowRoot;
    [Inject]
    public Game.Task.TaskRecordModel TaskModule { get; set; }

    private CardMakerItem m_CaidItem;
    private List<Sprite> m_SpriteList;
    private List<Texture2D> m_TextureList;
    /// <summary>
    /// Slot filled by the current shot, as reported by the card; it indexes both the size list and
    /// the card's images.
    /// </summary>
    private int m_ShootIndex;
    private List<Vector2> m_SizeList;
    private WeddingShootConfigData m_ConfigData;
    public CardMakerItem CardItem
    {
        get
        {
            return m_CaidItem;
        }
    }
    protected override void Start()
    {
        base.Start();
        m_ButtonShoot.OnClickEvent += Play;
        m_HideButton.OnClickEvent += HideCard;
        m_ShowButton.OnClickEvent += ShowCard;
        m_ScaleParent.gameObject.SetActive(false);
        m_SpriteList = new List<Sprite>();
        m_TextureList = new List<Texture2D>();
    }

    public void SetCardItem(CardMakerItem cardItem)
    {
        // Parks the card root 3000 units left in local X; ShowCardRoot later slides it back to 0.
        m_CardLoadRoot.transform.SetLocal_X(-3000);
        // With no card given, card 1 is created under the root.
        if(cardItem == null)
        {
            cardItem = CardMakerItem.Create(1, m_CardLoadRoot.transform);
        }
        cardItem.transform.parent = m_CardLoadRoot.transform;
        cardItem.transform.localPosition = Vector3.zero;
        m_CaidItem = cardItem;
        m_SizeList = m_CaidItem.SizeList;
        m_CardEditControl.Init(cardItem);
        m_CardEditControl.SetButtonActive(false);
        m_HideButton.gameObject.SetActive(false);
    }


    public void ShowShootButton()
    {
        // Clicks are refused until the button finishes sliding up.
        m_ButtonShoot.handleClick = false;
        LeanTween.moveLocalX(m_CardMoveRoot, 25, 0.3f);
        LeanTween.moveLocalY(m_ButtonShoot.gameObject, 60, 0.2f).setOnComplete(() =>{
            m_ButtonShoot.handleClick = true;
        });
    }

    public void SetPhotoType(PhotoType type)
    {
        var imageCount = m_CaidItem.m_ImageEnableArray.Length;
        // Removes 3 slots for the default PhotoType and 4 for any other, picked through
        // CocoRandomIdGenerator over all slot indices.
        var deleteCount = type == default(PhotoType) ? 3 : 4;
        var idGenerator = new CocoRandomIdGenerator(imageCount);
        for (int i = 0; i < deleteCount; i++)
        {
            m_CaidItem.DeleteTexture(idGenerator.RandomId);
        }
        // Slots reporting an enabled texture hide their number, and the others are numbered from 1
        // in index order. For example, with six slots where 0, 2 and 5 are not enabled, those
        // three get 1, 2 and 3.
        var number = 1;
        for (int i = 0; i < imageCount; i++)
        {
            if (m_CaidItem.GetTextureEnable(i))
            {
                m_CardEditControl.SetNumberActive(i, false);
            }
            else
            {
                m_CardEditControl.SetNumber(i, number);
                number++;
            }
        }
    }

    public void ShowCardRoot()
    {
        LeanTween.moveLocalX(m_CardLoadRoot.gameObject, 0f, 0.4f);
    }

    private bool m_InPlay;
    public void Play(CocoUINormalButton buttton)
    {
        if(m_InPlay)
        {
            return;
        }
        // TakeShoot sets m_InPlay before its first yield, so a second press is refused from this
        // call on.
        StartCoroutine(TakeShoot());
    }

    public IEnumerator TakeShoot()
    {
        m_InPlay = true;
        m_ButtonShoot.enabled = false;
        m_MaskImage.gameObject.SetActive(true);
        m_MaskImage.color = new Color(1, 1, 1, 0);
        // Alpha climbs to 0.4 in 0.1 s and the single ping-pong brings it back in another 0.1 s,
        // matching the two waits; the sound plays at the peak.
        LeanTween.value(gameObject, percent =>
        {
            m_MaskImage.color = new Color(1, 1, 1, 0.4f * percent);
        }, 0, 1, 0.1f).setLoopPingPong(1);
        yield return new WaitForSeconds(0.1f);
        CocoAudio.PlaySound("Sfx/Video 2/Dance/camera_flash-0.7", false);
        yield return new WaitForSeconds(0.1f);
        m_MaskImage.gameObject.SetActive(false);
        m_ScaleParent.transform.localScale = Vector3.zero;
        m_ShootIndex = m_CaidItem.GetShootIndex();
        // The shoot camera is on only for the capture, and the end of frame is awaited so a frame
        // renders with it on before the capture.
        m_ShootCamera.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        var texture = m_ShootControl.TakeShoot(m_CaidItem.SizeList[m_ShootIndex]);
        m_ShowImage.rectTransform.SetWidth(texture.width);
        m_ShowImage.rectTransform.SetHeight(texture.height);
        m_ShowImage.texture = texture;
        // Kept so Clear can destroy the texture later.
        m_TextureList.Add(texture);
        // The preview first shows 450 px tall, then shrinks to 0.2 times the slot height: a 900 px
        // texture in a 600-high slot gives 0.5, then about 0.133.
        var middleScale = 450f / texture.height;
        var endScale = 0.2f * (m_SizeList[m_ShootIndex].y / texture.height);
        m_ShootCamera.gameObject.SetActive(false);
        yield return new WaitForEndOfFrame();
        m_ScaleParent.gameObject.SetActive(true);
        m_ScaleParent.transform.localPosition = Vector3.zero;
        // Pops from 80% to full middle scale, then flies to the slot's world position while
        // shrinking.
        m_ScaleParent.transform.localScale = Vector3.one * 0.8f * middleScale;
        LeanTween.scale(m_ScaleParent, Vector3.one * middleScale, 0.3f).setEaseInOutBack();
        yield return new WaitForSeconds(0.4f);
        var endImage = m_CaidItem.GetImage(m_ShootIndex);
        LeanTween.move(m_ScaleParent, endImage.transform.position, 0.4f);
        LeanTween.scale(m_ScaleParent, Vector3.one * endScale, 0.4f);
        yield return new WaitForSeconds(0.45f);
        m_ScaleParent.transform.gameObject.SetActive(false);
        m_CardEditControl.SetNumberActive(m_ShootIndex, false);
        m_CaidItem.SetSprite(m_ShootIndex, texture);
        yield return new WaitForSeconds(0.1f);

        m_InPlay = false;
        m_ButtonShoot.enabled = true;

        // Runs only after the shot is placed in its slot and the shoot controls are unlocked.
        if (m_CaidItem.IsFinished && OnFinishAction != null)
        {
            OnFinishAction();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Destroys every kept texture and sprite and empties both lists, so a second call does
    /// nothing.
    /// </summary>
    void Clear()
    {
        foreach (var item in m_TextureList)
        {
            if (item != null)
            {
                Destroy(item);
            }
        }
        m_TextureList.Clear();

        foreach (var item in m_SpriteList)
        {
            if(item != null)
            {
                Destroy(item);
            }
        }
        m_SpriteList.Clear();
    }

    public void ShowCard(CocoUINormalButton button = null)
    {
        // Resets the hide guard so a later HideCard can run again.
        m_InHide = false;
        CocoMainController.Instance.TouchEnable = false;
        m_ShowButton.gameObject.SetActive(false);
        m_ScreenMask.gameObject.SetActive(true);
        // Reparenting keeps the world position, so the tweens below carry the card from where it
        // was to the show root's origin at full scale.
        m_CaidItem.transform.parent = m_ShowRoot;
        m_CardEditControl.SetButtonActive(true);
        LeanTween.moveLocal(m_CaidItem.gameObject, Vector3.zero, 0.5f).setEaseInSine();
        LeanTween.scale(m_CaidItem.gameObject, Vector3.one, 0.5f).setEaseInSine().setOnComplete(()=> {
            CocoMainController.Instance.TouchEnable = true;
            m_HideButton.gameObject.SetActive(true);
            m_InShow = true;
        });
    }

    public System.Action OnFinishAction;
    public System.Action OnHideAction;


    private bool m_InShow;
    private bool m_InHide;
    /// <summary>
    /// Does nothing unless the show tween has finished and no hide is running; m_InHide stays true
    /// until the next ShowCard.
    /// </summary>
    private void HideCard(CocoUINormalButton button)
    {
        if(!m_InShow)
        {
            return;
        }
        if (m_InHide)
        {
            return;
        }
        m_InHide = true;
        CocoMainController.Instance.TouchEnable = false;
        m_HideButton.gameObject.SetActive(false);
        m_ShowButton.gameObject.SetActive(true);
        m_CaidItem.transform.parent = m_CardLoadRoot.transform;
        LeanTween.moveLocal(m_CaidItem.gameObject, Vector3.zero, 0.5f).setEaseInSine();
        LeanTween.scale(m_CaidItem.gameObject, Vector3.one, 0.5f).setEaseInSine().setOnComplete(() => {
            CocoMainController.Instance.TouchEnable = true;
            m_CardEditControl.SetButtonActive(false);
            m_ScreenMask.gameObject.SetActive(false);
            m_InShow = false;
            if(OnHideAction != null)
            {
                OnHideAction();
            }
        });
    }

    /// <summary>
    /// Returns whether a hide was started, so the caller knows the request was used.
    /// </summary>
    public bool BackHideCard()
    {
        if (m_InShow)
        {
            HideCard(null);
            return true;
        }
        return false;
    }

    public System.Action OnEndAction;

    /// <summary>
    /// After 3 s, hides the card if it is still shown.
    /// </summary>
    public IEnumerator WaitForClose()
    {
        yield return new WaitForSeconds(3f);
        HideCard(null);
    }

    public IEnumerator PlayEndShow(System.Action endAction)
    {
        ShowCard(null);
        OnEndAction = endAction;
        // The hide button stops hiding the card. It and the 3 s timer both run OnEndAction, and
        // whichever comes first nulls it, so it runs once.
        m_HideButton.OnClickEvent -= HideCard;
        m_HideButton.OnClickEvent += button =>
        {
            if (OnEndAction != null)
            {
                OnEndAction();
                OnEndAction = null;
            }
        };
        yield return new WaitForSeconds(3f);
        if (OnEndAction != null)
        {
            OnEndAction();
            OnEndAction = null;
        }
    }

    public void SetShowButtonEnable(bool active)
    {
        m_ShowButton.enabled = active;
    }
}
