/*
 * Runs the wedding result sequence. Create instantiates the prefab and stores the result data.
 * LoadCard must run before PlayResult, because it builds both the card and the result popup that
 * PlayResult shows and plays. When the popup finishes, PlayCard swaps it for the card with two
 * rotations. Closing the card flies the popup root to m_End, invokes OnFinish and destroys this
 * object.
 */
using ZenmeNia;
using Game.Task;
using Game.Wedding;
using System.Collections;
using UnityEngine;


public class WeddingResultManager : TabTale.GameView {

    private CardMakerShowControl m_CardShowControl;
    private WeddingResultData m_ResultData;
    private WeddingResultControl m_ResultControl;
    [SerializeField] private Transform m_PopupRoot;
    [SerializeField] private Transform m_End;
    [Inject]
    public FTUEGuideSignal FTUEGuideSignal {
        get;
        set;
    }

    public System.Action OnFinish;

    // Factory method
    public static WeddingResultManager Create(WeddingResultData resultData,Transform parent) {
        WeddingResultManager weddingResult = CocoLoad.Instantiate<WeddingResultManager>("wedding_result_manager",parent, CocoLoad.TransStayOption.Local);
        weddingResult.Init(resultData);
        return weddingResult;
    }

    public void Init(WeddingResultData resultData) {
        m_ResultData = resultData;
    }
    
    /// <summary>
    /// The card is loaded while active and then hidden while the result control is created. The
    /// final rotation of 55, 90, 50 leaves the card turned away until IEPlayCard rotates it back to
    /// zero.
    /// </summary>
    public IEnumerator LoadCard() {
        //Instantiate the card
        m_CardShowControl = CardMakerShowControl.Create(m_PopupRoot);
        m_CardShowControl.SetResultData(m_ResultData);
        m_CardShowControl.SetCloseAction(OnCardFinish);
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        m_CardShowControl.gameObject.SetActive(true);
        yield return m_CardShowControl.LoadCard();

        yield return new WaitForEndOfFrame();
        m_CardShowControl.gameObject.SetActive(false);
        //Instantiated the result control
        m_ResultControl = WeddingResultControl.Create(m_PopupRoot);
        m_ResultControl.SetRoleTexture(m_ResultData);
        // When the result popup finishes, it triggers PlayCard.
        m_ResultControl.OnFinish = PlayCard;
        //Set the rotation
        yield return new WaitForEndOfFrame();
        Vector3 middle = new Vector3(55, 90, 50);
        m_CardShowControl.transform.localEulerAngles = middle;

    }

    public IEnumerator PlayResult() {
        //Ftue DDNA 
        FtueDDNAExtensions.TutorialStepStart("Mission1_complete");
        
        yield return m_ResultControl.ShowPopup();
        yield return m_ResultControl.Play();
    }

    private void PlayCard() {
        StartCoroutine(IEPlayCard());
    }

    private IEnumerator IEPlayCard() {
        //Show the card
        m_CardShowControl.gameObject.SetActive(true);
        // Each rotation lasts 0.6 seconds and each wait matches it. The result control is
        // therefore destroyed only after it has turned away, and the card plays only once it faces
        // front.
        LeanTween.rotateLocal(m_ResultControl.gameObject, new Vector3(-55, -90, 50), 0.6f);
        yield return new WaitForSeconds(0.6f);
        Destroy(m_ResultControl.gameObject);
        LeanTween.rotateLocal(m_CardShowControl.gameObject, Vector3.zero, 0.6f);
        yield return new WaitForSeconds(0.6f);
        yield return m_CardShowControl.Play();
        // The card can be closed only after it has played, and closing it calls OnCardFinish.
        m_CardShowControl.SetCloseEnable(true);
    }

    private void OnCardFinish() {
        CocoAudio.PlaySound("Sfx/Video 2/Common/mission_complete_popup_out-1.22", false);
        StartCoroutine(MoveAlbum());
    }

    private IEnumerator MoveAlbum() {
        // Touch stays off while the popup root moves and shrinks. The 0.6-second wait outlasts the
        // 0.5-second tweens.
        CocoMainController.Instance.TouchEnable = false;
        LeanTween.move(m_PopupRoot.gameObject, m_End.position, 0.5f).setEaseInSine();
        LeanTween.scale(m_PopupRoot.gameObject, Vector3.zero, 0.5f).setEaseInSine();
        yield return new WaitForSeconds(0.6f);
        m_PopupRoot.gameObject.SetActive(false);
        CocoMainController.Instance.TouchEnable = true;
        m_ResultControl.CalculateResult();
        Game.CCDebug.Log("result finish");
        // OnFinish runs before this object is destroyed and unused assets are unloaded.
        OnFinish?.Invoke();


        Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }

    
}
