/*
 * Shows the current timed IAP offer from TimedOfferManager as a popup. Show fills in the text,
 * price, colors, icons and effects, marks the offer as seen and registers for the back button;
 * Hide undoes that registration. A purchase subscribes HandlePurchase to IAPManager.onPurchase for
 * one result, removes the offer if the purchase completed, and hides the popup either way. While
 * the object is active, Update refreshes the countdown text every frame.
 */
namespace SausageRun.UI {
	using System;
	using System.Collections.Generic;
	using SausageRun.Data;
	using SausageRun.Runtime;
	using UnityEngine;
	using UnityEngine.Purchasing;
	using UnityEngine.UI;

	public class TimedOfferPopup : MonoBehaviour, IBackButtonHandler {

		/// <summary>
		/// True between Show and Hide; when offline, Show returns early and leaves it false.
		/// </summary>
		public bool Visible = false;

		public TextDisplayPack TitleDisplay = null;
		public TextDisplayPack SubTitleDisplay = null;
		public Text PriceDisplay = null;
		public Image Background = null;
		public Image IconFrame = null;
		public OfferPopupTimer Timer = null;
		public List<OfferPopupIcon> Icons = null;
		public List<GameObject> Effects = null;
		public Button PurchaseButton = null;
		public Image[] Stars = null;

		/// <summary>
		/// Offer reads through the manager on each access, so it always gives the offer that is
		/// current at that moment.
		/// </summary>
		public TimedOfferManager Manager => TimedOfferManager.Instance;
		public TimedIAP Offer => Manager.CurrentOffer;

		public void Update() {
Timer.Time.Set(Manager.TimeLeftString);
		}
		public void Show()
		{
			if(!SingletonBehaviour<InternetManager>.Instance.IsConnected)
			{
				return;
			}
			Visible = true;

			TitleDisplay.Set(Offer.Title);
			SubTitleDisplay.Set(Offer.Subtitle);
			PriceDisplay.text = IAPManager.GetPrice(Offer.IAP);
            // If offer price is not on store but is in our database(client-side)
            PurchaseButton.interactable = (PriceDisplay.text != GameTextData.Instance.unavailable.GetCurrent());
			Background.color = Offer.BackgroundColor;
			IconFrame.color = Offer.IconFrameColor;

			foreach (var star in Stars)
			{
				star.color = Offer.StarColorOnPopup;
			}

			ResetTimerVisuals();
			ResetIconVisuals();
			ResetEffectVisuals();

			//Mark offer as seen once
			PlayerPrefs.SetInt( Manager.OfferShownOnceKey, 1);

			gameObject.SetActiveCustom(true);

			Manager.Button.Hide();
			// Registered here and unregistered in Hide, so the popup takes back presses only while
			// it is shown.
			BackButtonService.Register(this);
		}
		/// <summary>
		/// Only turns effects off; Show turns on the ones the offer names.
		/// </summary>
		public void ResetVisuals()
		{
			foreach(var effectObj in Effects)
			{
				effectObj.SetActiveCustom(false);
			}
		}
		public void Hide() {

			BackButtonService.Unregister(this);
			gameObject.SetActiveCustom(false);

			Visible = false;

			// Offer may have ended if the user purchases
			if (Manager.HasActiveOffer) {
				// The offer button comes back only while an offer remains; otherwise the piggy
				// bank elements are refreshed instead.
				Manager.Button.Show();
			} else {
				PiggyBankManager.Instance.RefreshElements();
			}
		}

		public void RequestPurchase() {

			// An item that is not available shows an error dialog and subscribes nothing.
			if ((Singleton<IAPManager>.Instance.IsItemAvailable(Offer.IAP.Name)))
			{
				GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(true);
				// Subscribed just before buy so the result reaches HandlePurchase, which
				// unsubscribes itself.
				Singleton<IAPManager>.Instance.onPurchase += HandlePurchase;
				Singleton<IAPManager>.Instance.buy(Offer.IAP.Name);
			}
			else
			{
				GameplayUI.Instance.ui.warningDialog.show(GameTextData.Instance.rvError.GetCurrent());
			}
		}

		void HandlePurchase(Product product, bool purchase_completed) {

			// If failed, do not hide the button
			if (purchase_completed) {
				Manager.RemoveCurrentAndAttemptNext();
			}

			// Unsubscribing on every result, success or failure, keeps a later RequestPurchase
			// from adding a second subscription and running this twice.
			Singleton<IAPManager>.Instance.onPurchase -= HandlePurchase;
			GameplayUI.Instance.ui.loadingIndicator.SetLoggedActive(false);
			Hide();
		}

		void ResetTimerVisuals() {
			Timer.Prefix.Set(Offer.Timer.Prefix);
			Timer.Prefix.SetColor(Offer.Timer.PrefixColor);
			Timer.Time.Set(Manager.TimeLeftString);
		}
		void ResetEffectVisuals() {
			foreach (var effectObj in Effects) {
				// An effect is active only when the offer lists its GameObject's name.
				effectObj.SetActiveCustom(Offer.EffectNames.Contains(effectObj.name));
			}
		}
		void ResetIconVisuals() {
			
			// Offer.Icons is indexed by the popup's icon count, so the offer needs at least that
			// many entries. A null sprite hides both the image and the text of that slot.
			for (int i = 0; i < Icons.Count; i++) {
				OfferPopupIcon.Visuals iconVisuals = Offer.Icons[i];
				OfferPopupIcon icon = Icons[i];
				
				icon.Image.gameObject.SetActiveCustom(iconVisuals.Image != null);
				icon.Text.gameObject.SetActiveCustom(iconVisuals.Image != null);
				if(null == iconVisuals.Image)
				{
					continue;
				}

				icon.Image.sprite = iconVisuals.Image;
				icon.Text.Set(iconVisuals.Text);
				icon.Text.SetColor(iconVisuals.TextColor);
			}
		}

		public bool HandleBackButton()
		{
			// Always consumes the press, so handlers registered earlier and the app default never
			// see it.
			Hide();
			return true;
		}
	}
}
