/*
 * Activates every target for any non-zero value and deactivates them all for zero.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun.Obstacles.Events
{	
	public class ToggleEntities: MonoBehaviour
	{
		public List<GameObject> Targets;
		
		public void Toggle(int value)
		{
			Targets.SetActiveCustom(value != 0);
		}    
	}
}
