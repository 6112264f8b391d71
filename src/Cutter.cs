/*
 * Runs a single guillotine or dicer blade that drops when the player comes within range. Update
 * polls the distance each frame, and hit starts the _hit coroutine unless a strike is already
 * running or the fridge is active. The coroutine warns with shake and three lights, tweens the
 * blade down, fires impact effects, then raises the blade and waits out the cooldown. OnEnable
 * loads every timing value from the player's character config and resets the blade, so a disable
 * in the middle of a strike leaves nothing behind.
 */
using System.Collections.Generic;
using MovementEffects;
using SausageRun;
using UnityEngine;

public class Cutter : ObstacleBase
{
	public Sprite[] lightSprites;
	public SpriteRenderer light01;
	public SpriteRenderer light02;
	public SpriteRenderer light03;
	public Collider2D attackCollider;
	public GameObject cutter;
	public GameObject block;
	public Transform hiPosition;
	public ShakeTransform shakeTransform;

	// Vars

	private bool isAnimating;
	/// <summary>
	/// Local Y the blade rests at and returns to after each strike; loaded per type in OnEnable.
	/// </summary>
	private float size;

	// Private

	private float timer;
	/// <summary>
	/// Copied from the character config in OnEnable; antecipation is split into three equal warning
	/// steps, one per light.
	/// </summary>
	private float antecipation;
	private float hitDuration;
	private float blockDuration;
	private float recoverDuration;
	private float cooldown;

	/// <summary>
	/// Called every frame while in range; hit ignores calls during a strike, so a player who stays
	/// near gets repeated strikes once each cooldown ends.
	/// </summary>
	void Update()
	{
		if (Vector3.Distance(transform.position, Singleton<Player>.Instance.transform.position) < distanceToActivate)
		{
			hit();
		}
	}

	void OnEnable()
	{
		isAnimating = false;

		killCoroutines();

		// The switch has no default, so any other type leaves the previous timing values
		// unchanged.
		switch (type)
		{
			case ObstacleType.Guillotine:
				distanceToActivate = Singleton<Player>.Instance.character.guillotine.distanceToActivate;
				antecipation = Singleton<Player>.Instance.character.guillotine.antecipation;
				hitDuration = Singleton<Player>.Instance.character.guillotine.hitDuration;
				blockDuration = Singleton<Player>.Instance.character.guillotine.blockDuration;
				recoverDuration = Singleton<Player>.Instance.character.guillotine.recoverDuration;
				cooldown = Singleton<Player>.Instance.character.guillotine.cooldown;
				size = Singleton<Player>.Instance.character.guillotine.height;
				break;
			case ObstacleType.Dicer:
				distanceToActivate = Singleton<Player>.Instance.character.dicer.distanceToActivate;
				antecipation = Singleton<Player>.Instance.character.dicer.antecipation;
				hitDuration = Singleton<Player>.Instance.character.dicer.hitDuration;
				blockDuration = Singleton<Player>.Instance.character.dicer.blockDuration;
				recoverDuration = Singleton<Player>.Instance.character.dicer.recoverDuration;
				cooldown = Singleton<Player>.Instance.character.dicer.cooldown;
				size = Singleton<Player>.Instance.character.dicer.height;
				break;
		}

		if (light01 != null)
		{
			light01.sprite = lightSprites[0];
		}

		if (light02 != null)
		{
			light02.sprite = lightSprites[0];
		}

		if (light03 != null)
		{
			light03.sprite = lightSprites[0];
		}

		// Clears a tween, block or collider left over from a strike that was cut short, and puts
		// the blade back at its rest height.
		LeanTween.cancel(cutter.gameObject);
		block.SetActiveCustom(false);
		attackCollider.gameObject.SetActiveCustom(false);
		cutter.transform.localPosition = new Vector3(0f, size, 0f);

		shakeTransform.stop();
	}

	void OnDisable()
	{
		killCoroutines();
		LeanTween.cancel(gameObject);
	}

	void OnDestroy()
	{
		isAnimating = false;

		killCoroutines();
		LeanTween.cancel(cutter.gameObject);
	}

	private void hit()
	{
		// isAnimating keeps one strike coroutine per cutter; an active fridge blocks new strikes
		// but does not stop one already running.
		if (!isAnimating && !Singleton<Player>.Instance.isFridgeActive)
		{
			Timing.RunCoroutine(_hit(), guid);
		}
	}

