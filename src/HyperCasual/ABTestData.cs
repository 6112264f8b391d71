/*
 * Persists one A/B test's assignment in PlayerPrefs, keying each value by test_key plus a fixed
 * suffix, so assets with different keys keep separate records. Group and State read back empty
 * until they are set, and DidSendRemoveUsers is stored as 1 or 0. Each setter calls
 * PlayerPrefs.Save at once, so a write survives even if the app quits right after.
 */
using UnityEngine;
using System.Collections.Generic;
namespace HyperCasual
{
    [CreateAssetMenu(fileName = "ABData", menuName = "[HyperCasual]/ABData", order = 1)]
    public class ABTestData : ScriptableObject
    {
        public string test_key;
        public List<string> validResponses;

        public string Group
        {
            get
            {
                return PlayerPrefs.GetString(test_key + "_group", string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(test_key + "_group", value);
                PlayerPrefs.Save();
            }
        }

        public string State
        {
            get
            {
                return PlayerPrefs.GetString(test_key + "_state", string.Empty);
            }
            set
            {
                PlayerPrefs.SetString(test_key + "_state", value);
                PlayerPrefs.Save();
            }
        }

        public bool DidSendRemoveUsers
        {
            get
            {
                int saved_value = PlayerPrefs.GetInt(test_key + "_remove_users", 0);
                return saved_value == 1;
            }
            set
            {
                PlayerPrefs.SetInt(test_key + "_remove_users", value ? 1 : 0);
                PlayerPrefs.Save();
            }
        }
    }
}
