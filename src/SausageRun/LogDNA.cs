/*
 * Builds analytics events as string-keyed dictionaries and hands them to the PSDK analytics
 * service. Most public reporters start from NewEventData, which seeds skinName, userLevel and
 * userScore, then chain private extension methods that add or remove fields read from game
 * singletons and return the same dictionary, so chain order is key insertion order. Because
 * Dictionary.Add throws on a duplicate key, no chain may add the same field twice. Shop-entered
 * reports are kept in LastShopEntered so a later shopClicked can copy their shop fields, and
 * events can be queued with Cache and sent together by FlushCachedEvents.
 */
using Assets.Project.Scripts.Data;
using System.Collections.Generic;
using SausageRun.Data;
using SausuageRun.Data;
using TabTale.Plugins.PSDK;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SausageRun
{
    public static class LogDNA
    {
        /// <summary>
        /// Read by AddMissionCommon and sent as missionStartedType. It starts as New and is never
        /// assigned within this class.
        /// </summary>
        public static MissionStart LastMissionStart = MissionStart.New;
        /// <summary>
        /// Stays null until the first shopEntered call, and shopClicked refuses to log while it is
        /// null. It holds the very dictionary that was sent as the shopEntered event, not a copy.
        /// </summary>
        public static Dictionary<string, object> LastShopEntered = null;

        /// <summary>
        /// Queue filled by Cache and drained by FlushCachedEvents, which sends the entries in
        /// insertion order.
        /// </summary>
        public static List<CachedEvent> cachedEvents = new List<CachedEvent>();
        /// <summary>
        /// Derived on every read from GameManager.IsRunEndless rather than stored. Any run that is
        /// not endless counts as Levels.
        /// </summary>
        public static MissionType LastMissionType
        {
            get
            {
                if (Singleton<GameManager>.Instance.IsRunEndless)
                {
                    return MissionType.Endless;
                }
                else
                {
                    return MissionType.Levels;
                }
            }
        }

        public static void socialShare()
        {
            // The skinName seeded by NewEventData is dropped, so only userLevel and userScore stay
            // alongside socialType.
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName();
            eventData.Add("socialType", "Share");

            Send("social", eventData);
        }

        public static void transactionBoughtSausage(SausageType type, int cost)
        {
            // The coin cost goes in productData's third slot, which holds a virtual-currency list.
            // The granted sausage goes in the first slot as a one-item list whose name is the enum
            // value's name.
            Dictionary<string, object> productSpent = GenerateTransaction.productData(null, null, new Dictionary<string, object>[] { GenerateTransaction.virtualCurrency(cost) });
            Dictionary<string, object> productReceived = GenerateTransaction.productData(new Dictionary<string, object>[] { GenerateTransaction.item(1, type.ToString(), "Sausage") }, null, null);

            // Every transaction reporter uses this same chain: the seed without skinName, then
            // transactionName and transactionType, then productsReceived and productsSpent, then
            // missionID.
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying Sausage").AddProductLists(productSpent, productReceived).AddMissionID();
            Send("transaction", eventData);
        }

        public static void transactionBoughtSkin(SkinType type, int cost)
        {
            // Same shape as the sausage purchase: the coin cost on the spent side and one skin
            // item on the received side.
            Dictionary<string, object> productSpentVirtual = GenerateTransaction.virtualCurrency(cost);
            Dictionary<string, object> productSpent = GenerateTransaction.productData(null, null, new Dictionary<string, object>[] { productSpentVirtual });
            Dictionary<string, object> productReceived = GenerateTransaction.productData(new Dictionary<string, object>[] { GenerateTransaction.item(1, type.ToString(), "Skin") }, null, null);

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying Skin").AddProductLists(productSpent, productReceived).AddMissionID();

            Send("transaction", eventData);
        }

        /// <summary>
        /// Real-money purchase: GenerateSpentCash puts the store price on the spent side. The
        /// received item's name is whichever piggy bank MerchandiseData currently has selected, so
        /// that selection must already match the product being reported.
        /// </summary>
        public static void transactionBoughtPiggyBank(Product product)
        {
            Dictionary<string, object> productSpent = GenerateSpentCash(product);
            Dictionary<string, object> productReceived = GenerateTransaction.productData(new Dictionary<string, object>[]
            {
                GenerateTransaction.item(1, MerchandiseData.Instance.SelectedPiggyBankName, "Ability")
            }, null, null);

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying PiggyBank Powerup").AddProductLists(productSpent, productReceived).AddMissionID();
            Send("transaction", eventData);
        }

        public static void transactionBoughtGoldenSkinsPack(Product product)
        {
            Dictionary<string, object> productSpent = GenerateSpentCash(product);
            // The pack's contents are fixed here as three named skins, whatever the purchased
            // product contains.
            Dictionary<string, object> productReceived = GenerateTransaction.productData(new Dictionary<string, object>[]
            {
                GenerateTransaction.item(1, SkinType.Vlad.ToString(), "Skin"),
                GenerateTransaction.item(1, SkinType.Potus.ToString(), "Skin"),
                GenerateTransaction.item(1, SkinType.KimNukeOn.ToString(), "Skin")
            }, null, null);

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying Golden Skins Pack").AddProductLists(productSpent, productReceived).AddMissionID();
            Send("transaction", eventData);
        }

        public static void transactionBoughtSkinBundle(Product product, SkinType skin)
        {
            Dictionary<string, object> productSpent = GenerateSpentCash(product);
            Dictionary<string, object> productItem = GenerateTransaction.item(1, skin.ToString(), "Skin");
            Dictionary<string, object> productNoAds = GenerateTransaction.item(1, "No Ads", "No Ads");

            // The bundle always reports 300 coins received. For skin X the received side therefore
            // holds two items (X and No Ads) in the first slot and one 300-coin virtual-currency
            // entry in the third slot.
            Dictionary<string, object> productVC = GenerateTransaction.virtualCurrency(300);
            Dictionary<string, object> productReceived = GenerateTransaction.productData(new Dictionary<string, object>[] {
                productItem,
                productNoAds
            }, null, new Dictionary<string, object>[] {
                productVC
            });

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying Skin Bundle").AddProductLists(productSpent, productReceived).AddMissionID();
            Send("transaction", eventData);
        }

        public static void transactionBoughtTimedOffer(Product product, TimedIAP offer)
        {
            Dictionary<string, object> productSpent = GenerateSpentCash(product);

            // The received side comes whole from timedOfferReward, so it follows whatever that
            // offer defines.
            Dictionary<string, object> productReceived = GenerateTransaction.timedOfferReward(offer);

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying Timed Offer").AddProductLists(productSpent, productReceived).AddMissionID();
            Send("transaction", eventData);
        }

        public static void transactionBoughtNoAds(Product product)
        {
            Dictionary<string, object> productSpent = GenerateSpentCash(product);
            Dictionary<string, object> productReceived = GenerateTransaction.productData(new Dictionary<string, object>[]
            {
                GenerateTransaction.item(1, "No Ads", "No Ads")
            }, null, null);

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying No Ads").AddProductLists(productSpent, productReceived).AddMissionID();
            Send("transaction", eventData);
        }

        public static void transactionBoughtCoins(Product product, int bought_amount)
        {
            Dictionary<string, object> productSpent = GenerateSpentCash(product);
            // Only the virtual-currency slot is filled on the received side, with the amount the
            // caller passes in. The store product supplies just the price.
            Dictionary<string, object> productReceived = GenerateTransaction.productData(null, null, new Dictionary<string, object>[]
            {
                GenerateTransaction.virtualCurrency(bought_amount)
            });

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddProductCommon("Buying Coins").AddProductLists(productSpent, productReceived).AddMissionID();
            Send("transaction", eventData);
        }

        static Dictionary<string, object> GenerateSpentCash(Product product)
        {
            // The store metadata gives the localized price and its ISO currency code. These go in
            // productData's middle slot, the only slot used for real money in this file.
            ProductMetadata metadata = product.metadata;
            Dictionary<string, object> priceSpendable = GenerateTransaction.realCurrency(metadata.localizedPrice, metadata.isoCurrencyCode);
            return GenerateTransaction.productData(null, priceSpendable, null);
        }

        public static void uiInteraction(string location, string button_name)
        {
            // This seed, without skinName and with missionID, is shared by every uiInteraction
            // report below. Each caller then adds the four UI fields.
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddMissionID();

            eventData.Add("UIAction", "Click");
            eventData.Add("UILocation", location);
            eventData.Add("UIName", button_name);
            eventData.Add("UIType", "Button");
            // userXP is always sent as 0.
            eventData.Add("userXP", 0);

            Send("uiInteraction", eventData);
        }

        public static void ReportThemeEquipped(ThemeType type)
        {
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddMissionID();

            eventData.Add("UIAction", "Equipped");
            eventData.Add("UILocation", "runSkinMenu");
            eventData.Add("UIName", type.ToString());
            eventData.Add("UIType", "runSkin");

            Send("uiInteraction", eventData);
        }

        public static void ReportSkinEquipped(string skinName, bool isManual)
        {
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddMissionID();

            // A single event name covers both paths, and the UIAction value tells them apart:
            // ManualEquipped when the player chose it, otherwise Equipped.
            eventData.Add("UIAction", isManual ? "ManualEquipped" : "Equipped");
            eventData.Add("UILocation", "skinMenu");
            eventData.Add("UIName", skinName);
            eventData.Add("UIType", "skin");

            Send("uiInteraction", eventData);
        }

        public static void ReportSausageEquipped(string sausageName, bool isManual)
        {
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddMissionID();

            eventData.Add("UIAction", isManual ? "ManualEquipped" : "Equipped");
            eventData.Add("UILocation", "sausageTypeMenu");
            eventData.Add("UIName", sausageName);
            eventData.Add("UIType", "sausageType");

            Send("uiInteraction", eventData);
        }

        public static void coinItemClicked(string item_id, int coin_price)
        {
            // A coin item passes its coin price straight through, so coin and IAP clicks reach one
            // shared builder.
            shopClicked(item_id, coin_price);
        }

        public static void iapItemClicked(string item_id)
        {
            // IAP prices come from IAPManager as a rounded int, so itemPrice is an integer for
            // both kinds of click.
            int price = Singleton<IAPManager>.Instance.getRoundedPrice(item_id);
            shopClicked(item_id, price);
        }

        static void shopClicked(string item_id, int price)
        {
            // A click without a remembered shop is dropped with a warning. No partial event is
            // sent.
            if (LastShopEntered == null)
            {
                Debug.LogWarning("Logging shopClicked without shopEntered information");
                return;
            }

            Dictionary<string, object> eventData = NewEventData().RemoveSkinName().AddMissionID();

            /* Cached from lastShopEntered data*/
            eventData.Add("itemID", item_id);
            eventData.Add("itemPrice", price);
            // The indexer throws if a key is missing. shopEntered always writes all five shop keys
            // before storing LastShopEntered, so every lookup here succeeds.
            eventData.Add("shopID", LastShopEntered["shopID"]);
            eventData.Add("shopName", LastShopEntered["shopName"]);
            eventData.Add("shopSource", LastShopEntered["shopSource"]);
            eventData.Add("shopSourceType", LastShopEntered["shopSourceType"]);
            eventData.Add("shopType", LastShopEntered["shopType"]);

            Send("shopClicked", eventData);
        }

        public static void tutorialStepCompleted(int step_id, string step_name)
        {
            // Tutorial steps carry no mission id, only the seed without skinName plus the step
            // fields.
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName();

            eventData.Add("stepType", "Standard");
            eventData.Add("tutorialStepiD", step_id);
            eventData.Add("tutorialStepName", step_name);

            Send("tutorialStepCompleted", eventData);
        }

        public static void missionFailed(ObstacleType obstacle, MissionFail fail)
        {

            // The chain fixes the key set and its order. AddMissionCommon already adds missionName
            // and missionID, so neither may be chained again here.
            Dictionary<string, object> eventData = NewEventData()
                .AddSoftCurrencyBalance().AddMissionCommon(MissionTutorial.NotIncluded)
                .AddVirtualCurrencyAmount().AddSausageType().AddSkinType()
                .AddSpeed().AddZoom().AddMissonPlayTime().AddRunSkin().AddRunSkinType();

            eventData.Add("difficulty", "Normal");
            // Only RevivePurchased maps to "Revive Shown". Every other MissionFail value is
            // reported as "No Revive".
            eventData.Add("failType", fail == MissionFail.RevivePurchased ? "Revive Shown" : "No Revive");
            eventData.Add("terminationReason", obstacle.ToString());

            Send("missionFailed", eventData);
        }

        public static void missionAbandoned()
        {
            // Same fields as missionFailed minus difficulty, failType and terminationReason. Here
            // the sausage type is added before the run's coin count.
            Dictionary<string, object> eventData = NewEventData()
                .AddSoftCurrencyBalance().AddMissionCommon(MissionTutorial.NotIncluded)
                .AddSausageType().AddVirtualCurrencyAmount().AddSkinType()
                .AddSpeed().AddZoom().AddMissonPlayTime().AddRunSkin().AddRunSkinType();

            Send("missionAbandoned", eventData);
        }

        /// <summary>
        /// Calls without an argument report isTutorial as false.
        /// </summary>
        public static void missionCompleted(MissionTutorial tutorial = MissionTutorial.NotIncluded)
        {
            // Unlike the fail and abandon events, completion leaves out the coins collected in the
            // run.
            Dictionary<string, object> eventData = NewEventData()
                .AddSoftCurrencyBalance().AddMissionCommon(tutorial).AddSausageType().AddSkinType()
                .AddRunSkin().AddRunSkinType().AddSpeed().AddZoom().AddMissonPlayTime();

            Send("missionCompleted", eventData);
        }

        public static void missionStarted(MissionTutorial tutorial)
        {
            // Taken at the start, so speed, zoom and play time are left out. Only soft-currency
            // balance, mission fields, sausage and the two skin fields are sent, plus difficulty.
            Dictionary<string, object> eventData = NewEventData()
                .AddSoftCurrencyBalance().AddMissionCommon(tutorial).AddSausageType().AddSkinType()
                .AddRunSkin().AddRunSkinType();

            eventData.Add("difficulty", "Normal");

            Send("missionStarted", eventData);
        }

        public static void missionObstacleImpression(string obstacleName)
        {
            // Obstacle events use AddMissionName and AddMissionID directly instead of
            // AddMissionCommon. They therefore carry no isTutorial, missionType or isOffline
            // fields.
            Dictionary<string, object> eventData = NewEventData()
                .AddMissionName().AddMissionID().AddVirtualCurrencyAmount().AddSausageType().AddSkinType()
                .AddSpeed().AddZoom().AddMissonPlayTime().AddRunSkin().AddRunSkinType();
            eventData.Add("obstacleName", obstacleName);

            Send("missionObstacleImpression", eventData);
        }

        public static void missionObstacleKill(string obstacleName)
        {
            Dictionary<string, object> eventData = NewEventData()
                .AddMissionName().AddMissionID().AddVirtualCurrencyAmount().AddSausageType().AddSkinType()
                .AddSpeed().AddZoom().AddMissonPlayTime().AddRunSkin().AddRunSkinType();
            eventData.Add("obstacleName", obstacleName);

            Send("missionObstacleKill", eventData);
        }

        public static void reportAchievementProgression(string skinName,  int requiredMilestone, int reachedMilestone)
        {
            // Starts from an empty dictionary instead of NewEventData, so userLevel and userScore
            // are absent. skinName is added after missionID.
            Dictionary<string, object> eventData = new Dictionary<string, object>().AddMissionID().AddSkinName();
            eventData.Add("achievementName", skinName);
            eventData.Add("achievementMilestoneReached", reachedMilestone);
            eventData.Add("achievementMilestoneRequired", requiredMilestone);

            Send("achievementProgression", eventData);
        }

        public static void Cache(string eventName, Dictionary<string, object> eventData)
        {
            // Field-by-field assignment of an unassigned local compiles only because CachedEvent
            // is a struct whose fields are all set before it is copied into the list.
            CachedEvent ce;
            ce.eventName = eventName;
            ce.data = eventData;
            cachedEvents.Add(ce);
        }

        public static void FlushCachedEvents()
        {
            // Each queued event goes through Send. The list is cleared afterwards even for events
            // Send dropped because PSDK was not ready.
            foreach (CachedEvent ce in cachedEvents)
            {
                Send(ce.eventName, ce.data);
            }
            cachedEvents.Clear();
        }

        //reward_type = coin, revive
        public static void rvCoinsFree(RVType event_type)
        {
            // All four RV reporters pass a reward type (Coins or Revive) and an origin screen to
            // rvEvent. The event name comes from the RVType argument.
            rvEvent(event_type, "Coins", "Free Coins");
        }

        public static void rvCoinsShop(RVType event_type)
        {
            rvEvent(event_type, "Coins", "IAP Shop");
        }

        public static void rvCoinsGameOver(RVType event_type)
        {
            rvEvent(event_type, "Coins", "Game Over");
        }

        public static void rvRevive(RVType event_type)
        {
            rvEvent(event_type, "Revive", "Game Over");
        }

        static void rvEvent(RVType event_type, string type, string origin)
        {
            // The soft-currency balance is added before missionID here.
            Dictionary<string, object> eventData = NewEventData()
                .AddSoftCurrencyBalance().AddMissionID().AddSkinType()
                .AddSausageType().AddSpeed().AddZoom()
                .AddMissonPlayTime().AddRunSkin().AddRunSkinType();
            eventData.Add("rvOrigin", origin);
            eventData.Add("rvType", type);

            // The event name is "rv" followed by the enum value's name, so a value named X is sent
            // as "rvX".
            string event_name = string.Format("rv{0}", event_type.ToString());
            Send(event_name, eventData);
        }

        public static void powerUpUsed(ItemType item)
        {
            // Special coins and Invalid items are skipped without a report.
            if (item == ItemType.CoinSpecial || item == ItemType.Invalid)
            {
                return;
            }

            Dictionary<string, object> eventData = NewEventData()
                .AddSoftCurrencyBalance().AddMissionID().AddSkinType()
                .AddSausageType().AddSpeed().AddZoom()
                .AddRunSkin().AddMissonPlayTime().AddRunSkinType();
            eventData.Add("powerUpName", item.ToString());

            Send("powerUpUsed", eventData);
        }

        public static void timedOfferEnteredFromPopup(TimedIAP offer)
        {
            // Argument order is id, name, type, source, source_type. The offer's NameRef becomes
            // shopName, so each timed offer shows up as its own shop under one shopID.
            shopEntered("Timed Offer", offer.NameRef, "IAP", "Popup", "Timed");
        }

        public static void timedOfferEnteredFromClick(TimedIAP offer)
        {
            shopEntered("Timed Offer", offer.NameRef, "IAP", "Menu Button", "Button Click");
        }

        public static void piggyBankPopupEnteredFromTimed()
        {
            shopEntered("PiggyBank", "PiggyBank Popup", "IAP", "Popup", "Timed");
        }

        public static void piggyBankPopupEnteredFromButton()
        {
            shopEntered("PiggyBank", "PiggyBank Popup", "IAP", "Menu Button", "Button Click");
        }

        public static void unlockSausageWithCoinsEntered(SausageType type)
        {
            // The unlock shops are coin shops, and their shopName is the enum name of the sausage
            // or skin being unlocked.
            shopEntered("Unlock Sausage", type.ToString(), "Coins", "Sausage Shop", "Button Click");
        }

        public static void unlockSkinWithCoinsEntered(SkinType skin)
        {
            shopEntered("Unlock Skin", skin.ToString(), "Coins", "Skin Shop", "Button Click");
        }

        public static void goldenSkinsOfferEntered()
        {
            shopEntered("Golden Skins Offer", "Golden Skins Offer", "IAP", "Popup", "Timed");
        }

        public static void skinBundleEntered(SkinType skin)
        {
            shopEntered("Skin Bundle", skin.ToString(), "IAP", "Popup", "Trial End");
        }

        public static void iapShopEnteredFromNotEnoughCoins(string source)
        {
            // The caller names the screen that ran out of coins, and that name is used as
            // shopSource.
            shopEntered("IAP Shop", "IAP Shop", "IAP", source, "Insufficient Coins");
        }

        public static void iapShopEnteredFromButton()
        {

            shopEntered("IAP Shop", "IAP Shop", "IAP", "IAP Shop Button", "Button Click");
        }

        public static void sausageShopEntered()
        {
            shopEntered("Sausage Shop", "Sausage Shop", "Sausage", "Sausage Shop Button", "Button Click");
        }

        public static void skinShopEntered()
        {
            shopEntered("Skin Shop", "Skin Shop", "Skins", "Skin Shop Button", "Button Click");
        }

        static void shopEntered(string id, string name, string type, string source, string source_type)
        {
            // The balance is added before skinName is removed, so the key order is userLevel,
            // userScore, softCurrencyBalance, missionID, then the five shop keys.
            Dictionary<string, object> eventData = NewEventData().AddSoftCurrencyBalance().RemoveSkinName().AddMissionID();

            eventData.Add("shopID", id);
            eventData.Add("shopName", name);
            eventData.Add("shopSource", source);
            eventData.Add("shopSourceType", source_type);
            eventData.Add("shopType", type);

            // Stored before sending, so a shopClicked made right after it copies these shop fields
            // even if Send dropped this event.
            LastShopEntered = eventData;

            Send("shopEntered", eventData);
        }

        public static void mainScreen()
        {
            Dictionary<string, object> eventData = NewEventData().RemoveSkinName();

            // sceneDuration is always sent as 0.
            eventData.Add("sceneDuration", 0);

            Send("mainScreen", eventData);
        }

        public static void levelUp(SkinType skin)
        {
            Dictionary<string, object> eventData = NewEventData().AddMissionID().AddSkinType();

            // The SkinType value itself is stored rather than its ToString text, as AddSkinName
            // also does.
            eventData.Add("levelUpName", skin);

            Send("levelUp", eventData);
        }

        private static Dictionary<string,object> AddMissionCommon(this Dictionary<string, object> data, MissionTutorial tutorial)
        {
            // isTutorial is true only for MissionTutorial.Included.
            data.Add("isTutorial", tutorial == MissionTutorial.Included);
            data.AddMissionName().AddMissionID();
            data.Add("missionStartedType", LastMissionStart.ToString());
            data.Add("missionType", LastMissionType.ToString());
            // levelLength is added only for level runs. Endless events lack the key entirely
            // rather than carrying a zero.
            if (LastMissionType == MissionType.Levels)
            {
                data.Add("levelLength", Singleton<GameManager>.Instance.levelLength);
            }
            // true only when Unity reports no network at all. A carrier or local network
            // connection gives false.
            data.Add("isOffline", Application.internetReachability == NetworkReachability.NotReachable);
            return data;
        }

        public static void OfflinePopup()
        {
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            // Offline and notification events skip NewEventData, so they carry no skinName.
            eventData.AddUserLevel().AddUserScore();
            Send("offlinePopup", eventData);
        }

        public static void LocalNotificationScheduled(string text, int delayInHours)
        {
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.AddUserLevel().AddUserScore();
            eventData.Add("notificationText", text);
            eventData.Add("notificationDelayInHours", delayInHours);

            Send("scheduledNotification", eventData);
        }

        public static void LocalNotificationOpened(string text, int delayInHours)
        {
            Dictionary<string, object> eventData = new Dictionary<string, object>();
            eventData.AddUserLevel().AddUserScore();
            eventData.Add("notificationText", text);
            eventData.Add("notificationDelayInHours", delayInHours);

            Send("openNotification", eventData);
        }

        private static Dictionary<string, object> AddSkinType(this Dictionary<string, object> data)
        {
            // The trial check comes first, so a trial skin is reported as "trial" whatever its
            // price type.
            if(ItemManager.IsTrialSkin(Singleton<Player>.Instance.skinType))
            {
                data.Add("skinType", "trial");
            }
            else
            {
                SkinInformation skin_info = SkinData.Instance.GetInfo(Singleton<Player>.Instance.skinType);
                // The enum name is the fallback for any price type not mapped below. Coins,
                // Achievement and IAP are renamed to softCurrency, achievement and realCurrency.
                string skin_type = skin_info.PriceType.ToString();
                switch (skin_info.PriceType)
                {
                    case SkinPriceType.Coins:
                        skin_type = "softCurrency";
                        break;
                    case SkinPriceType.Achievement:
                        skin_type = "achievement";
                        break;
                    case SkinPriceType.IAP:
                        skin_type = "realCurrency";
                        break;

                }
                data.Add("skinType", skin_type);
            }
            return data;
        }
        private static Dictionary<string, object> AddMissionID(this Dictionary<string, object> data)
        {
            string id;
            // Endless runs always report "0". Level runs report the current level number as text,
            // so level 7 gives "7".
            if (LastMissionType == MissionType.Endless)
            {
                id = "0";
            }
            else
            {
                id = Singleton<GameManager>.Instance.CurrentLevel.ToString();
            }
            data.Add("missionID", id);
            return data;
        }

        private static Dictionary<string, object> AddMissionName(this Dictionary<string, object> data)
        {
            data.Add("missionName", "Run");
            return data;
        }

        private static Dictionary<string, object> AddProductCommon(this Dictionary<string, object> data, string name)
        {
            data.Add("transactionName", name);
            data.Add("transactionType", "PURCHASE");
            return data;
        }

        private static Dictionary<string, object> AddProductLists(this Dictionary<string, object> data, Dictionary<string, object> spent, Dictionary<string, object> receieved)
        {
            data.Add("productsReceived", receieved);
            data.Add("productsSpent", spent);
            return data;
        }

        private static Dictionary<string, object> RemoveSkinName(this Dictionary<string, object> data)
        {
            // Remove does nothing when skinName is absent, so this step works on any dictionary.
            data.Remove("skinName");
            return data;
        }

        private static Dictionary<string, object> NewEventData()
        {
            // Every event built from this seed starts with these three keys in this order.
            return new Dictionary<string, object>().AddSkinName().AddUserLevel().AddUserScore();
        }

        private static Dictionary<string,object> AddRunSkinType(this Dictionary<string,object> data)
        {
            // A nonzero selectedThemeOnce pref gives "selected", but level runs always report
            // "default". With the pref set to 1 on a level run, the value sent is "default".
            string value = Prefs.GetInt("selectedThemeOnce", 0) != 0 ? "selected" : "default";
            if (LogDNA.LastMissionType == MissionType.Levels)
            {
                value = "default";
            }

            data.Add("runSkinType", value);
            return data;
        }

        private static Dictionary<string, object> AddSoftCurrencyBalance(this Dictionary<string, object> data)
        {
            // Reads the saved coin total. AddVirtualCurrencyAmount reads the coins the Player
            // holds during the run.
            data.Add("softCurrencyBalance", UserState.coins);
            return data;
        }

        private static Dictionary<string, object> AddVirtualCurrencyAmount(this Dictionary<string, object> data)
        {
            data.Add("virtualCurrencyAmount", Singleton<Player>.Instance.localCoins);
            return data;
        }

        private static Dictionary<string, object> AddSausageType(this Dictionary<string, object> data)
        {
            data.Add("sausageType", Singleton<Player>.Instance.playerType.ToString());
            return data;
        }

        private static Dictionary<string, object> AddSkinName(this Dictionary<string, object> data)
        {
            data.Add("skinName", Singleton<Player>.Instance.skinType);
            return data;
        }

        private static Dictionary<string, object> AddRunSkin(this Dictionary<string, object> data)
        {
            data.Add("runSkin", Singleton<GameManager>.Instance.themeType.ToString());
            return data;
        }

        private static Dictionary<string, object> AddUserLevel(this Dictionary<string, object> data)
        {
            data.Add("userLevel", GameStatistics.GetPlayerLevel());
            return data;
        }

        private static Dictionary<string, object> AddUserScore(this Dictionary<string, object> data)
        {
            data.Add("userScore", GameStatistics.GetCurrentScore());
            return data;
        }

        private static Dictionary<string, object> AddSpeed(this Dictionary<string, object> data)
        {
            data.Add("speed", GameStatistics.CurrentSpeedPercentage);
            return data;
        }

        private static Dictionary<string, object> AddZoom(this Dictionary<string, object> data)
        {
            data.Add("zoom", GameStatistics.CurrentZoomPercentage);
            return data;
        }

        private static Dictionary<string, object> AddMissonPlayTime(this Dictionary<string, object> data)
        {
            // The cast truncates the duration, so 12.9 is sent as 12.
            data.Add("missionPlayTime", (int)RunCounter.GetCurrentRunDuration());
            return data;
        }

        public static void Send(string event_name, Dictionary<string, object> event_data)
        {
            // A missing service means the event is dropped. GetService has already logged the
            // reason as a warning.
            IPsdkAnalytics service = GetService();
            if (service == null)
            {
                return;
            }
            // Passes the finished dictionary to the service unchanged along with the event name.
            service.LogEvent(4L, event_name, event_data, false);
        }

        static void LogEventToConsole(string event_name, Dictionary<string, object> data)
        {
            // Formats a header, the event name, and one "Key::Value" line per field in insertion
            // order.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendLine("#### DELTA DNA EVENT");
            sb.AppendFormat("Event Name::{0}", event_name);

            foreach (KeyValuePair<string, object> pair in data)
            {
                sb.AppendFormat("\n{0}::{1}", pair.Key, pair.Value.ToString());
            }
        }

        static IPsdkAnalytics GetService()
        {
            // Readiness is checked before analyticsService is read. Each failing check logs its
            // own warning and returns null, which Send treats as "skip this event".
            var psdkManager = Singleton<PSDKManager>.Instance;
            if (!psdkManager.isPsdkReady)
            {
                Debug.LogWarning("failed to log deltaDNA event because PSDK is not ready");
                return null;
            }

            var service = psdkManager.analyticsService;
            if (service == null)
            {
                Debug.LogWarning("failed to log deltaDNA event because the analytics service is null");
                return null;
            }

            return service;
        }
    }
}
