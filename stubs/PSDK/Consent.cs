// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): the consent service, which keeps the player's answer.
namespace TabTale.Plugins.PSDK
{
    public enum ConsentType
    {
        PA,
        NPA
    }

    /// <summary>
    /// No consent form is ever requested; once the player has answered one, the privacy option
    /// lets them review it.
    /// </summary>
    public class PsdkConsentService
    {
        public ConsentType? Consent { get; private set; }

        public void SetConsent(ConsentType consent)
        {
            Consent = consent;
        }

        public bool ShouldShowPrivacyPolicyOption()
        {
            return Consent.HasValue;
        }
    }
}
