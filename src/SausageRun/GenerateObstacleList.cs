/*
 * Picks a sink obstacle type at random from a fixed list that is built anew on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SausageRun
{
	public static class GenerateObstacleList
	{
		/// <summary>
		/// Randoms the sink.
		/// </summary>
		/// <returns>The sink.</returns>
		public static ObstacleType RandomSink()
		{
			List<ObstacleType> sinks = SinkList();
			// Unity's integer Range excludes its upper bound, so indices 0 to 3 are equally
			// likely.
			return sinks[UnityEngine.Random.Range(0, sinks.Count)];
		}

		public static List<ObstacleType> SinkList()
		{
			return new List<ObstacleType>
			{
				ObstacleType.Sink3,
				ObstacleType.Sink4,
				ObstacleType.Sink5,
				ObstacleType.Sink6,
			};
		}
	}
}
