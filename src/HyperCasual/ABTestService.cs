/*
 * Decides which A/B test group the player belongs to and reports the result through
 * OnRecievedConfiguration, passing an empty group for control, exclusion or failure. Initialize
 * stores the asset in the shared static testData and branches on its persisted State. Pending
 * starts the RequestResponse coroutine, Included replays the saved group, and Excluded reports an
 * empty group. The coroutine waits for the PSDK, subscribes ProcessResponse and requests an
 * engagement at the needGLD decision point. The handler unsubscribes itself, extracts the group,
 * and persists both group and state. Initialize must run first, because the request and response
 * paths read testData without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TabTale.Plugins.PSDK;
using SausageRun;
using System.Text;

namespace HyperCasual
{
    public static class AbTestService
    {
        #region Public properties
        /// <summary>
        /// Starting with an empty delegate lets the event be raised with no subscribers without a
        /// null check.
        /// </summary>
        public static event Action<ABTestData, string> OnRecievedConfiguration = delegate { };
        #endregion

        #region Private properties
        public static PSDKManager PSDK { get { return Singleton<PSDKManager>.Instance; } }
        /// <summary>
        /// A group of "control" is persisted as is, but listeners receive it as an empty group and
        /// the state becomes Excluded.
        /// </summary>
        public const string ControlGroup = "control";
        #endregion

        #region  Public
        /// <summary>
        /// Shared by every method below; it stays null until Initialize receives a non-null asset.
        /// </summary>
        public static ABTestData testData = null;
        public const string decisionPoint = "needGLD";
        public const string ParametersKey = "parameters";
        public const string GroupNameKey = "gldVersion";
        #endregion

        #region Initialization
        public static void Initialize(MonoBehaviour owner, ABTestData data)
        {
            Debug.Log("===AB Test Service::Initializing");
            if (data == null)
            {
                Debug.LogError("===AB Test Service::Error, AB test data is NULL!");
                // Listeners still get a callback here, carrying whatever testData held before,
                // which is null on a first call.
                OnRecievedConfiguration(testData, string.Empty);
                return;
            }

            testData = data;
            
            // On a first run nothing is stored, so the state becomes Pending and the switch below
            // starts a request.
            if (string.IsNullOrEmpty(testData.State))
            {
                SetState("Pending");
            }

            switch (testData.State)
            {
                case "Pending":
                    Debug.LogFormat("===AB Test Service:: State is Pending, starting request from PSDK");
                    owner.StartCoroutine(RequestResponse());
                    break;

                case "Included":
                    string group_name = LoadSavedGroup(testData);
                    Debug.LogFormat("===AB Test Service::State is Included, Loading cached configuration::{0}", group_name);
                    OnRecievedConfiguration(testData, group_name);
                    break;

                case "Excluded":
                    Debug.LogFormat("===AB Test Service:: State is Excluded");
                    OnRecievedConfiguration(testData, string.Empty);
                    break;

                // Any other stored state value neither starts a request nor raises the event.
                default:
                    break;
            }
        }

        private static IEnumerator RequestResponse()
        {
            Debug.Log("===AB Test Service::Requesting Response::Waiting for PSDK");

            // The request waits until isPsdkReady is true and then pauses a further 0.1 seconds.
            yield return new WaitUntil(() => PSDK.isPsdkReady);
            yield return new WaitForSeconds(.1f);

            Debug.Log("===AB Test Service::Requesting Response:: Requesting engagement");
            var state_data = GenerateDecisionEventData();
            bool response_incoming = false;
            // Subscribing before the call means a response raised inside RequestEngagement still
            // reaches ProcessResponse.
            PsdkEventSystem.Instance.OnRequestEngagementCompleteEvent += ProcessResponse;
            response_incoming = PSDK.analyticsService.RequestEngagement(decisionPoint, state_data);

            // If the request failed, nothing is awaited and the player counts as left out; a
            // response that came during the call has already settled the state.
            if (response_incoming && testData.State == "Pending")
            {
                Debug.Log("===AB Test Service::Waiting For Response");
            }
            else if (testData.State == "Pending")
            {
                HandleNoResponse();
            }
        }

        private static void HandleNoResponse()
        {
            // Unsubscribing here stops a late response from reassigning the player after
            // exclusion.
            PsdkEventSystem.Instance.OnRequestEngagementCompleteEvent -= ProcessResponse;
            Debug.Log("===AB Test Service::Handling No Response Pending");

            // A state that is already settled is left unchanged and no removeUsers event is sent,
            // but listeners are still notified below.
            if (testData.State == "Pending")
            {
                SetState("Excluded");
                SendRemoveUsersEvent();
            }

            OnRecievedConfiguration(testData, string.Empty);
        }

        /// <summary>
        /// Maps the persisted group for listeners. "control" gives an empty group, and a value
        /// found in validResponses is returned as is. Any other value is logged, moves the state to
        /// Excluded and gives an empty group. For example, with validResponses ["A","B"], a saved
        /// "C" yields Excluded and an empty group.
        /// </summary>
        private static string LoadSavedGroup(ABTestData testData)
        {
            string saved_group = testData.Group;

            switch (saved_group)
            {
                case ControlGroup:
                    return string.Empty;
                default:
                    if (testData.validResponses.Contains(saved_group))
                        return saved_group;
                    else
                    {
                        Debug.LogWarningFormat("===AB Test Service::saved group [{0}] has no meaning in test:[{1}]", saved_group, testData.test_key);
                        SetState("Excluded");
                        return string.Empty;
                    }
            }
        }

        #endregion

        #region Response handling
        private static void ProcessResponse(string test_name, Dictionary<string, object> data)
        {
            PsdkEventSystem.Instance.OnRequestEngagementCompleteEvent -= ProcessResponse;
            Debug.LogFormat("===AB Test Service::Processing Response For::{0}", test_name);

            LogTestData(test_name, data);

            // A null or empty payload is treated the same as getting no response at all.
            if (data == null || data.Count == 0)
            {
                HandleNoResponse();
            }
            else
            {
                string incoming_group = GetGroupNameFromIncomingData(data);
                Debug.LogFormat("===AB Test Service::Saving Incoming Group Name::{0}", incoming_group);
                // The group is saved before the state. LoadSavedGroup then re-checks it, so "B" in
                // validResponses stays Included and yields "B". A "Z" that is not in the list is
                // first set Included, then overwritten to Excluded, and listeners get an empty
                // group.
                testData.Group = incoming_group;
                SetState(incoming_group == ControlGroup ? "Excluded":"Included");
                string saved_group = LoadSavedGroup(testData);
                OnRecievedConfiguration(testData, saved_group);
            }
        }

        /// <summary>
        /// Logs every entry. Nested dictionaries are expanded one level deep; deeper values are
        /// printed through their ToString.
        /// </summary>
        private static void LogTestData(string test_name, Dictionary<string, object> data)
        {
            if (data == null)
            {
                LogMessage("TEST DATA RECEIVED::{0} (null)\n", test_name);
                return;
            }

            LogMessage("TEST DATA RECEIVED::{0} ({1})\n", test_name, data.Count);

            foreach (var t in data)
            {
                var type = t.Value.GetType();

                if (type != typeof(Dictionary<string, object>))
                {
                    Debug.LogFormat("\t{0}::{1}\n", t.Key, t.Value);
                }
                else
                {
                    var sb = new StringBuilder();
                    sb.AppendFormat("Key::{0}\n", t.Key);
                    var d = (Dictionary<string, object>)t.Value;
                    foreach(var obj in d)
                    {
                        sb.AppendFormat("\t{0}::{1}\n", obj.Key, obj.Value);
                    }
                    Debug.Log(sb.ToString());
                }
            }
        }

        /// <summary>
        /// This is a very complicated logic to determine what is the AB test version number.
        /// 
        /// There are 3 possible cases:
        /// 1. \"gldVersion\" is a top level container within data dictionary, in that case we will use the value is contains
        /// 2. \"gldVersion\" is not part of the top level but instead its located in a nested container with the key \"parameters\". In that casei, we will use the value is contains
        /// 3. There is no \"gldVersion\", in which case we fall back to the control group
        /// </summary>
        private static string GetGroupNameFromIncomingData(Dictionary<string, object> response_data)
        {
            LogMessage("Generating Group Name");

            if (response_data == null || response_data.Count == 0)
            {
                LogMessage("Empty Response Data");
                return ControlGroup;
            }

            // A top-level gldVersion wins over one nested under parameters. For example,
            // {"parameters": {"gldVersion": "B"}} yields "B", while {} or a missing key yields
            // "control".
            if (response_data.ContainsKey(GroupNameKey))
            {
                LogMessage("Retrieving group name from ResponseData");
                return GetGroupName(response_data);
            }

            LogMessage("Retrieving group name from ParametersData");

            if (!response_data.ContainsKey(ParametersKey))
            {
                LogMessage("Missing Parameters Key");
                return ControlGroup;
            }

            // The value stored under parameters must be a Dictionary<string, object>, or this cast
            // throws.
            var parameters = (Dictionary<string, object>)response_data[ParametersKey];
            if (parameters.ContainsKey(GroupNameKey))
                return GetGroupName(parameters);
            else
            {
                LogMessage("Missing Group Name Key::{0}", GroupNameKey);
                return ControlGroup;
            }       
        }

        private static string GetGroupName(Dictionary<string, object> data)
        {
            // The value must be a string for the cast. A null or empty value becomes "control", so
            // {"gldVersion": ""} yields "control".
            string group_name = (string)data[GroupNameKey];
            group_name = string.IsNullOrEmpty(group_name) ? ControlGroup : group_name;
            LogMessage("Response Group Name::{0}", group_name);
            return group_name;
        }
        #endregion

        #region State Handling
        /// <summary>
        /// Each state change is saved to PlayerPrefs immediately through the State setter.
        /// </summary>
        private static void SetState(string state)
        {
            Debug.LogFormat("===AB Test Service::Setting State::{0}", state);
            testData.State = state;
        }

        /// <summary>
        /// Builds the engagement payload from the test key, the ttexclude session flag and, only
        /// when ShouldBeExcluded is true, excludeUser = true.
        /// </summary>
        private static Dictionary<string, object> GenerateDecisionEventData()
        {
            var data = new Dictionary<string, object>();
            data["testName"] = testData.test_key;
            // True only after the first session; for example, TotalSessions of 3 sends true and 1
            // sends false.
            data["ttexclude"] = UserState.TotalSessions > 1;

            var should_remove = ShouldBeExcluded();
            if (should_remove)
                data["excludeUser"] = true;

            Debug.LogFormat("AB Test Service::Should Remove::{0}", should_remove);

            return data;
        }

        /// <summary>
        /// The user counts as excluded when already Excluded, or when the state is still Pending
        /// and the device reports no internet reachability.
        /// </summary>
        private static bool ShouldBeExcluded()
        {
            if (testData.State == "Excluded")
                return true;

            if (testData.State == "Pending" && (Application.internetReachability == NetworkReachability.NotReachable))
            {
                return true;
            }

            return false;
        }
        #endregion

        #region Remove users handling
        /// <summary>
        /// Returns true only when Initialize has stored test data and its persisted
        /// DidSendRemoveUsers flag is still false.
        /// </summary>
        public static bool ShouldSendRemoveUsersEvent()
        {
            if (testData == null)
            {
                Debug.LogError("===AB Test Service::ShouldSendRemoveUsers::No, test is null");
                return false;
            }
            if (testData.DidSendRemoveUsers)
            {
                Debug.Log("===AB Test Service::ShouldSendRemoveUsers::No, event already sent");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a removeUsers event whose only field is excludeUser = true.
        /// </summary>
        private static void SendRemoveUsersEvent()
        {
            Debug.Log("===AB Test Service::Sending remove users");
            var data = new Dictionary<string, object>();
            data["excludeUser"] = true;
            LogDNA.Send("removeUsers", data);
        }
        #endregion

        #region Logging
        /// <summary>
        /// Formats the arguments first, then adds the service prefix, so callers pass a format
        /// string and its arguments.
        /// </summary>
        private static void LogMessage(string format, params object[] args)
        {
            var message = string.Format(format, args);
            Debug.LogFormat("===AB Test Service::{0}", message);
        }
        #endregion
    }
}
