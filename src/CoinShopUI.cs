/*
 * Drives the coin shop window. On open it switches the music to the shop track and shows either
 * the buy button or the purchased marker for the no-ads and piggy bank items. It then fills the
 * price labels from IAPManager and enables each purchase button only when its price text differs
 * from the localized unavailable string. Buy clicks check that IAPManager is initialized and that
 * the item is available, then show the loading indicator, subscribe handlers to
 * IAPManager.onPurchase and start the purchase; each handler unsubscribes itself when called.
 * Closing hides the loading indicator, refreshes shop buttons and any open shop, and returns to
 * the play track only when no other shop is showing.
 */
using System;
using Assets.Project.Scripts.Utils;
using JetBrains.Annotations;
using SausageRun;
using SausageRun.Components.Popups;
using SausageRun.Data;
using SausageRun.Runtime;
using SausageRun.Utilities;
using SausuageRun.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class CoinShopUI : BaseWindow
{
    /// <summary>
    /// When set, CheckRewardVideoAvailable reports false whatever the connectivity or ad readiness,
    /// so the free-coins buttons become non-interactable on the next updateText.
    /// </summary>
    public bool UsedRV;
    public Text smallCoinsPrice, bigCoinsPrice, noAdsPrice;
    public TextDisplayPack piggyBankPrice;
    public GameObject buyNoAdsButton;
    public GameObject purchasedNoAds;
    public GameObject buyPiggyBankButton;
    public GameObject purchasedPiggyBank;

    public IAPManager IAP => IAPManager.Instance;
    public MerchandiseData Data => MerchandiseData.Instance;
    /// <summary>
    /// updateText reads this only after HasPiggyButton confirms that piggyBankPrice is assigned.
    /// </summary>
    public Text piggyBankPriceDisplay => piggyBankPrice.GetCurrent();
    public CoinShop Shop => GameplayUI.Instance.ui.coinShop;
    public bool HasPiggyButton => piggyBankPrice != null;

    [UsedImplicitly]
    public string GetPrice(string item)
    {
        return IAPManager.Instance.getPrice(item);
    }

    /// <summary>
    /// Each label is resolved through the TextDisplayPack on the assigned Text's GameObject. The
    /// price is written to whichever variant GetCurrent returns, and that same Text is compared
    /// against the unavailable string below.
    /// </summary>
    public void updateText()
    {
        Text smallPriceText = smallCoinsPrice.GetComponent<TextDisplayPack>().GetCurrent();
        smallPriceText.text = GetPrice(StringHelper.iap_smallCoinPack);
        Text bigPriceText = bigCoinsPrice.GetComponent<TextDisplayPack>().GetCurrent();
        bigPriceText.text = GetPrice(StringHelper.iap_bigCoinPack);
        Text noAdsPriceText = noAdsPrice.GetComponent<TextDisplayPack>().GetCurrent();
        noAdsPriceText.text = GetPrice(Data.NoAds.Name);
        // The piggy bank label is optional: when piggyBankPrice is unassigned, piggyPriceText
        // stays null and both the price write and the piggy button update below are skipped.
        Text piggyPriceText = HasPiggyButton ? piggyBankPriceDisplay : null;
        if (piggyPriceText != null)
        {
            piggyPriceText.text = GetPrice(Data.SelectedPiggyBankName);
        }
        // A price label equal to the localized unavailable text disables its button; any other
        // text, including an empty string, leaves it interactable.
        string unavailable = GameTextData.Instance.unavailable.GetCurrent();
        Shop.smallCoins.interactable = !smallPriceText.text.Equals(unavailable);
        Shop.bigCoins.interactable = !bigPriceText.text.Equals(unavailable);
        Shop.noAds.interactable = !noAdsPriceText.text.Equals(unavailable);
        
        // mWasRvAvalable remembers the last availability seen, so an impression is logged only on
        // a false-to-true change. openWindow resets it to false, so each opening with a ready
        // video logs one impression.
        bool isAvailable = CheckRewardVideoAvailable();
        Shop.rvFreeCoins.interactable = isAvailable;
        Shop.rvFreeCoinsIcon.interactable = isAvailable;

        if (isAvailable != mWasRvAvalable)
        {
            mWasRvAvalable = isAvailable;
            if (isAvailable)
            {
                LogDNA.rvCoinsShop(RVType.Impression);
            }
        }

        // While the piggy bank power-up is already active, the piggy button's interactable state
        // is left as it was; in that case openWindow shows the purchased marker instead of the buy
        // button.
        if (piggyPriceText != null && !PiggyBankManager.Instance.PowerUpEnabled)
        {
            Shop.piggyBank.interactable = !piggyPriceText.text.Equals(unavailable);
        }
    }
    
    public override void openWindow(float delay)
    {
        AudioManager audio = AudioManager.Instance;
        if (audio != null)
        {
            audio.changeLoop(MusicTrackType.Shop);
        }

        base.openWindow(delay);
        // PSDKManager.noAds picks which one of the buy button and the purchased marker is active.
        buyNoAdsButton.SetActiveCustom(!PSDKManager.noAds);
        purchasedNoAds.SetActiveCustom(PSDKManager.noAds);
        UpdatePiggyBankButton(PiggyBankManager.Instance.PowerUpEnabled);
        mWasRvAvalable = false;
        updateText();
    }

    public void UpdatePiggyBankButton(bool powerup_active)
    {
        buyPiggyBankButton.SetActiveCustom(powerup_active == false);
        purchasedPiggyBank.SetActiveCustom(powerup_active);
    }
    
    public override void closeWindow()
    {
        base.closeWindow();
        GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(false);
        // Kick off some refreshes to pick up coin changes.
        UpdateSkinShopButton.Perform();
        UpdateSausageShopButton.Perform();
        // When any of the skin, sausage or theme shops is still showing, all three are refreshed
        // so they pick up coin changes, and the shop music keeps playing.
        if (SausageRun.ShopComponents.SkinShop.Instance.Showing || SausageRun.ShopComponents.SausageShop.Instance.Showing ||
            SausageRun.ShopComponents.ThemeShop.Instance.Showing)
        {
            SausageRun.ShopComponents.SkinShop.Instance.Refresh();
            SausageRun.ShopComponents.SausageShop.Instance.Refresh();
            SausageRun.ShopComponents.ThemeShop.Instance.Refresh();
        }
        else
        {
            //Make sure we only switch to the play track if we close the window and no other shop is open...
            AudioManager audio = AudioManager.Instance;
            if (audio != null)
            {
                audio.changeLoop(MusicTrackType.Play);
            }
        }
    }
    
    /// <summary>
    /// Does nothing until IAPManager is initialized and gives no feedback in that case. An
    /// unavailable product shows the warning dialog with the rvError text.
    /// </summary>
    public void buyCoinsSmallClick()
    {
        if (IAPManager.Instance.initialized)
        {
            if (IAPManager.Instance.IsItemAvailable(StringHelper.iap_smallCoinPack))
            {
                BuyItem(StringHelper.iap_smallCoinPack);
            }
            else
            {
                GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }
    }

    public void buyCoinsLargeClick()
    {
        if (IAPManager.Instance.initialized)
        {
            if (IAPManager.Instance.IsItemAvailable(StringHelper.iap_bigCoinPack))
            {
                BuyItem(StringHelper.iap_bigCoinPack);
            }
            else
            {
                GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }
    }

    /// <summary>
    /// Skipped when no-ads is already owned. onPurchaseNoAds is subscribed in addition to the
    /// onPurchase handler that BuyItem adds, so a single purchase callback runs both.
    /// </summary>
    public void buyNoAdsClick()
    {
        if (IAPManager.Instance.initialized && !PSDKManager.noAds)
        {
            if (IAPManager.Instance.IsItemAvailable(Data.NoAds.Name))
            {
                IAPManager.Instance.onPurchase += onPurchaseNoAds;
                BuyItem(Data.NoAds.Name);
            }
            else
            {
                GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
            }
        }
    }

    /// <summary>
    /// The loading indicator stays up until onPurchase fires. onPurchase hides it and unsubscribes,
    /// so each BuyItem call adds one handler that is removed on the next callback.
    /// </summary>
    private void BuyItem(string iap)
    {
        GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(true);
        IAPManager.Instance.onPurchase += onPurchase;
        IAPManager.Instance.buy(iap);
    }

    /// <summary>
    /// Logs the click and hands the reward flow to GameplayUI; no coins are granted in this method.
    /// </summary>
    public void watchRewardVideo()
    {
        LogDNA.rvCoinsShop(RVType.Clicked);
        GameplayUI.Instance.rvFreeCoins();
    }

    /// <summary>
    /// On a successful purchase it unlocks three skins and marks the golden skins offer as shown,
    /// so GoldenSkinsPurchasePopup.ShouldShow returns false afterwards; the skin and sausage shops
    /// refresh to show the unlocks. A failed purchase only unsubscribes.
    /// </summary>
    void onPurchaseNoAds(Product product, bool result)
    {
        IAPManager.Instance.onPurchase -= onPurchaseNoAds;
        if (!result) return;
        ItemManager.unlock(SkinType.Potus);
        ItemManager.unlock(SkinType.Vlad);
        ItemManager.unlock(SkinType.KimNukeOn);
        PlayerPrefs.SetInt(GoldenSkinsPurchasePopup.WasShownKey, 1);
        SausageRun.ShopComponents.SkinShop.Instance.Refresh();
        SausageRun.ShopComponents.SausageShop.Instance.Refresh();
    }

    /// <summary>
    /// Runs for every purchase started through BuyItem. It hides the loading indicator and, on
    /// success, re-reads PSDKManager.noAds to swap the no-ads buy button for the purchased marker.
    /// </summary>
    void onPurchase(Product product, bool result)
    {
        GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(false);
        IAPManager.Instance.onPurchase -= onPurchase;
        if (!result) return;
        buyNoAdsButton.SetActiveCustom(!PSDKManager.noAds);
        purchasedNoAds.SetActiveCustom(PSDKManager.noAds);
    }
    
    bool mWasRvAvalable;
    /// <summary>
    /// Checks run in order: the UsedRV flag, InternetManager's connection state, Unity's
    /// reachability, and then whether PSDKManager has a reward video ready. Any failing check
    /// returns false before the ad SDK is asked.
    /// </summary>
    bool CheckRewardVideoAvailable()
    {
        if (UsedRV)
        {
            return false;
        }
        if (!InternetManager.Instance.IsConnected)
        {
            return false;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return PSDKManager.Instance.IsRewardVideoReady();
    }
}
