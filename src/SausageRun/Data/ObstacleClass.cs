/*
 * Groups obstacle types under an id and picks one uniformly at random; an empty Elements list
 * makes GetRandom throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SausageRun.Data
{
    [Serializable]
    public class ObstacleClass
    {
        public int Id;
        public List<ObstacleType> Elements;

        public ObstacleType GetRandom()
        {
            var rand = UnityEngine.Random.Range(0, Elements.Count);
            return Elements[rand];
        }
    }
}
