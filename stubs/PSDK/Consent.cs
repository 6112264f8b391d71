// Stand-in for the PSDK ads/analytics SDK (TabTale.Plugins.PSDK): the consent service, which keeps the player's answer on the device.
using System;
using System.IO;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public enum ConsentType
    {
        PA,
        NPA
    }

    /// <summary>
    /// The answer is written at once to a file of the SDK's own under Application.persistentDataPath
    /// and read back at the next start; until there is one, the set-up asks for the consent form.
    /// Once the player has answered, the privacy option lets them review it.
    /// </summary>
    public class PsdkConsentService
    {
        private static string Saved => Path.Combine(Application.persistentDataPath, "psdk-consent.txt");

        public ConsentType? Consent { get; private set; }

        public PsdkConsentService()
        {
            if (File.Exists(Saved))
            {
                Consent = (ConsentType)Enum.Parse(typeof(ConsentType), File.ReadAllText(Saved));
            }
        }

        public void SetConsent(ConsentType consent)
        {
            Consent = consent;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(Saved, consent.ToString());
        }

        public bool ShouldShowPrivacyPolicyOption()
        {
            return Consent.HasValue;
        }
    }
}
