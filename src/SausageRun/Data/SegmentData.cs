/*
 * Defines obstacle segments that pick a random obstacle, and weighted references to them that
 * LevelData uses to select segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SausageRun.Data
{
    [Serializable]
    public class SegmentData
    {
        public int Id;
        public List<ObstacleType> obstacles;

        public ObstacleType GetRandom()
        {
            var index = UnityEngine.Random.Range(0, obstacles.Count);
            return obstacles[index];
        }
    }

    [Serializable]
    public class WeightedSegment
    {
        public int segmentId;
        public int weight;
        private int accummulatedWeight;

        public int AccumulatedWeight { get { return accummulatedWeight; } }

        public WeightedSegment(int _segementId, int _chance)
        {
            segmentId = _segementId;
            weight = _chance;
        }


        /// <summary>
        /// Receives the running total after this segment's weight is added. That total becomes the
        /// exclusive upper bound of its roll range in LevelData.SelectSegment.
        /// </summary>
        public void AccumulateWeight(int runningTotal)
        {
            accummulatedWeight = runningTotal;
        }
    }
}
