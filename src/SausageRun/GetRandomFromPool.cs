using System.Linq;
using UnityEngine;

namespace SausageRun
{
	public static class GetRandomFromPool
	{
		/// <summary>
		/// Performs the process of randomly selecting element from given array pool.
		/// </summary>
		/// <param name="pool">Pool.</param>
		/// <param name="position">Position.</param>
		/// <param name="retain_y">If set to <c>true</c> retain y.</param>
		public static ObstacleParent Perform(ObstacleParent[] pool, Vector3 position, bool retain_y = true)
		{
			for (int i = 0; i < pool.Length; i++)
			{
				if (pool[i].gameObject.activeInHierarchy) continue;
				// With retain_y false, the element keeps its current y and z is set to 0. With
				// retain_y true, the given position is used as it is.
				pool[i].transform.position = retain_y ? position : new Vector3(position.x, pool[i].transform.position.y, 0f);
				pool[i].gameObject.SetActiveCustom(true);
				return pool[i];
			}
			return null;
		}
	}
}
