/*
 * Moves the camera rig after the player with SmoothDamp, shakes a child pivot with LeanTween, and
 * tweens the orthographic size as the player's run speed changes. One _freeze flag stops both
 * following and shaking; FreezeShake and ToggleFreeze set it, and ThawShake and ToggleFreeze clear
 * it. Start snaps the rig to the player.
 */
using SausageRun.Data;
using SausageRun.Settings;
using UnityEngine;

namespace SausageRun
{
	public class CameraManager : Singleton<CameraManager>
	{
		public float dampTime;
		public GameObject cameraPivot;
		public AspectRatio mainCamera;
		public GameObject freezeParticles;
		
		private bool _freeze;
		private Vector3 velocity;
		private Vector3 deathPosition;

		public void FreezeShake()
		{
			_freeze = true;
			LeanTween.cancel(cameraPivot);
		}

		public void ThawShake()
		{
			_freeze = false;
		}

		public void Start()
		{
			reset();
		}

		public void ToggleFreeze(bool freeze)
		{
			_freeze = freeze;
		}

		public void FollowPlayer(float offset)
		{
			if(_freeze) {
				return;
			}
			
			if(!Player.Instance.isAlive){
				return;
			}

			if(deathPosition != Vector3.zero){
				deathPosition = Vector3.zero;
			}

			Vector3 destination = Player.Instance.transform.position;
			// The target never goes below y = -9, so the camera stops following a player who falls
			// further.
			destination.y = Mathf.Max(destination.y, -9f);

			float cameraOffset = offset;
			// An offset of 0 means three quarters of the half view width: size 5 and aspect 1.6
			// place the camera 5 × 1.6 × 3 / 4 = 6 units ahead.
			if (cameraOffset == 0)
			{
				cameraOffset = Camera.main.orthographicSize * Camera.main.aspect * 3 / 4;
			}
			
			transform.position = Vector3.SmoothDamp(transform.position, destination + Vector3.right * cameraOffset, ref velocity, dampTime, float.MaxValue, Time.deltaTime);
		}

		public void shake()
		{
			if(_freeze)
				return;

			LeanTween.cancel(cameraPivot);
			// The pivot drops from local y 5 to 4.3 over 0.15 s with a bounce; earlier tweens are
			// cancelled so shakes do not stack.
			LeanTween.moveLocalY(cameraPivot, 4.3f, 0.15f).setFrom(5f).setEaseOutBounce();
		}

		public void reset()
		{
			deathPosition = Vector3.zero;
			transform.position = Player.Instance.transform.position;
		}

		public void ResetToStartPos()
		{
			deathPosition = Vector3.zero;
			transform.position = Player.Instance.startPos;
		}


		/// <summary>
		/// Clones the template under the camera with the template's local pose, so the particles
		/// move with the camera.
		/// </summary>
		public ParticleSystem createFreezeParticles(){
			GameObject particles = Instantiate(this.freezeParticles);
			particles.transform.parent = transform;
			particles.transform.localPosition = this.freezeParticles.transform.localPosition;
			particles.transform.localRotation = this.freezeParticles.transform.localRotation;

			return particles.GetComponent<ParticleSystem> ();
		}

		public void TweenCameraOrthoSizeWithRespectToPlayerSpeed()
		{
			// Calculate new value
			GameStatistics.CurrentZoomPercentage = (int)((CalculateZoomPercentageFromSpeed(Player.Instance.RunSpeedCurrent) + 1.0f) * 100);
			// Both statistics store 100 plus the percentage, truncated: a speed 20% over base
			// gives 120.
			GameStatistics.CurrentSpeedPercentage = (int)((CalculateSpeedPercentage(Player.Instance.RunSpeedCurrent) + 1.0f) * 100);
			var newValue = CalculateCameraOrthoSizeFromSpeed(Player.Instance.RunSpeedCurrent);
			
			// Tween
			LeanTween.value(
				mainCamera.gameObject, (val) => { mainCamera.size = val; }, 
				mainCamera.size, newValue, 0.6f)
				.setEaseOutQuad();
		}

		private float CalculateSpeedPercentage(float speed)
		{
			float minValue = Player.Instance.character.fastSpeed.baseSpeed;
			// Reads Player.Instance.RunSpeedCurrent rather than the speed argument; speed 12 over
			// a base of 10 gives 0.2, and any speed below base gives a negative value.
			return (Player.Instance.RunSpeedCurrent / minValue) - 1.0f;
		}
		
		private float CalculateZoomPercentageFromSpeed(float speed)
		{
			// Calculate
			var speedPercentage = CalculateSpeedPercentage(speed);
			// A speed percentage of 0.2 with a zoom-out factor of 0.5 gives 0.1; only the upper
			// end is capped.
			var zoomPercentage = speedPercentage * SausageData.Instance.CameraZoomOutFactor;
			
			// Clamp 
			return Mathf.Min(zoomPercentage, SausageData.Instance.MaxZoomOutPercentage);
		}

		private float CalculateCameraOrthoSizeFromSpeed(float speed)
		{
			var zoomPercentage = CalculateZoomPercentageFromSpeed(speed);
			// An initial zoom of 5 with a zoom percentage of 0.1 gives an orthographic size of
			// 5.5.
			return GameSettings.Instance.CameraSettings.initialZoom * (zoomPercentage + 1.0f);
		}
	}
}
