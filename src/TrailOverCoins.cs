/*
 * A window that offers one skin for coins. open shows the icon for the player's sausage type, then
 * the skin's name and price, logs the entry and opens the window, and openWindow switches the
 * music to the shop track. buy either spends coins to unlock and equip the skin or opens the coin
 * shop. In both cases it then runs _finalizePurchase, which locks the interface, waits 0.3
 * seconds, closes the window and reloads the player. closeWindow refreshes the shop buttons and
 * any open shop.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Project.Scripts.Utils;
using MovementEffects;
using SausageRun;
using SausageRun.Utilities;
using SausageRun.Data;
using SausageRun.ShopComponents;

public class TrailOverCoins : BaseWindow {

	public Text price;
	public Image skinIcon;
	public Text skinName;
	
	public Sprite[] smokedSpriteList;
	public Sprite[] weisswurstSpriteList;
	public Sprite[] blutwurstSpriteList;
	
    private SkinType type;
	
    public void open(SkinType type) {
	    this.type = type;
	    switch (Player.Instance.playerType) {
		    case SausageType.Smoked:
			    // The sprite arrays are indexed by the numeric SkinType, so each array must hold
			    // an entry for every value that can be passed in.
			    skinIcon.sprite = smokedSpriteList[(int) this.type];
			    break;
		    case SausageType.Weisswurst:
			    skinIcon.sprite = weisswurstSpriteList[(int) this.type];
			    break;
		    case SausageType.Blutwurst:
			    skinIcon.sprite = blutwurstSpriteList[(int) this.type];
			    break;
	    }

	    var skin = SkinData.Instance.GetInfo(type);
	    // The throw happens after the icon has changed but before the text is filled or the window
	    // opens.
	    if (skin.IsAchievementBased)
	    {
		    throw new ArgumentException("trial should not contain an achievement-based skin!");
	    }
			
	     skinName.text = skin.Name.GetCurrent();
	     price.text = string.Format(StringHelper.simple, skin.SkinPrice);
	     LogDNA.skinBundleEntered(type);
	     openWindow();
    }

    public override void openWindow(float delay) {
		if (AudioManager.Instance != null) {
		    AudioManager.Instance.changeLoop(MusicTrackType.Shop);
		}
	    base.openWindow(delay);
    }

    /// <summary>
    /// Refreshes whichever shop is showing so the new skin appears; only when no shop is open does
    /// the music go back to the play track.
    /// </summary>
    public override void closeWindow() {
	    base.closeWindow();
	    UpdateSkinShopButton.Perform();
	    UpdateSausageShopButton.Perform();
 
        if (SkinShop.Instance.Showing || SausageShop.Instance.Showing)
        {
            SkinShop.Instance.Refresh();
            SausageShop.Instance.Refresh();
        }
        else if (AudioManager.Instance != null)
		{
		  AudioManager.Instance.changeLoop(MusicTrackType.Play);
		}
    }

    public void buy() {
        // With SkinType.None nothing is bought, but the coroutine below still closes the window.
        if (type != SkinType.None) {
            var skin = SkinData.Instance.GetInfo(type);
            LogDNA.coinItemClicked(type.ToString(), skin.SkinPrice);
            // A price equal to the balance is allowed; for example, 500 coins and a price of 500
            // leave 0.
            if (skin.SkinPrice <= UserState.coins) {
                UserState.coins -= skin.SkinPrice;
                ItemManager.unlock(type);
                ItemManager.CurrentSkinType = type;
            }
            else {
                GameplayUI.Instance.openCoinShop();
            }
        }
        // Runs whether or not the purchase happened, so the window always closes after the delay.
        Timing.RunCoroutine(_finalizePurchase(), guid);
    }

    IEnumerator<float> _finalizePurchase() {
        // Input stays locked through the wait, the close and the player reload, and is unlocked
        // only after the reload.
        GameplayUI.lockInterface = true;
        yield return Timing.WaitForSeconds(0.3f);
        closeWindow();
        Player.Instance.Reload();
        GameplayUI.lockInterface = false;
    }
    
}
