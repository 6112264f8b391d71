/*
 * Spawns hammer impact particles at Tip, shakes the camera and plays Audio only if it has a clip
 * assigned.
 */
using UnityEngine;


namespace SausageRun.Obstacles.Events
{	
	public class HammerHitsGround : MonoBehaviour
	{
		public Transform Tip;
		public AudioSource Audio;
		
		public void HandleHitGround()
		{
			ParticleManager.Instance.playHammerImpact(Tip.position);
			CameraManager.Instance.shake();
			if(Audio.clip != null)
			{
				Audio.Play();
			}
		}
	}
}
