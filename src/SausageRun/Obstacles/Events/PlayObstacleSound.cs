/*
 * Restarts an obstacle's sounds on request only when the player is near enough, and keeps all of
 * them muted while the player's fridge is active.
 */
using System.Collections.Generic;
using UnityEngine;


namespace SausageRun.Obstacles.Events
{
	public class PlayObstacleSound : MonoBehaviour 
	{
		public List<AudioSource> Targets;
		public float MinimumDistanceToPlay = 25f;

		public float PlayerDistance
		{
			get
			{
				return transform.position.x - Player.Instance.transform.position.x;
			}
		}
	

		public void Update()
		{
			for(int i = 0; i < Targets.Count; i++)
			{
				Targets[i].volume = Player.Instance.isFridgeActive ? 0f : 1f;
			}
		}

		public void PlayTargetSound(int target)
		{
			// PlayerDistance is obstacle x minus player x, so with the default 25 a distance of 30
			// is skipped and 20 plays, and a negative distance always plays; Stop before Play
			// restarts the clip, and an index outside Targets throws.
			if(PlayerDistance > MinimumDistanceToPlay)
			{
				return;
			}
			Targets[target].Stop();
			Targets[target].Play();
		}

		public void OnDisable()
		{
			for(int i = 0; i < Targets.Count; i++)
			{
				Targets[i].Stop();
			}
		}
	}
}
