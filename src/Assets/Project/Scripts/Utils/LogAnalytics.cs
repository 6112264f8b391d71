/*
 * Builds named analytics events with parameter dictionaries and passes them to PSDKManager. Every
 * public method fills a dictionary, or passes none, and goes through Send or SendEnd. Those two
 * drop the event when the SDK is not ready and otherwise add a "game_time" entry before logging.
 * Runs and run attempts are timed: the start method opens a timed event, and the end method closes
 * it through logEndEvent under the same name, so each start call should come before its end call.
 */
using System;
using System.Collections.Generic;
using Assets.Project.Scripts.Utils;
using SausageRun;

namespace Assets.Project.Scripts.Utils
{
	public static class LogAnalytics
	{
		public static void iap_purchase(string iap)
		{
			var data = new Dictionary<string, object>();
			// The logged item_id is the store ID looked up through IAPManager, not the iap string
			// passed in.
			data.Add("item_id", IAPManager.Instance.getStoreID(iap));

			Send("iap_purchase", data);
		}

		public static void start_run_attempt()
		{
			// Opens a timed event that end_run_attempt closes under the same name.
			Send("Run_attempt", true);
		}

		public static void end_run_attempt()
		{
			SendEnd("Run_attempt");
		}

		public static void start_run()
		{
			var data = new Dictionary<string, object>();

			// Passes an empty dictionary only so the timed flag can be set; Send still adds
			// game_time to it.
			Send("Run", data, true);
		}

		public static void end_run(int score)
		{
			var data = new Dictionary<string, object>();
			// The fail reason, revive offer and revive use are read from RunData when the run
			// ends, so they must be set before this call.
			data.Add("fail_reason", RunData.Killer);
			data.Add("option_to_revive", RunData.ReviveShown ? "yes" : "no");
			data.Add("revived", RunData.ReviveUsed ? "yes" : "no");
			data.Add("score", ParseScore(score));
			
			SendEnd("Run", data);
		}

		/// <summary>
		/// Buckets scores for reporting: 7 gives "7", 57 gives "50", 100 gives "100", 437 gives
		/// "425", 1000 gives "1000" and 1001 gives "1000+". Negative scores fall into the first
		/// range and are returned unchanged.
		/// </summary>
		private static string ParseScore(int score)
		{
			if (score > 1000)
			{
				return "1000+";
			}

			if (score <= 10)
			{
				return score.ToString();
			}

			if (score <= 100)
			{
				return (score - (score % 10)).ToString();
			}

			return (score - (score % 25)).ToString();
		}
		
		public static void Special_offer_impression(string skin_pack)
		{
			var data = new Dictionary<string, object>();
			data.Add("skin_pack", skin_pack);
			
			Send("Special_offer_impression", data);
		}
		
		public static void Special_offer_click(string skin_pack)
		{
			var data = new Dictionary<string, object>();
			data.Add("skin_pack", skin_pack);
			
			Send("Special_offer_click", data);
		}
		
		public static void pickup(PickupEventType event_type, ItemType pickup)
		{
			string name = GeneratePickupEventName(pickup);
			// Item types that GeneratePickupEventName does not map get an empty name and are not
			// logged.
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			// The lower-cased event type becomes the key, and the value is the ItemType enum value
			// itself rather than a string.
			string tag = event_type.ToString().ToLower();

			var data = new Dictionary<string, object>();
			data.Add(tag, pickup);
		
			Send(name, data);
		}
		
		private static string GeneratePickupEventName(ItemType pickup_type)
		{
			switch (pickup_type)
			{
				case ItemType.Bun:
				case ItemType.Fridge:
				case ItemType.Shrink:
					return "power_ups";
				case ItemType.Enlarge:
					return "negative_power";
				default:
					return String.Empty;
			}
		}
		
		public static void obstacles_users(ObstacleEventType event_type, string obstacle_name)
		{
			string tag = event_type.ToString().ToLower();
			
			var data = new Dictionary<string, object>();
			data.Add(tag, obstacle_name);

			int run_count = RunCounter.GetCurrent();
			// A run count of 5 or less counts as a new user; for example, run 5 logs to the
			// new-user event and run 6 to the old-user event.
			string name = run_count <= 5 ? "obstacles_for_new_users" : "obstacles_for_old_users";
			Send(name, data);
		}
		
