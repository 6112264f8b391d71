/*
 * Runs time-limited IAP offers. Once online and UnbiasedTime has a time, it picks the first
 * unexpired offer from MerchandiseData, resets the menu button and popup visuals, and stores a
 * deadline per offer in PlayerPrefs. Update checks for expiry each frame. An expired offer is
 * marked, a cooldown is set, and the next offer is attempted. The cooldown counter in PlayerPrefs
 * drops by one on each Awake and blocks new offers while it is positive. Connect and disconnect
 * events reload, show or hide the button and popup, and the piggy bank button is tried when no
 * offer is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SausageRun.UI;
using SausageRun.Data;
using SausuageRun.Data;
using SausageRun.Components.Popups;
using SausageRun.Runtime;

namespace SausageRun
{
public class TimedOfferManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a later instance replaces an earlier one.
    /// </summary>
    public static TimedOfferManager Instance { get; private set; }
    public bool Initialized { get; private set; }

    public TimedOfferPopup Popup;
    public OfferMenuButton Button;
    public TimedIAP CurrentOffer { get; private set; }

    public DateTime Deadline { get; private set; }
    /// <summary>
    /// Negative once the deadline has passed. It is measured against UnbiasedTime rather than the
    /// device clock.
    /// </summary>
    public TimeSpan TimeLeft { get { return Deadline - UnbiasedTime.Instance.UtcNow(); } }
    public bool HasActiveOffer { get { return CurrentOffer != null; } }

    public string TimeLeftString { get { return GenerateTimeString(); } }
    /// <summary>
    /// The key is the offer name followed by "_deadline". It requires a current offer.
    /// </summary>
    public string OfferDeadlineKey { get { return GenerateOfferDeadlineKey(CurrentOffer); } }
    /// <summary>
    /// With no current offer, the key is just "_shown".
    /// </summary>
    public string OfferShownOnceKey { get { return GenerateShownOnceKey(); } }
    private const string _shown_in_session = "shown_in_session";
    public bool OfferShownTimedInSession { get { return CheckTimedShownInSession(); } }
    /// <summary>
    /// Kept in PlayerPrefs, so the flag survives restarts until this reset clears it.
    /// </summary>
    public void ResetOfferShownInSession() { PlayerPrefs.SetInt(_shown_in_session, 0); }
    private const string _cooldown_key = "timed_popup_cooldown";
    private const string _deadline_key_prefix = "_deadline";
    private const string _popup_shown_key_prefix = "_shown";

    public void LogButtonPressed()
    {
        LogDNA.uiInteraction("Menu", "Timed Offer Button");
    }

    public void ReloadDeadline()
    {
        if (HasActiveOffer)
            Deadline = GetDeadline(OfferDeadlineKey);
    }

    public void Update()
    {
        if (!HasActiveOffer)
            return;

        CheckOfferExpiration();
    }

    /// <summary>
    /// Order matters here. The offer is marked expired and the cooldown set before SelectNextOffer,
    /// so selection skips the old offer and then stops at the cooldown, leaving no current offer.
    /// </summary>
    public void RemoveCurrentAndAttemptNext()
    {
        Button.Hide();
        CurrentOffer.SetExpired();
        ResetCooldown();
        SelectNextOffer();
    }

    /// <summary>
    /// Runs on each Awake. A cooldown of 2 from ResetCooldown becomes 1 on the next Awake, and on
    /// the one after that it reaches 0 and the key is deleted.
    /// </summary>
    public void UpdateCooldown()
    {
        if (!PlayerPrefs.HasKey(_cooldown_key))
            return;

        var cooldown = GetCooldownPeriod();

        cooldown -= 1;
        if (cooldown <= 0)
            PlayerPrefs.DeleteKey(_cooldown_key);
        else
            SetCooldown(cooldown);
    }

    public void ResetCooldown()
    {
        SetCooldown(2);
    }

    /// <summary>
    /// May select an offer as a side effect once initialized. Returns false when there is still no
    /// offer.
    /// </summary>
    public bool CheckPopupShownAtLeastOnce()
    {
        if (Initialized && !HasActiveOffer)
            SelectNextOffer();

        return HasActiveOffer ? PlayerPrefs.HasKey(OfferShownOnceKey) : false;
    }

    public void Awake()
    {
        Initialized = false;
        Instance = this;
        UpdateCooldown();
    }

    public void Start()
    {
        InternetManager.Instance.Connected += HandleInternetConnected;
        InternetManager.Instance.Disconnected += HandleInternetDisconnected;
        Button.UpdateElements(false);

        // If offline at start, initialization waits for HandleInternetConnected.
        if (InternetManager.Instance.IsConnected)
            StartCoroutine(InitializeManager());
    }

    #region Events

    /// <summary>
    /// Yields frame by frame until UnbiasedTime has a time, because deadlines and expiry checks
    /// depend on it.
    /// </summary>
    private IEnumerator InitializeManager()
    {
        while (!UnbiasedTime.Instance.TimeSet)
        {
            yield return 0;
        }
        Initialized = true;
        SelectNextOffer();
    }

    private void SelectNextOffer()
    {
        // Cleared first, so every early return (offline, nothing available, cooldown) leaves no
        // active offer.
        CurrentOffer = null;

        if (!InternetManager.Instance.IsConnected)
            return;
        var check = SelectFirstAvailableOffer();
        if (check == null)
        {
            return;
        }

        var cooldown = InCoolDownPeriod();
        if (cooldown)
        {
            return;
        }

        CurrentOffer = check;
        if (CurrentOffer != null)
        {
            Button.ResetVisuals();
            Popup.ResetVisuals();
            Deadline = CalculateDeadline();
            PiggyBankManager.Instance.RefreshElements();
        }
    }

    public void AttemptPopupFromTime()
    {
        if (!HasActiveOffer && Initialized)
        {
            SelectNextOffer();
        }

        if (!HasActiveOffer)
            return;

        LogDNA.timedOfferEnteredFromPopup(CurrentOffer);

        // Only the time-triggered path sets the session flag; the click path in AttemptPopup does
        // not.
        PlayerPrefs.SetInt(_shown_in_session, 1);

        Popup.Show();
    }

    public void AttemptPopup()
    {
        if (!HasActiveOffer)
            return;

        LogDNA.timedOfferEnteredFromClick(CurrentOffer);

        Popup.Show();
    }

    #endregion

    #region Deadline

    /// <summary>
    /// A stored deadline is reused, so it survives restarts. Otherwise it stores now plus the
    /// offer's Hours (24 gives a deadline one day ahead) and reads it back through GetDeadline.
    /// </summary>
    private DateTime CalculateDeadline()
    {
        if (PlayerPrefs.HasKey(OfferDeadlineKey))
            return GetDeadline(OfferDeadlineKey);

        var deadline = UnbiasedTime.Instance.UtcNow().AddHours(CurrentOffer.Hours);
        Prefs.SetTimeUtc(OfferDeadlineKey, deadline);
        return GetDeadline(OfferDeadlineKey);
    }

    /// <summary>
    /// Walks the offers in MerchandiseData order. StarterPack is marked expired once all three
    /// golden skins are available and their popup has been shown. An offer whose stored deadline
    /// has passed is expired and skipped, while one with no stored deadline is taken.
    /// </summary>
    private TimedIAP SelectFirstAvailableOffer()
    {
        List<TimedIAP> offers = MerchandiseData.Instance.FindTimed();
        foreach (var item in offers)
        {
            if (item.NameRef == "StarterPack" && CheckGoldenSkins())
            {
                item.SetExpired();
            }

            if (item.IsExpired())
                continue;


            var offerDeadlineKey = GenerateOfferDeadlineKey(item);
            if (PlayerPrefs.HasKey(offerDeadlineKey))
            {
                var tmpDeadline = GetDeadline(offerDeadlineKey);
                var check = (tmpDeadline - UnbiasedTime.Instance.UtcNow()).TotalSeconds;
                if (check < 0f)
                {
                    item.SetExpired();
                    continue;
                }
            }

            return item;
        }

        return null;
    }

    /// <summary>
    /// Parses the stored string as a UTC Windows file time. A non-numeric or missing value throws.
    /// </summary>
    private DateTime GetDeadline(string key)
    {
        var text = PlayerPrefs.GetString(key);
        var time = Int64.Parse(text);
        return DateTime.FromFileTimeUtc(time);
    }

    #region COOLDOWN
    public bool InCoolDownPeriod()
    {
        var cooldown = GetCooldownPeriod();
        return cooldown > 0;
    }

    private int GetCooldownPeriod()
    {
        return PlayerPrefs.HasKey(_cooldown_key) ? PlayerPrefs.GetInt(_cooldown_key) : 0;
    }

    private void SetCooldown(int value)
    {
        PlayerPrefs.SetInt(_cooldown_key, value);
    }
    #endregion

    #region Keys

    private string GenerateShownOnceKey()
    {
        var cur_offer = CurrentOffer == null ? String.Empty : CurrentOffer.NameRef;
        var result = cur_offer + _popup_shown_key_prefix;
        return result;
    }

    private string GenerateOfferDeadlineKey(TimedIAP offer)
    {
        return offer.NameRef + _deadline_key_prefix;
    }
    #endregion

    #endregion

    #region CALLBACKS

    /// <summary>
    /// Coming back online either selects an offer or restarts initialization. It then reloads the
    /// stored deadline and checks expiry before showing the button. Without an offer, the piggy
    /// bank button is tried instead.
    /// </summary>
    private void HandleInternetConnected(object sender, EventArgs args)
    {
        if (!HasActiveOffer)
        {
            if (Initialized)
                SelectNextOffer();
            else
            {
                // Stops any InitializeManager already running from Start before a new one starts.
                StopAllCoroutines();
                StartCoroutine(InitializeManager());
            }
        }

        if (!HasActiveOffer)
        {
            PiggyBankManager.Instance.AttemptShowButton();
            return;
        }

        ReloadDeadline();
        CheckOfferExpiration();
        if (HasActiveOffer)
            Button.Show();
        else
            PiggyBankManager.Instance.AttemptShowButton();
    }

    private void HandleInternetDisconnected(object sender, EventArgs args)
    {
        if (Popup.Visible)
            Popup.Hide();
        if (Button.Visible)
            Button.Hide();
    }

    private void CheckOfferExpiration()
    {
        if (Popup.Visible)
            return; //don't count until popup is closed.

        // Expires when time is up or when the offer has already been marked expired elsewhere.
        if (TimeLeft.TotalSeconds > 0f && !CurrentOffer.IsExpired())
            return;

        RemoveCurrentAndAttemptNext();
        PiggyBankManager.Instance.RefreshElements();
    }
    #endregion

    #region HELPERS

    /// <summary>
    /// Each part is clamped to 0 after the deadline. The mask receives days, hours and minutes as
    /// arguments 0, 1 and 2; for example, 1 day 3 hours 5 minutes passes 1, 3, 5.
    /// </summary>
    private string GenerateTimeString()
    {
        var mask = GameTextData.Instance.offerTimeMask.GetCurrent();
        var days = TimeLeft.Days < 0 ? 0 : TimeLeft.Days;
        var hours = TimeLeft.Hours < 0 ? 0 : TimeLeft.Hours;
        var minutes = TimeLeft.Minutes < 0 ? 0 : TimeLeft.Minutes;
        return String.Format(mask, days, hours, minutes);
    }

    private bool CheckGoldenSkins()
    {
        return CheckPopup();
    }

    private bool CheckPopup()
    {

        return (ItemManager.isAvailable(SkinType.Potus) &&
           ItemManager.isAvailable(SkinType.Vlad) &&
           ItemManager.isAvailable(SkinType.KimNukeOn) &&
           GoldenSkinsPurchasePopup.CheckWasShown());
    }

    private bool CheckTimedShownInSession()
    {
        // Writes 0 when the key is missing, so a fresh install reads as not shown.
        if (!PlayerPrefs.HasKey(_shown_in_session)) PlayerPrefs.SetInt(_shown_in_session, 0);
        return PlayerPrefs.GetInt(_shown_in_session) == 1;
    }
    #endregion
}
}
