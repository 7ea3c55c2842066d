// Stands in for the publisher SDK's (PSDK) consent / privacy service: whether the privacy settings
// option is offered, and the privacy settings screen. Calls are kept in PsdkLog.Calls (service "Consent").
namespace TabTale.Plugins.PSDK
{
    public class PsdkConsentService
    {
        /// <summary>Whether the player is offered the privacy settings (consent) screen; on unless a test turns it off.</summary>
        public bool PrivacyOptionOffered { get; set; } = true;

        public bool ShouldShowPrivacyPolicyOption()
        {
            return PrivacyOptionOffered;
        }

        /// <summary>Opens the SDK's privacy settings screen (nothing is drawn here; the call is recorded).</summary>
        public void ShowPrivacySettings()
        {
            PsdkLog.Record("Consent", "ShowPrivacySettings");
        }
    }
}