		public static void tutorial_pass_first_obsticle(TutorialStepState state)
		{
			tutorial_step("tutorial_pass_first_obsticle", state);
		}
		
		public static void tutorial_release_tap(TutorialStepState state)
		{
			tutorial_step("tutorial_release_tap", state);
		}
		
		public static void tutorial_tap_and_hold(TutorialStepState state)
		{
			tutorial_step("tutorial_tap_and_hold", state);
		}
		
		private static void tutorial_step(string event_name, TutorialStepState state)
		{
			var data = new Dictionary<string, object>();
			// Any state other than Start is logged as a completed step.
			data.Add("action", state == TutorialStepState.Start ? "step_start" : "step_complete");
	
			Send(event_name, data);
		}
		
		public static void Skins_unlock(string value)
		{
			var data = new Dictionary<string, object>();
			data.Add("skin_name", value);
			
			Send("Skins_unlock", data);
		}

		public static void Skins_selected(string value)
		{
			var data = new Dictionary<string, object>();
			data.Add("skin_name", value);
			
			Send("Skins_selected", data);
		}
		
		public static void Skins_affordable_impression(object value)
		{
			var data = new Dictionary<string, object>();
			data.Add("skin_name", value);
			
			Send("Skins_affordable_impression", data);
		}
		
		public static void Skins_shop_highlight()
		{
			Send("Skins_shop_highlight");
		}

		public static void Skins_shop_no_highlight_click()
		{
			Send("Skins_shop_no_highlight_click");
		}

		public static void Skins_shop_highlight_click()
		{
			Send("Skins_shop_highlight_click");
		}

		public static void RV_main_screen_get_coins_click()
		{
			Send("RV_main_screen_get_coins_click");
		}

		public static void RV_main_screen_get_coins_impression()
		{
			Send("RV_main_screen_get_coins_impression");
		}
		
		public static void Shop_click()
		{
			Send("Shop_click");
		}
		
		public static void Skins_shop_clicked()
		{
			Send("Skins_shop_clicked");
		}

		public static void RV_revive_click()
		{
			Send("RV_revive_click");
		}

		public static void RV_revive_impression()
		{
			Send("RV_revive_impression");
		}

		public static void Skins_left_tab_impression()
		{
			Send("Skins_left_tab_impression");
		}

		public static void Skins_right_tab_impression()
		{
			Send("Skins_right_tab_impression");
		}

		public static void RV_shop_get_coins_impression()
		{
			Send("RV_shop_get_coins_impression");
		}

		public static void RV_shop_get_coins_click()
		{
			Send("RV_shop_get_coins_click");
		}

		public static void Daily_bonus_collected()
		{
			Send("Daily_bonus_collected");
		}

		public static void Daily_bonus_reached()
		{
			Send("Daily_bonus_reached");
		}

		public static void Social_share_click()
		{
			Send("Social_share_click");
		}
		
		private static void Send(string event_name, bool timed = false)
		{
			// Each call gets a fresh dictionary, because the overload below adds game_time to
			// whatever dictionary it receives.
			Send(event_name, new Dictionary<string, object>(), timed);
		}
		
		private static void Send(string event_name, Dictionary<string, object> data, bool timed = false)
		{
			// Events raised before the SDK is ready are dropped, not queued.
			if (!PSDKManager.Instance.isPsdkReady) return;

			// Dictionary.Add throws if the caller already put a "game_time" key in the data.
			data.Add("game_time", PSDKManager.GetGameTime());

			PSDKManager.Instance.logEvent(event_name, data, timed);
		}

		private static void SendEnd(string event_name)
		{
			SendEnd(event_name, new Dictionary<string, object>());
		}
		
		private static void SendEnd(string event_name, Dictionary<string, object> data)
		{
			if (!PSDKManager.Instance.isPsdkReady) return;
			
			data.Add("game_time", PSDKManager.GetGameTime());
			
			// Closes the timed event with this name that was opened by Send with timed set to
			// true.
			PSDKManager.Instance.logEndEvent(event_name, data);
		}
	}
}
