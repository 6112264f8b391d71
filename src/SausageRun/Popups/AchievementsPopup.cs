/*
 * Rebuilds the skin achievement list on every Show by destroying the previous clones first.
 * Buttons for locked achievements, with partial progress bars, are created first, and buttons for
 * unlocked achievements are appended after them with full bars. Every button is a clone of a
 * hidden template under the same parent and is tracked in _generated so the next Show can clear
 * it. Show does nothing during gameplay, Show registers the popup with the back-button service,
 * and Hide unregisters it.
 */
using UnityEngine;
using System.Collections.Generic;
using SausageRun.Data;
using SausageRun.UI;
using Assets.Project.Scripts.Data;

namespace SausageRun.Popups
{
	public class AchievementsPopup : MonoBehaviour, IBackButtonHandler
	{
		public bool Visible = false;
		public AchievementButton ButtonPrefab;
		
		List<GameObject> _generated;
		
		public void Show()
		{
			// Opening is refused while the game state is InGame, before any state changes.
			if(Singleton<GameplayUI>.Instance.CurrentState == GameState.InGame )
			{
				return;
			}
			
			Debug.Log("Achievement Popup::Showing");
			Visible = true;
			// This must run before any button is generated, because it creates _generated on the
			// first Show.
			RefreshButtons ();
			Singleton<GameplayUI>.Instance.TimedPopupActive = false;
			// The template itself stays hidden, and only its clones are shown.
			ButtonPrefab.gameObject.SetActiveCustom(false);

			SkinData skin_data = SkinData.Instance;
			List<SkinAchievement> achievement_data = SkinAchievementData.LoadData();
				
			// This creates the locked buttons itself and returns only the unlocked achievements,
			// so unlocked entries always come after every locked one.
			List<SkinAchievement> unlocked = GenerateLockedButtons(skin_data, achievement_data);
					
			foreach(SkinAchievement achievement in unlocked)
			{
				GameObject go = GenerateAchievementButton(achievement);

				SkinType type = achievement.Type;
				SkinInformation info = skin_data.GetInfo(type);
				
				AchievementButton ab = go.GetComponent<AchievementButton>();
				ab.Icon.sprite = info.IconPack.GetNormal(Singleton<Player>.Instance.playerType);
				ab.Icon.color = Color.white;

				ab.SkinNameDisplay.text = info.Name.GetCurrent();
				ab.AchievementTextDisplay.text = achievement.Requirement.GetCurrent();

				int target = achievement.Target;
				// An unlocked entry shows the target on both sides, for example 10/10, with a full
				// bar.
				ab.CounterText.text = string.Format("{0}/{1}", target, target);
				ab.Bar.localScale = new Vector3(1f, 1f, 1f);
			}

			gameObject.SetActiveCustom (true);
			BackButtonService.Register (this);
		}

		public void Hide()
		{
			// A call while the popup is already inactive does nothing, so the counter reset and
			// unregister run once per opening.
			if (!gameObject.activeSelf)
			{
				return;
			}
			
			Debug.Log("Achievement Popup::Hiding");
			Visible = false;
			Singleton<GameplayUI>.Instance.ResetAchievementPopupCounter();
			gameObject.SetActiveCustom (false);
			BackButtonService.Unregister (this);
		}

		private List<SkinAchievement> GenerateLockedButtons(SkinData skin_data, List<SkinAchievement> achievement_data)
		{
			List<SkinAchievement> unlocked = new List<SkinAchievement>();
			
			foreach(SkinAchievement achievement in achievement_data)
			{
				SkinType type = achievement.Type;
				bool isLocked = !SkinAchievementData.CheckUnlocked(type);
				
				if(!isLocked)
				{
					unlocked.Add(achievement);
					continue;
				}
				
				GameObject go = GenerateAchievementButton(achievement);

				SkinInformation info = skin_data.GetInfo(type);
				
				AchievementButton ab = go.GetComponent<AchievementButton>();
				ab.Icon.sprite = info.IconPack.GetLocked(Singleton<Player>.Instance.playerType);
				ab.Icon.color = skin_data.AchievementLockedTint;

				ab.SkinNameDisplay.text = "???";
				ab.AchievementTextDisplay.text = achievement.Requirement.GetCurrent();
				
				int target = achievement.Target;
				int current = SkinAchievementData.FindCurrentCount(type);
				// Progress is capped at the target. For example, current 14 and target 10 give
				// 10/10 and a bar scale of 1, while current 3 gives 3/10 and a scale of 0.3.
				current = (current < target)? current : target;
				
				ab.CounterText.text = string.Format("{0}/{1}", current, target);
				float success_rate = (float)current/(float)target;
				ab.Bar.transform.localScale = new Vector3(success_rate, 1f, 1f);
			}
			
			return unlocked;
		}

		private GameObject GenerateAchievementButton(SkinAchievement achievement)
		{
			SkinType type = achievement.Type;
			
			// Parenting to the template's parent puts each clone in the same layout as the
			// template.
			GameObject go = Instantiate(ButtonPrefab.gameObject, ButtonPrefab.transform.parent);
			go.SetActiveCustom(true);
			go.name = type.ToString ();
			_generated.Add(go);
			
			return go;
		}
		
		private void RefreshButtons()
		{
			if (_generated == null)
			{
				_generated = new List<GameObject>();
			}
			
			foreach(GameObject go in _generated)
			{
				Destroy(go);
			}
			_generated.Clear();
		}

		public bool HandleBackButton()
		{
			Hide();
			return true;
		}
	}
}
