/*
 * Describes one level configuration and picks its segments at random, weighted by each
 * WeightedSegment's weight. On first use SelectSegment builds running totals through SetWeights,
 * then returns the first segment whose running total exceeds a random roll.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SausageRun.Data
{
    [System.Serializable]
    public class LevelData
    {
        public string id;
        public int startingLevel;
        public int length;
        public int startSpeedModifier;
        public List<WeightedSegment> segments;

        private int totalWeight;
        public bool isRushed;

        public int SelectSegment()
        {
            if (totalWeight == 0)
            {
                SetWeights();
            }

            // Range with int arguments excludes the maximum. With weights 3, 5 and 2 the totals
            // are 3, 8 and 10, so rolls 0-2, 3-7 and 8-9 pick the three segments.
            var rand = UnityEngine.Random.Range(0, totalWeight);
            foreach (var segment in segments)
            {
                if (rand < segment.AccumulatedWeight)
                {
                    return segment.segmentId;
                }
            }

            return segments.Last().segmentId;
        }

        public void SetWeights()
        {
            foreach(var segment in segments)
            {
                totalWeight += segment.weight;
                segment.AccumulateWeight(totalWeight);
            }
        }
    }
}
