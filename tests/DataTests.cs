/*
 * Tests of the tables that pick obstacle classes by roll and distance, and levels, themes and
 * segments by index or weight. The first and last cases build small tables of their own to check
 * the arithmetic. The others load the shipped assets and probe the edges: distance 0, int.MaxValue
 * and unknown ids.
 */
using System.Collections.Generic;
using SausageRun;
using SausageRun.Data;
using Xunit;

namespace Tests
{
    // The obstacle-class and level picking rules, on the shipped assets and on chances of their own.
    public class DataTests
    {
        [Fact]
        public void ChancesBecomeSortedCumulativeThresholds()
        {
            ObstacleClassPriority priority = new ObstacleClassPriority
            {
                Chances = new List<ObstacleClassPriority.RollTarget>
                {
                    new ObstacleClassPriority.RollTarget { ClassId = 0, Target = 50 },
                    new ObstacleClassPriority.RollTarget { ClassId = 1, Target = 20 },
                    new ObstacleClassPriority.RollTarget { ClassId = 2, Target = 30 },
                }
            };
            // The expected answers imply sorting by target and then running sums: class 1 to 20,
            // class 2 to 20 + 30 = 50, class 0 to 50 + 50 = 100. Rolls 0–19 give 1, 20–49 give 2
            // and 50 on give 0, even past 100.
            priority.Initialize();
            Assert.Equal(1, priority.FindClassId(19));
            Assert.Equal(2, priority.FindClassId(20));
            Assert.Equal(2, priority.FindClassId(49));
            Assert.Equal(0, priority.FindClassId(50));
            Assert.Equal(0, priority.FindClassId(150));
        }

        [Fact]
        public void TheShippedObstacleClassesPickByDistance()
        {
            World.Fresh();
            ObstacleClassData data = ObstacleClassData.Instance;
            data.Initialize();
            Assert.Same(data.Priorities[0], data.FindPriorityList(0));
            // A distance equal to the first list's MaximumDistance is expected to fall into the
            // second list, so each maximum is exclusive.
            Assert.Same(data.Priorities[1], data.FindPriorityList(data.Priorities[0].MaximumDistance));
            Assert.Same(data.Priorities[data.Priorities.Count - 1], data.FindPriorityList(int.MaxValue));
            // Every roll from 0 to 99 of every shipped list must name a class that has elements.
            foreach (ObstacleClassPriority p in data.Priorities)
                for (int roll = 0; roll < 100; roll++)
                    Assert.NotEmpty(data.GetClass(p.FindClassId(roll)).Elements);
            Assert.Null(data.GetClass(99));
        }

        [Fact]
        public void LevelsPickTheirEntryThemeAndSegments()
        {
            World.Fresh();
            LevelsData levels = UnityEngine.Resources.Load<LevelsData>("Data/LevelsData");
            levels.SetLevel(4);
            Assert.Equal(1, levels.CurrentLevel.startingLevel);
            levels.SetLevel(-1);
            Assert.Same(levels.levels[0], levels.CurrentLevel);
            // An index one past the end and an appended None entry are both expected to fall back
            // to Kitchen.
            Assert.Equal(ThemeType.Kitchen, levels.GetThemeOfLevel(levels.levelThemes.Count));
            levels.levelThemes.Add(ThemeType.None);
            Assert.Equal(ThemeType.Kitchen, levels.GetThemeOfLevel(levels.levelThemes.Count - 1));
            Assert.Null(levels.GetSegment(99));

            LevelData level = new LevelData { segments = new List<WeightedSegment> { new WeightedSegment(7, 3), new WeightedSegment(8, 5), new WeightedSegment(9, 2) } };
            Assert.Contains(level.SelectSegment(), new[] { 7, 8, 9 });
            // The weights are running sums of 3, 5 and 2: 3, 3 + 5 = 8, 8 + 2 = 10. They are read
            // after SelectSegment, so that call is expected to fill them.
            Assert.Equal(new[] { 3, 8, 10 }, level.segments.ConvertAll(s => s.AccumulatedWeight));
            SegmentData segment = levels.GetSegment(levels.segments[0].Id);
            Assert.Contains(segment.GetRandom(), segment.obstacles);
        }
    }
}