	private IEnumerator<float> _hit()
	{
		isAnimating = true;

		block.SetActiveCustom(false);
		attackCollider.gameObject.SetActiveCustom(false);

		// The shake spans the whole warning while the lights come on one per third: with
		// antecipation 0.9 the lights turn on at 0, 0.3 and 0.6 s and the drop starts at 0.9 s.
		shakeTransform.shake(0.2f, 0.04f, antecipation);
		if (light01 != null)
		{
			light01.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		if (light02 != null)
		{
			light02.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		if (light03 != null)
		{
			light03.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		// The tween aims at -1.8, but the loop below exits at -1.2, so impact effects fire before
		// the bounce ease settles.
		LeanTween.moveLocalY(cutter.gameObject, -1.8f, hitDuration).setEaseOutBounce();

		// Guillotine arms its collider as the drop starts; Dicer arms it inside the loop once the
		// blade reaches local Y 3 or lower.
		if (type == ObstacleType.Guillotine)
		{
			attackCollider.gameObject.SetActiveCustom(true);
		}

		switch (type)
		{
			case ObstacleType.Dicer:
				if (Singleton<AudioManager>.Instance != null)
				{
					Singleton<AudioManager>.Instance.playDicerHit(cutter.transform.position);
				}
				break;
			case ObstacleType.Guillotine:
				if (Singleton<AudioManager>.Instance != null)
				{
					Singleton<AudioManager>.Instance.playGuillotineHit(cutter.transform.position);
				}
				break;
		}

		// timer measures how long the blade took to pass -1.2, and the down time is padded with it
		// later.
		timer = 0f;
		while (cutter.transform.localPosition.y > -1.2f)
		{
			yield return 0f;

			timer += Time.deltaTime;

			if (cutter.transform.localPosition.y <= 3f && type == ObstacleType.Dicer)
			{
				attackCollider.gameObject.SetActiveCustom(true);
			}

		}

		switch (type)
		{
			case ObstacleType.Dicer:
				Singleton<ParticleManager>.Instance.playDicerImpact(hiPosition.position);

				// Viewport x runs from 0 to 1 across the screen; the range allows more margin on
				// the right than on the left.
				Vector3 viewPortPos = Singleton<CameraManager>.Instance.cameraPivot.GetComponent<Camera>().WorldToViewportPoint(hiPosition.position);
				// Is the particle on screen?
				if (viewPortPos.x > -0.05f && viewPortPos.x < 1.3f)
				{
					Singleton<CameraManager>.Instance.shake();
				}

				break;
			case ObstacleType.Guillotine:

				Singleton<ParticleManager>.Instance.playGuillotineImpact(hiPosition.position);

				viewPortPos = Singleton<CameraManager>.Instance.cameraPivot.GetComponent<Camera>().WorldToViewportPoint(hiPosition.position);
				// Is the particle on screen?
				if (viewPortPos.x > -0.05f && viewPortPos.x < 1.3f)
				{
					Singleton<CameraManager>.Instance.shake();
				}

				break;
		}

		if (light01 != null)
		{
			light01.sprite = lightSprites[0];
		}

		if (light02 != null)
		{
			light02.sprite = lightSprites[0];
		}

		if (light03 != null)
		{
			light03.sprite = lightSprites[0];
		}

		block.SetActiveCustom(true);
		attackCollider.gameObject.SetActiveCustom(true);

		// With hitDuration 0.5 and a fall of 0.3 s, this waits 0.2 s and the next line waits 0.5 s
		// more, so the blade is down until 1.0 s after the drop starts.
		if (timer < hitDuration)
		{
			yield return Timing.WaitForSeconds(hitDuration - timer);
		}

		yield return Timing.WaitForSeconds(hitDuration);

		attackCollider.gameObject.SetActiveCustom(false);
		// The collider goes off as the rise begins, while the block lasts blockDuration from that
		// point.
		LeanTween.moveLocalY(cutter.gameObject, size, recoverDuration).setEaseOutQuint();

		yield return Timing.WaitForSeconds(blockDuration);

		block.SetActiveCustom(false);

		// isAnimating is cleared only after recovery and cooldown, which lets Update start the
		// next strike.
		yield return Timing.WaitForSeconds(recoverDuration);

		yield return Timing.WaitForSeconds(cooldown);

		isAnimating = false;
	}
}
