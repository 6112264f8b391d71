/*
 * Drives an obstacle of two saws that rise and fall between local heights 1.5 and 1.5 + size, with
 * a looping sound that goes quiet when the player is far away. OnEnable reads tuning from the
 * player's character data, resets the timers and places both saws. Update then advances the
 * per-saw motion and pause timers, and FixedUpdate turns those timers into saw positions on a sine
 * wave. For types other than the two double-saw variants, FixedUpdate starts the coroutines in
 * hit01 and hit02 instead. Each time saw01 turns at the top or the bottom, the FMOD "switch"
 * parameter is tweened to the other of 0 and 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SausageRun;
using MovementEffects;
using FMOD.Studio;
using FMODUnity;
using Project.Scripts.Utils.Extensions;

public class DoubleSaw : ObstacleBase
{
	public GameObject saw01;
	public GameObject saw02;
	public AudioSource LoopingAudio;
	private bool isAnimating;
    private bool isAnimating2;
	private float size;
	private float loopDuration;
	/// <summary>
	/// Phase head start given to saw01 over saw02, and on the coroutine path the delay before
	/// saw02's coroutine may start.
	/// </summary>
	private float loopOffset;
	private float waitDuration;
	/// <summary>
	/// Created once in OnEnable for saw types and stopped on disable, so each later enable restarts
	/// the same instance; only OnDestroy releases it.
	/// </summary>
	private EventInstance audioLoop;
	/// <summary>
	/// -1 while saw01 is expected to reach the top next and 1 while it is expected to reach the
	/// bottom; FixedUpdate flips it at each turnaround.
	/// </summary>
	private int direction;

	private float start;
	private float end;
	private float waitTimer;
	/// <summary>
	/// Sine phase of each saw; it keeps growing and is only reset in OnEnable, so the position
	/// repeats every 2 * loopDuration.
	/// </summary>
	private float move01Timer;
	private float move02Timer;
	/// <summary>
	/// Time moved in the current cycle; when it reaches 2 * loopDuration it resets to 0 and the saw
	/// pauses for waitDuration.
	/// </summary>
	private float move01Timer2;
	private float move02Timer2;
	private float wait01Timer;
	private float wait02Timer;

	private Rigidbody2D rb01;
	private Rigidbody2D rb02;
	public bool UseFMODLoop = true;
	
	/// <summary>
	/// Volume read in Awake and restored whenever the player is near enough.
	/// </summary>
	private float _original_volume;

	/// <summary>
	/// Horizontal distance only, used for the volume cutoff; the activation checks use full 3D
	/// distance.
	/// </summary>
	public float PlayerDistance => Mathf.Abs(transform.position.x - Player.Instance.transform.position.x);
	
	public override void Initialize() {
		LoopingAudio.PlaySound();
	}
	
	protected override void Awake() {
		base.Awake();
		_original_volume = LoopingAudio.GetVolume();
		// Rigidbodies are cached because FixedUpdate moves the saws through MovePosition.
		rb01 = saw01.GetComponent<Rigidbody2D> ();
		rb02 = saw02.GetComponent<Rigidbody2D> ();
	}

	void Update() {
		// Muted while the fridge is active or while the player is more than 25 units away
		// horizontally.
		var volume = Player.Instance.isFridgeActive ? 0:
			             PlayerDistance > 25 ? 0 : _original_volume ;
		LoopingAudio.SetVolume (volume);
		// Timers advance only while the player is within distanceToActivate and the fridge is off,
		// so the saws hold their phase otherwise.
		if (Vector3.Distance (transform.position, Player.Instance.transform.position) < distanceToActivate && !Player.Instance.isFridgeActive) {

			if (wait01Timer > 0) {
				wait01Timer -= Time.deltaTime;
			}

			if (wait02Timer > 0) {
				wait02Timer -= Time.deltaTime;
			}
		
			if (wait01Timer <= 0) {
				move01Timer += Time.deltaTime;
				move01Timer2 += Time.deltaTime;

				// A full cycle is 2 * loopDuration, one sine period; the starting counter values
				// set in OnEnable decide where in that period the pause falls.
				if (move01Timer2 >= 2f * loopDuration) {
					move01Timer2 = 0;
					wait01Timer = waitDuration;
				}
			}

			if (wait02Timer <= 0) {
				move02Timer += Time.deltaTime;
				move02Timer2 += Time.deltaTime;

				if (move02Timer2 >= 2f * loopDuration) {
					move02Timer2 = 0;
					wait02Timer = waitDuration;
				}
			}
		}
	}


	void FixedUpdate() {

		// Unlike Update, this check ignores the fridge, so positions keep being applied while the
		// timers are frozen.
		if (Vector3.Distance (transform.position, Player.Instance.transform.position) < distanceToActivate) {

			if (audioLoop != null) {
				audioLoop.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
			}
		
			switch (type) {

			case ObstacleType.DoubleVerticalSaw:
				// Height is 1.5 + size/2 + size/2 * sin(t * PI / loopDuration): with size 4 it
				// runs from 1.5 to 5.5 and repeats every 2 * loopDuration.
				rb01.MovePosition (transform.position + Vector3.up * (1.5f + 0.5f * size + 0.5f * size * Mathf.Sin (move01Timer * Mathf.PI / loopDuration)));
				rb02.MovePosition (transform.position + Vector3.up * (1.5f + 0.5f * size + 0.5f * size * Mathf.Sin (move02Timer * Mathf.PI / loopDuration)));
				break;
			
			case ObstacleType.InvertedDoubleVerticalSaw:
				// Same range with the sine negated, so from phase 0 the saw moves down first.
				rb01.MovePosition (transform.position + Vector3.up * (1.5f + 0.5f * size - 0.5f * size * Mathf.Sin (move01Timer * Mathf.PI / loopDuration)));
				rb02.MovePosition (transform.position + Vector3.up * (1.5f + 0.5f * size - 0.5f * size * Mathf.Sin (move02Timer * Mathf.PI / loopDuration)));
				break;
			
			default:
				// Both coroutines are started from here; saw02's is held back until waitTimer,
				// which starts at loopOffset, has counted down.
				hit01 ();
				if (waitTimer <= 0) {
					hit02 ();
				} else {
					waitTimer -= Time.deltaTime;
				}
				break;
			}

			// When saw01 reaches the bottom (below 1.6) or the top (within 0.1 of 1.5 + size), the
			// "switch" parameter is tweened between 0 and 1.
			if (direction > 0) {
				if (saw01.transform.localPosition.y < 1.6f) {
					direction = -1;
					// After tweening from start to end the pair is swapped, so the turnarounds
					// alternate: the first top tweens 0 to 1 and the next bottom tweens 1 to 0.
					LeanTween.value (saw01.gameObject, setSwitch, start, end, 0.1f).setEaseOutQuad ();
					start = start == 0 ? 1 : 0;
					end = end == 0 ? 1 : 0;
				}
			} else {
				if (saw01.transform.localPosition.y > 1.5f + size - 0.1f) {
					direction = 1;
					LeanTween.value (saw01.gameObject, setSwitch, start, end, 0.1f).setEaseOutQuad ();
					start = start == 0 ? 1 : 0;
					end = end == 0 ? 1 : 0;
				}
			}
		}
	}

	void OnEnable() {
		isAnimating = false;
        isAnimating2 = false;
		killCoroutines ();
		
		// Tuning is reread on every enable; size comes from the single vertical saw's length, not
		// the double saw's data.
		distanceToActivate = Player.Instance.character.doubleVerticalSaw.distanceToActivate;
		loopDuration = Player.Instance.character.doubleVerticalSaw.loopDuration;
		loopOffset = Player.Instance.character.doubleVerticalSaw.loopOffset;
		waitDuration = Player.Instance.character.doubleVerticalSaw.waitDuration;

		transform.localPosition = Vector3.up * (1.5f + Player.Instance.character.doubleVerticalSaw.height);

		size = Player.Instance.character.verticalSaw.length;

		// Pending tweens are cancelled first so none of them overwrites the positions set here.
		LeanTween.cancel (saw01.gameObject);
		// Mid-range start, replaced below by the sine position for the two double-saw types.
		saw01.transform.localPosition = new Vector3 (0, 1.5f + size * 0.5f, 0);
		LeanTween.cancel (saw02.gameObject);
		saw02.transform.localPosition = new Vector3 (5.2f, 1.5f + size * 0.5f, 0);

		direction = -1;
		start = 0;
		end = 1;
		waitTimer = loopOffset;

		// saw01 starts loopOffset ahead in phase and saw02 at phase 0, while both wait timers
		// start at zero so both saws move at once.
		move01Timer = loopOffset;
		move02Timer = 0;

		wait01Timer = 0f;
		wait02Timer = 0f;

		switch (type) {
		case ObstacleType.DoubleVerticalSaw:
			// Chosen so the first pause is at the top: after 2L - (1.5L + loopOffset) seconds of
			// movement, where L is loopDuration, move01Timer is 0.5L and the sine is 1.
			move01Timer2 = 1.5f * loopDuration + loopOffset;
			move02Timer2 = 1.5f * loopDuration;

			saw01.transform.localPosition = Vector2.up * (1.5f + 0.5f * size + 0.5f * size * Mathf.Sin (move01Timer * Mathf.PI / loopDuration));
			saw02.transform.localPosition = Vector2.right * 5.2f + Vector2.up * (1.5f + 0.5f * size + 0.5f * size * Mathf.Sin (move02Timer * Mathf.PI / loopDuration));
			break;

		case ObstacleType.InvertedDoubleVerticalSaw:
			// Here the first pause comes after 1.5L - loopOffset seconds, with move01Timer at 1.5L
			// where the sine is -1, also the top.
			move01Timer2 = 0.5f * loopDuration + loopOffset;
			move02Timer2 = 0.5f * loopDuration;

			saw01.transform.localPosition = Vector2.up * (1.5f + 0.5f * size - 0.5f * size * Mathf.Sin (move01Timer * Mathf.PI / loopDuration));
			saw02.transform.localPosition = Vector2.right * 5.2f + Vector2.up * (1.5f + 0.5f * size - 0.5f * size * Mathf.Sin (move02Timer * Mathf.PI / loopDuration));
			break;
		}

		if (audioLoop == null && UseFMODLoop) {
			switch (type) {

			case ObstacleType.VerticalSaw:
			case ObstacleType.DoubleVerticalSaw:
			case ObstacleType.InvertedVerticalSaw:
			case ObstacleType.InvertedDoubleVerticalSaw:
				if (AudioManager.Instance != null) {
					audioLoop = AudioManager.Instance.createSawLoop (transform);
				}
				break;
			}
		}
		if (audioLoop != null) {
			audioLoop.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
			audioLoop.start ();
			// start was reset to 0 above, matching direction -1 with saw01 heading for the top.
			setSwitch (start);
		}
	}

	void OnDisable() {
		killCoroutines ();
		isAnimating = false;
        isAnimating2 = false;
		LeanTween.cancel (saw01.gameObject);
		LeanTween.cancel (saw02.gameObject);

		if (audioLoop != null) {
			audioLoop.stop (FMOD.Studio.STOP_MODE.IMMEDIATE);
		}
	}

	void OnDestroy() {
		killCoroutines ();
		isAnimating = false;
        isAnimating2 = false;
		LeanTween.cancel (saw01.gameObject);
		LeanTween.cancel (saw02.gameObject);
		if (audioLoop != null) audioLoop.release ();
	}
	
	/// <summary>
	/// isAnimating allows at most one running coroutine per saw even though FixedUpdate calls this
	/// every step; nothing starts while the fridge is active.
	/// </summary>
	void hit01() {
		if (!isAnimating && !Player.Instance.isFridgeActive) { 
			Timing.RunCoroutine (_hit01 (), Segment.FixedUpdate, guid);
		}
	}

	/// <summary>
	/// For DoubleVerticalSaw: middle to top over L/2, hold waitDuration, down to 1.5 over L, back
	/// to the middle over L/2, totalling 2L + waitDuration. The inverted type goes down first and
	/// holds at the top; each wait equals its tween length so the next tween starts after the
	/// previous one ends.
	/// </summary>
	IEnumerator<float> _hit01() {
        isAnimating = true;
		switch (type) {

		case ObstacleType.DoubleVerticalSaw:
			LeanTween.moveLocalY (saw01.gameObject, 1.5f + size, loopDuration * 0.5f).setEaseOutSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			if (waitDuration > 0) yield return Timing.WaitForSeconds (waitDuration);
			LeanTween.moveLocalY (saw01.gameObject, 1.5f, loopDuration).setEaseInOutSine ();
			yield return Timing.WaitForSeconds (loopDuration);
			LeanTween.moveLocalY (saw01.gameObject, 1.5f + size * 0.5f, loopDuration * 0.5f).setEaseInSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			break;

		case ObstacleType.InvertedDoubleVerticalSaw:
			LeanTween.moveLocalY (saw01.gameObject, 1.5f, loopDuration * 0.5f).setEaseOutSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			LeanTween.moveLocalY (saw01.gameObject, 1.5f + size, loopDuration).setEaseInOutSine ();
			yield return Timing.WaitForSeconds (loopDuration);
			if (waitDuration > 0) yield return Timing.WaitForSeconds (waitDuration);
			LeanTween.moveLocalY (saw01.gameObject, 1.5f + size * 0.5f, loopDuration * 0.5f).setEaseInSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			break;
		}
        isAnimating = false;
	}

	void hit02() {
		// Same guard as hit01, with saw02's own flag.
		if (!isAnimating2 && !Player.Instance.isFridgeActive) { 
			Timing.RunCoroutine (_hit02 (), Segment.FixedUpdate, guid);
		}
	}

	/// <summary>
	/// Same sequence as _hit01 applied to saw02.
	/// </summary>
	IEnumerator<float> _hit02() {
        isAnimating2 = true;
		switch (type) {
		
		case ObstacleType.DoubleVerticalSaw:
			LeanTween.moveLocalY (saw02.gameObject, 1.5f + size, loopDuration * 0.5f).setEaseOutSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			if (waitDuration > 0) yield return Timing.WaitForSeconds (waitDuration);
			LeanTween.moveLocalY (saw02.gameObject, 1.5f, loopDuration).setEaseInOutSine ();
			yield return Timing.WaitForSeconds (loopDuration);
			LeanTween.moveLocalY (saw02.gameObject, 1.5f + size * 0.5f, loopDuration * 0.5f).setEaseInSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			break;

		case ObstacleType.InvertedDoubleVerticalSaw:
			LeanTween.moveLocalY (saw02.gameObject, 1.5f, loopDuration * 0.5f).setEaseOutSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			LeanTween.moveLocalY (saw02.gameObject, 1.5f + size, loopDuration).setEaseInOutSine ();
			yield return Timing.WaitForSeconds (loopDuration);
			if (waitDuration > 0) yield return Timing.WaitForSeconds (waitDuration);
			LeanTween.moveLocalY (saw02.gameObject, 1.5f + size * 0.5f, loopDuration * 0.5f).setEaseInSine ();
			yield return Timing.WaitForSeconds (loopDuration * 0.5f);
			break;
		}
        isAnimating2 = false;
	}

	/// <summary>
	/// Used as the LeanTween callback and in OnEnable; does nothing when no FMOD loop was created.
	/// </summary>
	void setSwitch(float val) {
		if (audioLoop != null) {
			audioLoop.setParameterValue ("switch", val);
		}
	}
}
