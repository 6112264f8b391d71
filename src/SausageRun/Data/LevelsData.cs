/*
 * Scriptable asset holding all level configurations, segment definitions and a per-level theme
 * list. SetLevel must run before GetSegment(), which delegates to the chosen LevelData and would
 * hit a null currentLevel otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = System.Object;

namespace SausageRun.Data
{
    [CreateAssetMenu(fileName = "LevelsData", menuName = "Create/LevelsData", order = 1)]
    public class LevelsData : ScriptableObject
    {
        public int totalLevels = 100;
        public List<SegmentData> segments;
        public List<LevelData> levels;
        public List<ThemeType> levelThemes = new List<ThemeType>();

        private LevelData currentLevel;
        public LevelData CurrentLevel { get { return currentLevel;} }

        public int GetSegment()
        {
            return currentLevel.SelectSegment();
        }

        public void SetLevel(int wantedLevel)
        {
            // Picks the entry with the largest startingLevel not above wantedLevel. With starts 0,
            // 10 and 25 and wantedLevel 12, it picks 10. If every start is higher, it falls back
            // to the first entry.
            currentLevel = levels.Where(l => l.startingLevel <= wantedLevel).OrderByDescending(l => l.startingLevel).FirstOrDefault();
            if (currentLevel == null)
            {
                currentLevel = levels.First();
            }
        }

        public SegmentData GetSegment(int segmentId)
        {
            // Returns null when no segment has the id.
            return segments.FirstOrDefault(s => s.Id == segmentId);
        }

        public ThemeType GetThemeOfLevel(int level)
        {
            // level is a zero-based index. With three themes, level 3 is out of range and gets
            // Kitchen, as does any None entry.
            if (levelThemes.Count < level + 1)
            {
                return ThemeType.Kitchen;
            }
            var theme = levelThemes.ElementAt(level);
            return theme == ThemeType.None ? ThemeType.Kitchen : theme;
        }
    }

    [Serializable]
    public class LevelTheme
    {
        public int index;
        public string theme;
    }
}
