/*
 * Tracks an obstacle as the player runs past it and places coins and power-ups on its preset
 * slots. activate resets the state and snapshots the slot positions. Update then speeds up the
 * player once the player passes the obstacle, records a pass in the statistics after a further
 * type-dependent distance, and deactivates the object further on. Spawned items are kept so
 * OnDisable can despawn them, and knife obstacles get an FMOD loop that follows the transform.
 */
using System.Collections.Generic;
using UnityEngine;
using SausageRun;
using DarkTonic.CoreGameKit;
using FMODUnity;
using FMOD.Studio;

public class ObstacleParent : BaseBehavior
{
	public SausageRun.ObstacleType type;
	public Transform[] coinsSlots;
	public Transform[] powerUpSlots;
	/// <summary>
	/// Everything spawned on this obstacle since the last activate; OnDisable despawns those still
	/// active.
	/// </summary>
	private List<Transform> items = new List<Transform>();

	public float length;
	public float AddedDistance;
	public float distanceToDeactivate = 45;

	private EventInstance _audioLoop;

	/// <summary>
	/// World positions of slots not yet used since the last activate; the spawn methods remove the
	/// slot they use.
	/// </summary>
	private List<Vector3> coinList = new List<Vector3>();
	private List<Vector3> powerUpList = new List<Vector3>();
	private bool _active;
	public bool UseFMODLoop = true;

	private bool _player_passed;
	private float _passed_distance;
	private bool _impression_logged;

	void Update()
	{
		// Runs once per activation: _active is cleared on the first frame the player is ahead, so
		// the speed increase and camera tween happen once.
		if (_active) {
			if (transform.position.x < Player.Instance.transform.position.x) {
				_active = false;
				Player.Instance.increaseVelocity();
				CameraManager.Instance.TweenCameraOrthoSizeWithRespectToPlayerSpeed();
			}
		}

		if (_audioLoop != null) {
			_audioLoop.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
		}

		if(!_player_passed)
		{
			// Counted once per activation, only after the player is _passed_distance beyond the
			// obstacle, for example 20 units for a double saw.
			if(transform.position.x < Player.Instance.transform.position.x - _passed_distance)
			{
				_player_passed = true;
				GameStatistics.IncrementObstaclePassed(type);
				GameStatistics.UpdateRanThroughInRow ();//UPDATE THE USER RUN THROUGH IN ROW
			}
		}

		// Default is 45 units behind the player.
		if (transform.position.x < Player.Instance.transform.position.x - distanceToDeactivate) {
			gameObject.SetActiveCustom (false);
		}
	}

	void OnDisable()
	{
		if (_audioLoop != null) {
			_audioLoop.stop (FMOD.Studio.STOP_MODE.IMMEDIATE);
		}

		// Null entries and items no longer active are skipped.
		for (int i = 0; i < items.Count; i++) {
			if (items [i] != null && items [i].gameObject.activeInHierarchy) {
				PoolBoss.Despawn (items [i]);
			}
		}
	}

	public void activate()
	{
		_active = true;

		_player_passed = false;
		_impression_logged = false;
		_passed_distance = SelectPassedDistance();

		// Lists are refilled from the slots' current world positions on every activation.
		items.Clear ();
		coinList.Clear ();
		powerUpList.Clear ();

		for (int i = 0; i < coinsSlots.Length; i++) {
			coinList.Add(coinsSlots[i].position);
		}

		for (int i = 0; i < powerUpSlots.Length; i++) {
			powerUpList.Add(powerUpSlots[i].position);
		}

		// The knife loop is created once, only for RotatingKnives and Slicer; for other types the
		// method returns before starting anything.
		if (_audioLoop == null) {
			switch (type) {
			case SausageRun.ObstacleType.RotatingKnives:
			case SausageRun.ObstacleType.Slicer:
				if (AudioManager.Instance != null && UseFMODLoop) {
					_audioLoop = AudioManager.Instance.createKnifeLoop (transform);
				}
				break;
			}
		}
		if (_audioLoop == null)
            return;
		_audioLoop.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
		_audioLoop.start ();
	}

	/// <summary>
	/// Extra distance beyond the obstacle before a pass counts: 20 for double obstacles, 30 for
	/// triple ones, 15 otherwise.
	/// </summary>
	private float SelectPassedDistance()
	{
		switch (type)
		{
			case ObstacleType.DoubleVerticalSaw:
			case ObstacleType.Hammer:
			case ObstacleType.InvertedDoubleVerticalSaw:
			case ObstacleType.DoubleBurner:
			case ObstacleType.DoubleGuillotine:
				return 20f;
			case ObstacleType.TripleBurner:
			case ObstacleType.TripleGuillotine:
				return 30f;
			default:
				return 15f;
		}
	}

	/// <summary>
	/// Returns the coin's x position, or 0 in tutorial mode or when no slot is left.
	/// </summary>
	public float spawnCoin(Transform prefab, float height) {

		float xPos = 0;

		if(UserState.isTutorialEnabled) {
			
			// In the tutorial the coin goes 5.5 units ahead of the obstacle and the slots are
			// ignored.
			items.Add (PoolBoss.SpawnInPool (prefab,new Vector3(transform.position.x + 5.5f,height, 0), Quaternion.identity));

		} else {
			if (coinList.Count > 0) {
				Vector3 pos = Vector3.zero;
				pos = coinList [BetterRandom.between (0, coinList.Count - 1)];
				// Removing the chosen position means the next coin gets a different slot; its y is
				// replaced by the requested height.
				coinList.Remove (pos);
				pos.y = height;

				xPos = pos.x;
				items.Add (PoolBoss.SpawnInPool (prefab, pos, Quaternion.identity));
			}
		}

		return xPos;
	}

	/// <summary>
	/// Same slot logic as spawnCoin using the power-up slots; returns 0 when none remain.
	/// </summary>
	public float spawnPowerUp(Transform prefab, float height) {
		float xPos = 0;
		if (powerUpList.Count > 0) {
			Vector3 pos = Vector3.zero;
			pos = powerUpList [BetterRandom.between (0, powerUpList.Count - 1)];
			powerUpList.Remove (pos);
			pos.y = height;

			xPos = pos.x;
			items.Add (PoolBoss.SpawnInPool (prefab, pos, Quaternion.identity));
		}

		return xPos;
	}
}
