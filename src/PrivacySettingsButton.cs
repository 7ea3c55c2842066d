/*
 * Shows either a privacy-settings button or, in its place, separate privacy policy and terms
 * objects, depending on whether the consent service reports that the privacy option should be
 * shown. Start decides once from the current state, then subscribes to the PSDK ready event so the
 * choice is made again when the SDK is ready. OnPsdkReady unsubscribes itself, and a flag tells
 * OnDestroy whether a handler still needs removing.
 */
using UnityEngine;
using TabTale.Plugins.PSDK;
using ZenmeNia;

public class PrivacySettingsButton : MonoBehaviour
{
    [SerializeField] private GameObject m_OriginPrivacyPolicy;
    [SerializeField] private GameObject m_OriginTermsofUes;


    private bool _isPsdkReadyListening;
    


    private void Start()
    {
        Debug.Log("PrivacySettingsButton:: Start");
        // A missing manager or consent service falls through to the else branch, so the button is
        // shown until the ready event decides otherwise.
        if (PSDKMgr.Instance != null && PSDKMgr.Instance.GetConsentService() != null && !PSDKMgr.Instance.GetConsentService().ShouldShowPrivacyPolicyOption())
        {
            Debug.Log("PrivacySettingsButton:: Start : Removing button");
            ChangeBtnState(false);
        }
        else
        {
            ChangeBtnState(true);
        }
        PsdkEventSystem.Instance.onPsdkReady += OnPsdkReady;
        // Set after subscribing so that OnDestroy only unsubscribes while the handler is actually
        // attached.
        _isPsdkReadyListening = true;

        CocoUINormalButton coco = CocoLoad.GetOrAddComponent<CocoUINormalButton>(this.gameObject);
        coco.handleClick = false;
    }

    public void OnClick()
    {
        Debug.Log("PrivacySettingsButton:: OnClick");
        PSDKMgr.Instance.GetConsentService().ShowPrivacySettings();
    }

    void OnPsdkReady()
    {
        Debug.Log("PrivacySettingsButton:: OnPsdkReady");
        PsdkEventSystem.Instance.onPsdkReady -= OnPsdkReady;
        _isPsdkReadyListening = false;
        if (!PSDKMgr.Instance.GetConsentService().ShouldShowPrivacyPolicyOption())
        {
            Debug.Log("PrivacySettingsButton:: OnPsdkReady: Removing button");
            ChangeBtnState(false);
        }
        else
        {
            ChangeBtnState(true);
            Debug.Log("PrivacySettingsButton:: OnPsdkReady: Adding button");
        }
    }

    /// <summary>
    /// False disables and hides this button's object and shows the two fallback objects; true does
    /// the exact reverse.
    /// </summary>
    void ChangeBtnState(bool pIsOpenGDPR)
    {
        if (!pIsOpenGDPR)
        {
            GetComponent<UnityEngine.UI.Button>().interactable = false;
            gameObject.SetActive(false);
            m_OriginPrivacyPolicy.SetActive(true);
            m_OriginTermsofUes.SetActive(true);
        } else {
            gameObject.SetActive(true);
            GetComponent<UnityEngine.UI.Button>().interactable = true;
            m_OriginPrivacyPolicy.SetActive(false);
            m_OriginTermsofUes.SetActive(false);
        }
    }

    void OnDestroy() {
        if (!_isPsdkReadyListening) {
            return;
        }
        // Instance returns null once the singleton has marked the application as quitting, so the
        // null check avoids an exception during shutdown.
        if (PsdkEventSystem.Instance != null) {
            PsdkEventSystem.Instance.onPsdkReady -= OnPsdkReady;
        }
    }
}
