/*
 * Drives the card camera step. Init hooks up the shoot button and loads a card chosen by the
 * current task. Each press runs TakeShoot, which flashes a white mask and plays a shutter sound.
 * It then asks the shoot control for a texture sized for the slot the card reports, pops the
 * texture up and flies it into that slot's image. m_InPlay blocks overlapping shots, and the
 * button hides after the last index in the size list is shot. Captured textures are collected in
 * m_TextureList for Clear to destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale;
using UnityEngine.Events;
using UnityEngine.UI;
using ZenmeNia;
using Game.Wedding;

public class CardMakerControl : GameView
{
    [SerializeField]
    private RawImage m_ShowImage;

    [SerializeField]
    private Image m_MaskImage;

    [SerializeField]
    private GameObject m_ScaleParent;

    [SerializeField]
    private CocoUINormalButton m_ButtonShoot;

    [SerializeField]
    private CardMakerShoot m_ShootControl;

    [SerializeField]
    private CardMakerNumber m_CardNumber;

    [SerializeField]
    private GameObject m_CardMoveRoot;

    [SerializeField]
    private GameObject m_CardLoadRoot;

    [Inject]
    public Game.Task.TaskRecordModel TaskModule { get; set; }

    private CardMakerItem m_CaidItem;

    public CardMakerItem CardItem 
    {
        get 
        {
            return m_CaidItem;
        }
    }

    private List<Texture2D> m_TextureList;
    private int m_ShootIndex;
    private int m_ShootCount;

    private List<Vector2> m_SizeList;
    private WeddingShootConfigData m_ConfigData;

    private bool m_InPlay = false;
    
    public void Init()
    {
        m_ButtonShoot.OnClickEvent += Play;

        m_ButtonShoot.transform.SetLocal_Y(-120);

        m_ScaleParent.gameObject.SetActive(false);

        m_TextureList = new List<Texture2D> ();

        LoadCard();
    }

    private void LoadCard()
    {
        // The card index is clamped into 1..12, so 0 loads card 1 and 15 loads card 12.
        int index = Mathf.Clamp (TaskModule.CurSelectTask.WeddingData.index_Card,1,12);

        m_CaidItem = CardMakerItem.Create(index, m_CardLoadRoot.transform);

        m_SizeList = m_CaidItem.SizeList;

        // There is one shot per entry in the card's size list, and this count decides when the
        // shoot button hides.
        m_ShootCount = m_SizeList.Count;

        m_ShootIndex = 0;

        m_CardNumber.SetCount(m_CaidItem.GetNeedCount());
    }
    
    /// <summary>
    /// Clicks are ignored while the button slides from the -120 set in Init up to 60 and the card
    /// root slides right. They come back when the button's move completes.
    /// </summary>
    public void ShowShootButton()
    {
        m_ButtonShoot.handleClick = false;
        LeanTween.moveLocalX(m_CardMoveRoot, 25f, 0.3f);
        LeanTween.moveLocalY(m_ButtonShoot.gameObject, 60f, 0.3f).setOnComplete(()=> 
        {
            m_ButtonShoot.handleClick = true;
        });
    }

    public void Play(CocoUINormalButton buttton)
    {
        if (m_InPlay)
            return;
        // The shown count is computed from the card's needed count before TakeShoot fills a slot.
        m_CardNumber.SetCount(m_CaidItem.GetNeedCount() - 1);
        StartCoroutine(TakeShoot());
    }

    public IEnumerator TakeShoot()
    {
        m_InPlay = true;
        m_ButtonShoot.enabled = false;
        m_MaskImage.gameObject.SetActive(true);
        m_MaskImage.color = new Color(1, 1, 1, 0);
        // Mask alpha rises from 0 to 0.4 in 0.1 s and ping-pongs back once. The two 0.1 s waits
        // cover the rise and the fall.
        LeanTween.value(gameObject, (float percent) => 
        {
            m_MaskImage.color = new Color(1, 1, 1, 0.4f * percent);

        },0,1,0.1f).setLoopPingPong(1);  
        
        yield return new WaitForSeconds(0.1f);

        CocoAudio.PlaySound("Sfx/Video 2/Dance/camera_flash-0.7", false);

		

        yield return new WaitForSeconds(0.1f);

        m_MaskImage.gameObject.SetActive(false);


        m_ScaleParent.transform.localScale = Vector3.zero;

        // The slot comes from the card item rather than a counter, so each shot fills whichever
        // slot it reports.
        m_ShootIndex = m_CaidItem.GetShootIndex();
        var mesh = m_ShootControl.TakeShoot(m_CaidItem.SizeList[m_ShootIndex]);

        m_ShowImage.rectTransform.SetWidth(mesh.width);
        m_ShowImage.rectTransform.SetHeight(mesh.height);
        m_ShowImage.texture = mesh;

        // middleScale makes the pop-up 450 units tall. endScale is 0.2 times the slot-to-texture
        // height ratio; for example, a slot height of 300 and a texture height of 600 give 0.1.
        float middleScale = 450f / mesh.height;
        float endScale = 0.2f * (m_SizeList[m_ShootIndex].y / mesh.height);

        m_TextureList.Add(mesh);

        // Hide the button when this shot used the last index of the size list.
        if (m_ShootCount == m_ShootIndex + 1)
        {
            m_ButtonShoot.gameObject.SetActive(false);
        }

        yield return new WaitForEndOfFrame();

        m_ScaleParent.gameObject.SetActive(true);
        m_ScaleParent.transform.localPosition = Vector3.zero;
		m_ScaleParent.transform.localScale = Vector3.one * 0.8f * middleScale;
        LeanTween.scale(m_ScaleParent, Vector3.one * middleScale, 0.3f).setEaseInOutBack();

        yield return new WaitForSeconds(0.4f);

		var endImage = m_CaidItem.GetImage(m_ShootIndex);

        // The pop-up moves and shrinks onto the slot's image over 0.4 s, and the 0.45 s wait lets
        // both tweens finish.
        LeanTween.move(m_ScaleParent, endImage.transform.position, 0.4f);
        LeanTween.scale(m_ScaleParent, Vector3.one * endScale, 0.4f);
        yield return new WaitForSeconds(0.45f);

        // The slot receives the texture only after the fly-in, and then the pop-up hides.
        m_CaidItem.SetSprite(m_ShootIndex, mesh);

        m_ScaleParent.transform.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        // Only from here can another press start a shot.
        m_InPlay = false;
        m_ButtonShoot.enabled = true;

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// Destroys each non-null captured texture and empties the list. The card slots were given
    /// these same textures through SetSprite.
    /// </summary>
    void Clear()
    {
        foreach(Texture2D mesh in m_TextureList)
        {
            if(mesh != null)
            {
                Destroy(mesh);
            }
        }

        m_TextureList.Clear();
    }
}
