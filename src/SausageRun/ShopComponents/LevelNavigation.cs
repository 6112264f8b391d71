/*
 * A level-select window that creates one LevelButton per level the first time it opens and only
 * refreshes their states on later openings. Opening switches the music to the shop loop, shows the
 * object and sets IsOpen half a second later. Closing requires IsOpen, fires the Close animator
 * trigger and deactivates the object after half a second. The debug methods change which levels
 * GameManager unlocks and then redraw every button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SausageRun.Data;

namespace SausageRun.ShopComponents
{
	public class LevelNavigation :BaseWindow
	{
		public ScrollRect ScrollView;
		public RectTransform ContentPanel;
		public LevelButton levelButtonPrefab;
		public List<LevelButton> buttons = new List<LevelButton>();
		
		List<SkinInformation> orderedSkinList = new List<SkinInformation>();
		bool isInitialzied;

		

		#region Initialization
		public override void openWindow (float delay)
		{
			// A second open while already visible does nothing, so buttons are neither duplicated
			// nor refreshed twice.
			if(Visible){return;}

			if(Singleton<AudioManager>.Instance != null)
				Singleton<AudioManager>.Instance.changeLoop(MusicTrackType.Shop);
			
			if(!isInitialzied){
				Initialize();
			}
			else
			{
				Refresh();
			}
			
			Visible = true;
			gameObject.SetActiveCustom(true);

			LeanTween.delayedCall(gameObject, 0.5f, delegate () {
				// Because closeWindow checks IsOpen, a close request during this first half second
				// is ignored.
				IsOpen = true;
			});
		}
		
		public override void closeWindow ()
		{
			if(!IsOpen)
				return;
			
			GetComponent<Animator>().SetTrigger("Close");
				
			Visible = false;
			IsOpen = false;

			LeanTween.delayedCall(gameObject, 0.5f, delegate () {
				gameObject.SetActive(false);
			});		
		}
		
		protected void Initialize()
		{
			Debug.Log("LevelNavigation::Initializing");
			
			isInitialzied = true;
			
			// Levels are numbered from 1 through TotalLevels inclusive, so TotalLevels 20 yields
			// buttons Level_1_button through Level_20_button.
			for (int i = 1; i <= Singleton<GameManager>.Instance.TotalLevels; i++)
			{
					GameObject intantiatedButton = Instantiate(levelButtonPrefab.gameObject, levelButtonPrefab.transform.parent);
					intantiatedButton.SetActiveCustom(true);
					intantiatedButton.name = "Level_" + i + "_button";

					LevelButton btn_component = intantiatedButton.GetComponent<LevelButton>();
					btn_component.Initialize(i);

					buttons.Add(btn_component);
			}			
		}
		#endregion
		
		#region  Raycast Events
		public void CloseButtonClicked()
		{
			closeWindow();
		}
		#endregion
		
		protected void Refresh()
		{
			foreach(LevelButton btn in buttons)
			{
				btn.refresh();
			}
		}
		
		public void DebugUnlockLevels()
		{
			Singleton<GameManager>.Instance.DebugUnlockLevels();
			Refresh();
		}
		
		public void DebugLockLevels()
		{
			Singleton<GameManager>.Instance.DebugLockLevels();
			Refresh();
		}

		public override bool HandleBackButton()
		{
			CloseButtonClicked();
			return true;
		}
	}
}
