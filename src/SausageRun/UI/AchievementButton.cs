/*
 * Holds the parts of one achievement row, and its two display properties return the current Text
 * from each label's TextDisplayPack, which AchievementsPopup writes through.
 */
using SausageRun.Runtime;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun.UI
{
	public class AchievementButton : MonoBehaviour
	{
		public Text SkinName;
		public Text AchievementText;
		public Text CounterText;
		public RectTransform Bar;
		public Image Icon;

		public Text SkinNameDisplay { get { return SkinName.GetComponent<TextDisplayPack>().GetCurrent(); } }
		public Text AchievementTextDisplay { get { return AchievementText.GetComponent<TextDisplayPack>().GetCurrent(); } }
	}
}
