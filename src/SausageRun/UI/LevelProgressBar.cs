/*
 * Shows the current and next level numbers and fills the bar from GameManager.CurrentProgress
 * every frame. The fill is reset to 0 on enable, and the labels are rewritten only when
 * CurrentLevel changes; for example, level 4 shows 4 and 5.
 */
using UnityEngine;
using UnityEngine.UI;
using SausageRun;

namespace SausageRun.UI
{
    public class LevelProgressBar : MonoBehaviour
    {
        public Text textFrom, textTo;
        public Image progress;

        int currentLevel;
        
        void OnEnable()
        {
            UpdateLevelTexts();
            progress.fillAmount = 0;
        }

        void UpdateLevelTexts()
        {
            currentLevel = GameManager.Instance.CurrentLevel;
            textFrom.text = currentLevel.ToString();
            textTo.text = (currentLevel + 1).ToString();
        }

        void Update()
        {
            if (currentLevel != GameManager.Instance.CurrentLevel)
            {
                UpdateLevelTexts();
            }
            progress.fillAmount = GameManager.Instance.CurrentProgress;
        }
    }
}
