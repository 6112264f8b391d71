/*
 * Scriptable asset with an active flag, a minimum death count and a per-death show frequency for a
 * native campaign.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SausageRun.Data
{
    [CreateAssetMenu(fileName = "NativeCampaignData", menuName = "[Sausage Run]/Native Campaign Data", order = 1)]
    public class NativeCampaignData : ScriptableObject
    {
        public int MinimumDeathCount;
        public int ShowFrequencyPerDeath;

        public bool active;
    }
}
