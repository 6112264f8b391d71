/*
 * A level-select button that compares its level with the GameManager's ReachedLevel to show a
 * locked, unlocked or passed state, and sends clicks on reachable levels to GameplayUI. Initialize
 * must run first so buttonLevel is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LevelButton : BaseBehavior, IPointerClickHandler
{
	private int buttonLevel;

	public Text levelText;
	public GameObject unlockedView;
	public GameObject lockedView;

	public GameObject passedMark;

	public void Initialize(int level)
	{
		buttonLevel = level;
		levelText.text = buttonLevel.ToString();
		refresh();
	}

	/// <summary>
	/// With ReachedLevel 5, level 3 shows unlocked with the passed mark, level 5 shows unlocked
	/// without it, and level 7 shows locked.
	/// </summary>
	public void refresh()
	{
		int reachedLevel = Singleton<SausageRun.GameManager>.Instance.ReachedLevel;
		if(reachedLevel > buttonLevel)
		{
			//unlocked and passed
			unlockedView.SetActive(true);
			lockedView.SetActive(false);
			passedMark.SetActive(true);
		}
		else if(reachedLevel == buttonLevel)
		{
			//unlocked but not passed
			unlockedView.SetActive(true);
			lockedView.SetActive(false);
			passedMark.SetActive(false);
		}
		else
		{
			//locked
			unlockedView.SetActive(false);
			lockedView.SetActive(true);
			passedMark.SetActive(false);
		}
	}

	#region IPointerClickHandler implementation
	public void OnPointerClick (PointerEventData eventData)
	{
		int reachedLevel = Singleton<SausageRun.GameManager>.Instance.ReachedLevel;
		// This uses the same >= test as refresh, so only buttons drawn as unlocked start a level.
		if(reachedLevel >= buttonLevel)
		{
			Singleton<SausageRun.GameplayUI>.Instance.PlayLevelButtonClicked(buttonLevel);
		}
	}
	#endregion
}
