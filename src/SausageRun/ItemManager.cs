/*
 * Keeps which sausages and skins the player owns and has selected, all in PlayerPrefs and saved on
 * every write. Ownership is a 1 or 0 flag per item key; skins with no stored flag fall back to
 * achievement data. The static constructor seeds the starting sausage and skins on first use, and
 * every unlock recomputes the related achievement progress. Selection, trial and last-used values
 * are read through properties that write a default on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Assets.Project.Scripts.Data;
using SausuageRun.Data;
using SausageRun.Data;

namespace SausageRun
{
	public static class ItemManager
	{
		public static SausageType[] playerList = new SausageType[] { SausageType.Smoked, SausageType.Weisswurst, SausageType.Blutwurst  };
		public static SkinType[] skinList = new SkinType[] { SkinType.Default, SkinType.Ninja, SkinType.Fitness, SkinType.PotatoHead, SkinType.Business, SkinType.Bacon,
			SkinType.Carrot, SkinType.Cowboy, SkinType.Knight, SkinType.Plumber, SkinType.Robot, SkinType.Skeleton, SkinType.Zombie, SkinType.Chocolate, SkinType.Viking, SkinType.Ghost };

		/// <summary>
		/// Runs on first access to the class, so the starting items exist before any member reads
		/// ownership. Its sausage progress counts 0.5 per extra sausage and replaces the value
		/// reported by any unlock above; owning only Weisswurst gives 0.5.
		/// </summary>
		static ItemManager()
		{
			if (isAvailable(SausageType.Smoked) == false)
			{
				unlock(SausageType.Smoked);
				CurrentSausageType = SausageType.Smoked;
			}
			if (isAvailable(SkinType.Default) == false)
			{
				unlock(SkinType.Default);
				CurrentSkinType = SkinType.Default;
			}
			if(isAvailable(SkinType.BowKini) == false)
			{
				unlock(SkinType.BowKini);
			}

			//Update Achievement
			var sausageProgress = 0f;
			if (isAvailable(SausageType.Weisswurst)) sausageProgress += 0.5f;
			if (isAvailable(SausageType.Blutwurst)) sausageProgress += 0.5f;
			AchievementManager.unlock(AchievementType.SAUSAGE_PARTY, sausageProgress);
			UpdateSkinAchievement();
		}

		/// <summary>
		/// Clears pending next choices, so CanUseNextSkin and CanUseNextSausage become false.
		/// </summary>
		public static void Initialize()
		{
			NextSkin = SkinType.None;
			NextSausage = SausageType.None;
		}

		/// <summary>
		/// With no saved choice the getter stores 0, unlocks Smoked and returns Smoked. The setter
		/// rejects None, so None is never written through it.
		/// </summary>
		public static SausageType CurrentSausageType
		{
			get
			{
				var type = SausageType.Smoked;
				if (PlayerPrefs.HasKey(StringHelper.selectedType))
				{
					type = (SausageType) PlayerPrefs.GetInt(StringHelper.selectedType);
				}
				else
				{
					PlayerPrefs.SetInt(StringHelper.selectedType, 0);
					PlayerPrefs.Save();
					unlock(SausageType.Smoked);
				}
				return type;
			}
			set
			{
				if (value == SausageType.None) throw new Exception("ItemManager::Invalid sausage type");
				PlayerPrefs.SetInt(StringHelper.selectedType, (int) value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// Same pattern: a missing key stores 0, unlocks Default and returns Default.
		/// </summary>
		public static SkinType CurrentSkinType
		{
			get
			{
				var skin = SkinType.Default;
				if (PlayerPrefs.HasKey(StringHelper.selectedSkin))
				{
					skin = (SkinType) PlayerPrefs.GetInt(StringHelper.selectedSkin);
				}
				else
				{
					PlayerPrefs.SetInt(StringHelper.selectedSkin, 0);
					PlayerPrefs.Save();
					unlock(SkinType.Default);
				}
				return skin;
			}
			set
			{
				if (value == SkinType.None) throw new Exception("ItemManager::Invalid skin type");
				PlayerPrefs.SetInt(StringHelper.selectedSkin, (int) value);
				PlayerPrefs.Save();
			}
		}

		/// <summary>
		/// This and the trial, last-skin and cooldown properties below write their default (None or
		/// 0) on first read, so the key exists afterwards.
		/// </summary>
		public static SkinType TrialSkin
		{
			get
			{
				var skin = SkinType.None;
				if (PlayerPrefs.HasKey(StringHelper.trialSkin))
				{
					skin = (SkinType) PlayerPrefs.GetInt(StringHelper.trialSkin);
				}
				else
				{
					PlayerPrefs.SetInt(StringHelper.trialSkin, (int) SkinType.None);
					PlayerPrefs.Save();
				}
				return skin;
			}
			set
			{
				PlayerPrefs.SetInt(StringHelper.trialSkin, (int) value);
				PlayerPrefs.Save();
			}
		}

		public static SkinType LastSkinType
		{
			get
			{
				var skin = SkinType.None;
				if (PlayerPrefs.HasKey(StringHelper.lastSkin))
				{
					skin = (SkinType) PlayerPrefs.GetInt(StringHelper.lastSkin);
				}
				else
				{
					PlayerPrefs.SetInt(StringHelper.lastSkin, (int) SkinType.None);
					PlayerPrefs.Save();
				}
				return skin;
			}
			set
			{
				PlayerPrefs.SetInt(StringHelper.lastSkin, (int) value);
				PlayerPrefs.Save();
			}
		}

		public static SkinType lastTrialSkin
		{
			get
			{
				var skin = SkinType.None;
				if (PlayerPrefs.HasKey(StringHelper.lastTrialSkin))
				{
					skin = (SkinType) PlayerPrefs.GetInt(StringHelper.lastTrialSkin);
				}
				else
				{
					PlayerPrefs.SetInt(StringHelper.lastTrialSkin, (int) SkinType.None);
					PlayerPrefs.Save();
				}
				return skin;
			}
			set
			{
				PlayerPrefs.SetInt(StringHelper.lastTrialSkin, (int) value);
				PlayerPrefs.Save();
			}
		}

		public static int trialCount
		{
			get
			{
				var count = 0;
				if (PlayerPrefs.HasKey(StringHelper.trialCount))
				{
					count = PlayerPrefs.GetInt(StringHelper.trialCount);
				}
				else
				{
					PlayerPrefs.SetInt(StringHelper.trialCount, 0);
					PlayerPrefs.Save();
				}
				return count;
			}
			set
			{
				PlayerPrefs.SetInt(StringHelper.trialCount, value);
				PlayerPrefs.Save();
			}
		}

		public static SkinType NextSkin { get; set; }
		public static SausageType NextSausage { get; set; }

		/// <summary>
		/// True only when a next choice is pending and differs from the current selection, so
		/// picking the current item again is not a change.
		/// </summary>
		public static bool CanUseNextSkin { get { return NextSkin != SkinType.None && NextSkin != CurrentSkinType; } }
		public static bool CanUseNextSausage { get { return NextSausage != SausageType.None && NextSausage != CurrentSausageType; } }

		public static int trialCooldown
		{
			get
			{
				var count = 0;
				if (PlayerPrefs.HasKey(StringHelper.trialCooldown))
				{
					count = PlayerPrefs.GetInt(StringHelper.trialCooldown);
				}
				else
				{
					PlayerPrefs.SetInt(StringHelper.trialCooldown, 0);
					PlayerPrefs.Save();
				}
				return count;
			}
			set
			{
				PlayerPrefs.SetInt(StringHelper.trialCooldown, value);
				PlayerPrefs.Save();
			}
		}
		/// <summary>
		/// With no trial set TrialSkin is None, so then only None matches.
		/// </summary>
		public static bool IsTrialSkin(SkinType type) { return type == TrialSkin; }

		/// <summary>
		/// Counts owned skins in SkinData; 4 owned gives SHOPPER 1 and HOARDER 0, and COLLECTOR
		/// reaches 1 only when every listed skin is owned. Each achievement gets 0 or 1, never a
		/// partial value.
		/// </summary>
		public static void UpdateSkinAchievement()
		{
			var skinProgress = 0;
			var skins = SkinData.Instance.SkinList;
			foreach (var s in skins)
			{
				skinProgress += isAvailable(s.Type) ? 1 : 0;
			}
			var progressShopper = skinProgress >= 3 ? 1f : 0f;
			AchievementManager.unlock(AchievementType.SHOPPER, progressShopper);

			var progressHoarder = skinProgress >= 6 ? 1f : 0f;
			AchievementManager.unlock(AchievementType.HOARDER, progressHoarder);

			var progressCollector = skinProgress >= skins.Count ? 1f : 0f;
			AchievementManager.unlock(AchievementType.COLLECTOR, progressCollector);
		}

		public static bool isAvailable(SausageType type)
		{
			if (type == SausageType.None) return false;
			var key = StringHelper.GetSausageKey(type);
			return PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 1;
		}

		/// <summary>
		/// A stored flag wins over achievements, so a written 0 keeps an achievement skin locked;
		/// only skins with no key consult SkinAchievementData.
		/// </summary>
		public static bool isAvailable(SkinType type)
		{
			if (type == SkinType.None) return false;
			var key = StringHelper.GetSkinKey(type);
			if (PlayerPrefs.HasKey(key)) return PlayerPrefs.GetInt(key) == 1;
			return SkinAchievementData.CheckUnlocked(type);
		}

		/// <summary>
		/// Smoked counts as owned, so progress starts at 0.33; owning both others gives 0.33 + 0.33
		/// + 0.34 = 1.0.
		/// </summary>
		public static void unlock(SausageType type)
		{
			PlayerPrefs.SetInt(StringHelper.GetSausageKey(type), 1);
			PlayerPrefs.Save();

			//Update Achievement
			var sausageProgress = 0.33f;
			if (isAvailable(SausageType.Weisswurst)) sausageProgress += 0.33f;
			if (isAvailable(SausageType.Blutwurst)) sausageProgress += 0.34f;
			AchievementManager.unlock(AchievementType.SAUSAGE_PARTY, sausageProgress);
		}

		public static void unlock(SkinType type)
		{
			// The two starting skins granted in the static constructor are not logged.
			if (type != SkinType.Default && type != SkinType.BowKini) LogDNA.levelUp(type);
			PlayerPrefs.SetInt(StringHelper.GetSkinKey(type), 1);
			PlayerPrefs.Save();
			UpdateSkinAchievement();
		}

		/// <summary>
		/// Same as unlock(SkinType) without the logging call.
		/// </summary>
		public static void unlockEaster(SkinType type)
		{
			PlayerPrefs.SetInt(StringHelper.GetSkinKey(type), 1);
			PlayerPrefs.Save();
			UpdateSkinAchievement();
		}

		public static void block(SausageType type)
		{
			PlayerPrefs.SetInt(StringHelper.GetSausageKey(type), 0);
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Writes 0 instead of deleting the key, so isAvailable sees an explicit lock and does not
		/// fall back to achievements.
		/// </summary>
		public static void block(SkinType type)
		{
			PlayerPrefs.SetInt(StringHelper.GetSkinKey(type), 0);
			PlayerPrefs.Save();
		}
		public static void lockGameModes()
		{
			if(isAvailable(SausageType.Blutwurst)) block(SausageType.Blutwurst);
			if(isAvailable(SausageType.Weisswurst)) block(SausageType.Weisswurst);
		}

		/// <summary>
		/// Default and BowKini are not listed, so the starting skins stay owned.
		/// </summary>
		public static void lockAllSkins()
		{
			if(isAvailable(SkinType.Ninja)) block(SkinType.Ninja);
			if(isAvailable(SkinType.Bacon)) block(SkinType.Bacon);
			if(isAvailable(SkinType.Business)) block(SkinType.Business);
			if(isAvailable(SkinType.Fitness)) block(SkinType.Fitness);
			if(isAvailable(SkinType.PotatoHead)) block(SkinType.PotatoHead);
			if(isAvailable(SkinType.Carrot)) block(SkinType.Carrot);
			if(isAvailable(SkinType.Cowboy)) block(SkinType.Cowboy);
			if(isAvailable(SkinType.Knight)) block(SkinType.Knight);
			if(isAvailable(SkinType.Plumber)) block(SkinType.Plumber);
			if(isAvailable(SkinType.Robot)) block(SkinType.Robot);
			if(isAvailable(SkinType.Skeleton)) block(SkinType.Skeleton);
			if(isAvailable(SkinType.Zombie)) block(SkinType.Zombie);
			if(isAvailable(SkinType.Chocolate)) block(SkinType.Chocolate);
			if(isAvailable(SkinType.Viking)) block(SkinType.Viking);
			if (isAvailable(SkinType.Ghost)) block(SkinType.Ghost);
		}

		public static void unlockGameModes()
		{
			if (isAvailable(SausageType.Blutwurst) == false) unlock(SausageType.Blutwurst);
			if (isAvailable(SausageType.Weisswurst) == false) unlock(SausageType.Weisswurst);
		}

		/// <summary>
		/// Coin skins get a stored flag and achievement skins are marked in achievement data; skins
		/// that are neither stay as they were.
		/// </summary>
		public static void unlockAllSkins()
		{
			var skins = SkinData.Instance.SkinList;
			foreach (var skin in skins)
			{
				if (skin.IsCoinBased) unlock(skin.Type);
				if (skin.IsAchievementBased) { SkinAchievementData.SetUnlocked(skin.Type); }
			}
		}

		/// <summary>
		/// Lists skins still to buy with coins: owned, achievement and IAP skins are skipped.
		/// </summary>
		public static SkinType[] getCoinBasedLockedSkins()
		{
			var result = new List<SkinType>();
			var skins = SkinData.Instance.SkinList;
			foreach (var skin in skins)
			{
				var type = skin.Type;
				if (isAvailable(type)) continue;
				if (skin.IsAchievementBased) continue;
				if (skin.IsIAP) continue;
				result.Add(type);
			}
			return result.ToArray();
		}
	}
}
