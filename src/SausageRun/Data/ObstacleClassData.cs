/*
 * Maps a travelled distance to an obstacle class chosen by weighted chance. ObstacleClassData is
 * loaded once from Resources and finds the first ObstacleClassPriority whose MaximumDistance
 * exceeds the distance. That priority turns a roll into a class id through its cumulative Rolls,
 * and GetClass looks the class up by id. Initialize must run before FindClassId, because Rolls is
 * built only there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SausageRun.Data
{
    [Serializable]
    public class ObstacleClassPriority : IComparable
    {
        [Serializable]
        public class RollTarget : IComparable
        {
            public int ClassId;
            public int Target;

            public int CompareTo(object input)
            {
                var other = (RollTarget)input;
                return Target.CompareTo(other.Target);
            }
        }
        public int MaximumDistance;
        public List<RollTarget> Chances;

        [HideInInspector]
        public List<RollTarget> Rolls;

        /// <summary>
        /// Returns the class of the first cumulative target above roll, and the last class for
        /// rolls at or past the final target.
        /// </summary>
        public int FindClassId(int roll)
        {
            for (int i = 0; i < Rolls.Count; i++)
            {
                var target = Rolls[i];
                if (roll < target.Target)
                {
                    return target.ClassId;
                }
            }
            return Rolls.Last().ClassId;
        }

        public void Initialize()
        {
            Rolls = new List<RollTarget>(Chances.Count);
            // Sorts a copy by Target ascending, so the Chances list keeps its order. Chances 50,
            // 20 and 30 become targets 20, 50 and 100, and a roll of 35 picks the class whose
            // chance was 30.
            var sorted = Chances.ToList();
            sorted.Sort();

            var current = 0;
            foreach (var chance in sorted)
            {
                var next = new RollTarget {ClassId = chance.ClassId, Target = current + chance.Target};
                Rolls.Add(next);

                current = next.Target;
            }
        }

        public int CompareTo(object input)
        {
            var other = (ObstacleClassPriority)input;
            return MaximumDistance.CompareTo(other.MaximumDistance);
        }
    }

    public class ObstacleClassData : ScriptableObject
    {
        public static ObstacleClassData Instance { get { return GetInstance(); } }

        public List<ObstacleClass> Classes;
        public List<ObstacleClassPriority> Priorities;

        public ObstacleClassPriority FindPriorityList(int distance)
        {
            // Walks Priorities in stored order, not sorted by MaximumDistance, so the list must
            // run from nearest to farthest for the ranges to hold.
            for(int i = 0; i < Priorities.Count; i++)
            {
                var priority = Priorities[i];
                if(distance < priority.MaximumDistance)
                {
                    return priority;
                }
            }
            return Priorities.Last();
        }

        public void Initialize()
        {
            foreach (var priority in Priorities)
            {
                priority.Initialize();
            }
        }

        public ObstacleClass GetClass(int class_id)
        {
            return Classes.FirstOrDefault(element => element.Id == class_id);
        }

        private static ObstacleClassData _instance = null;

        static ObstacleClassData GetInstance()
        {
            if (_instance != null)
            {
                return _instance;
            }
            // A failed load stores null, so the next access tries loading again.
            return _instance = Resources.Load<ObstacleClassData>("Data/ObstacleClassData");
        }
    }
}
