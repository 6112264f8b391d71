/*
 * Runs two guillotine blades on one obstacle, each with its own strike coroutine, flag, lights,
 * block and collider. While the player is in range, Update tries blade one every frame and tries
 * blade two only after an offset delay, so the two drops are staggered. All timings come from the
 * doubleGuillotine entry of the player's character config, loaded in OnEnable. The two flags are
 * separate, so the blades can be in different phases at the same time.
 */
using System.Collections.Generic;
using MovementEffects;
using SausageRun;
using UnityEngine;

public class DoubleCutter : ObstacleBase
{
	public Sprite[] lightSprites;
	public SpriteRenderer light01_1;
	public SpriteRenderer light02_1;
	public SpriteRenderer light03_1;

	public SpriteRenderer light01_2;
	public SpriteRenderer light02_2;
	public SpriteRenderer light03_2;

	public Collider2D attackCollider1;
	public Collider2D attackCollider2;

	public GameObject cutter1;
	public GameObject cutter2;
	public GameObject block1;
	public GameObject block2;
	public Transform hiPosition1;
	public Transform hiPosition2;

	public ShakeTransform shakeTransform1;
	public ShakeTransform shakeTransform2;

	// Vars
	private bool isAnimating1;
	private bool isAnimating2;

	/// <summary>
	/// Counts down only on frames with the player in range. It is set from offset in OnEnable and
	/// reset nowhere else, so once it reaches zero blade two starts again whenever it is free.
	/// </summary>
	private float waitTimer;
	private float size;
	private float hitDuration;
	private float blockDuration;
	private float recoverDuration;
	private float cooldown;

	void Update()
	{
		// With offset 0.5 at 60 fps, blade two first fires about 30 in-range frames after blade
		// one.
		if (Vector3.Distance(transform.position, Singleton<Player>.Instance.transform.position) < distanceToActivate)
		{
			hit01();

			if (waitTimer <= 0f)
			{
				hit02();
			}
			else
			{
				waitTimer -= Time.deltaTime;
			}
		}
	}

	void OnEnable()
	{
		isAnimating1 = false;
		isAnimating2 = false;

		killCoroutines();

		// antecipation is not declared in this class, so these values are written to the inherited
		// field.
		distanceToActivate = Singleton<Player>.Instance.character.doubleGuillotine.distanceToActivate;
		antecipation = Singleton<Player>.Instance.character.doubleGuillotine.antecipation;
		hitDuration = Singleton<Player>.Instance.character.doubleGuillotine.hitDuration;
		blockDuration = Singleton<Player>.Instance.character.doubleGuillotine.blockDuration;
		recoverDuration = Singleton<Player>.Instance.character.doubleGuillotine.recoverDuration;
		cooldown = Singleton<Player>.Instance.character.doubleGuillotine.cooldown;
		size = Singleton<Player>.Instance.character.doubleGuillotine.height;
		waitTimer = Singleton<Player>.Instance.character.doubleGuillotine.offset;

		if (light01_1 != null)
		{
			light01_1.sprite = lightSprites[0];
		}

		if (light02_1 != null)
		{
			light02_1.sprite = lightSprites[0];
		}

		if (light03_1 != null)
		{
			light03_1.sprite = lightSprites[0];
		}

		if (light01_2 != null)
		{
			light01_2.sprite = lightSprites[0];
		}

		if (light02_2 != null)
		{
			light02_2.sprite = lightSprites[0];
		}

		if (light03_2 != null)
		{
			light03_2.sprite = lightSprites[0];
		}

		LeanTween.cancel(cutter1.gameObject);
		LeanTween.cancel(cutter2.gameObject);
		block1.SetActiveCustom(false);
		block2.SetActiveCustom(false);
		attackCollider1.gameObject.SetActiveCustom(false);
		attackCollider2.gameObject.SetActiveCustom(false);

		// Only Y is changed, so each blade keeps its own X and Z placement.
		Vector3 pos = cutter1.transform.localPosition;
		pos.y = size;
		cutter1.transform.localPosition = pos;

		pos = cutter2.transform.localPosition;
		pos.y = size;
		cutter2.transform.localPosition = pos;

		shakeTransform1.stop();
		shakeTransform2.stop();
	}

	void OnDisable()
	{
		killCoroutines();
		LeanTween.cancel(gameObject);
	}

	void OnDestroy()
	{
		isAnimating1 = false;
		isAnimating2 = false;

		killCoroutines();
		LeanTween.cancel(cutter1.gameObject);
		LeanTween.cancel(cutter2.gameObject);
	}

	private void hit01()
	{
		if (!isAnimating1 && !Singleton<Player>.Instance.isFridgeActive)
		{
			Timing.RunCoroutine(_hit01(), guid);
		}
	}

	/// <summary>
	/// Strike sequence for blade one; _hit02 runs the same steps on blade two's objects.
	/// </summary>
	private IEnumerator<float> _hit01()
	{
		isAnimating1 = true;

		block1.SetActiveCustom(false);
		attackCollider1.gameObject.SetActiveCustom(false);

		shakeTransform1.shake(0.2f, 0.04f, antecipation);
		if (light01_1 != null)
		{
			light01_1.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		if (light02_1 != null)
		{
			light02_1.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		if (light03_1 != null)
		{
			light03_1.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);
		LeanTween.moveLocalY(cutter1.gameObject, -1.8f, hitDuration).setEaseOutBounce();


		// The collider is armed as the drop starts.
		attackCollider1.gameObject.SetActiveCustom(true);

		if (Singleton<AudioManager>.Instance != null)
		{
			Singleton<AudioManager>.Instance.playGuillotineHit(cutter1.transform.position);
		}

		float timer = 0f;
		// The loop exits at -1.4 while the tween aims at -1.8, so impact effects run before the
		// bounce settles.
		while (cutter1.transform.localPosition.y > -1.4f)
		{
			yield return 0f;

			timer += Time.deltaTime;
		}

		Singleton<ParticleManager>.Instance.playGuillotineImpact(hiPosition1.position);
		// Unlike Cutter, the camera shakes on every impact, with no on-screen check.
		Singleton<CameraManager>.Instance.shake();

		if (light01_1 != null)
		{
			light01_1.sprite = lightSprites[0];
		}

		if (light02_1 != null)
		{
			light02_1.sprite = lightSprites[0];
		}

		if (light03_1 != null)
		{
			light03_1.sprite = lightSprites[0];
		}

		block1.SetActiveCustom(true);

		// If the fall took 0.3 s with hitDuration 0.5, this waits 0.2 s, and then a full
		// hitDuration follows.
		if (timer < hitDuration)
		{
			yield return Timing.WaitForSeconds(hitDuration - timer);
		}

		yield return Timing.WaitForSeconds(hitDuration);

		// The collider stays armed during the first blockDuration of the rise and is turned off
		// together with the block.
		LeanTween.moveLocalY(cutter1.gameObject, size, recoverDuration).setEaseOutQuint();
		yield return Timing.WaitForSeconds(blockDuration);

		block1.SetActiveCustom(false);
		attackCollider1.gameObject.SetActiveCustom(false);

		yield return Timing.WaitForSeconds(recoverDuration);

		yield return Timing.WaitForSeconds(cooldown);

		// Clearing the flag lets the next in-range Update start blade one again.
		isAnimating1 = false;
	}

	private void hit02()
	{
		if (!isAnimating2 && !Singleton<Player>.Instance.isFridgeActive)
		{
			Timing.RunCoroutine(_hit02(), guid);
		}
	}

	/// <summary>
	/// Same sequence as _hit01 for blade two, started only after waitTimer has run out.
	/// </summary>
	private IEnumerator<float> _hit02()
	{
		isAnimating2 = true;

		block2.SetActiveCustom(false);
		attackCollider2.gameObject.SetActiveCustom(false);

		shakeTransform2.shake(0.2f, 0.04f, antecipation);
		if (light01_2 != null)
		{
			light01_2.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		if (light02_2 != null)
		{
			light02_2.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		if (light03_2 != null)
		{
			light03_2.sprite = lightSprites[1];
		}

		yield return Timing.WaitForSeconds(antecipation / 3f);

		LeanTween.moveLocalY(cutter2.gameObject, -1.8f, hitDuration).setEaseOutBounce();

		attackCollider2.gameObject.SetActiveCustom(true);

		if (Singleton<AudioManager>.Instance != null)
		{
			Singleton<AudioManager>.Instance.playGuillotineHit(cutter2.transform.position);
		}

		float timer = 0f;
		// Same -1.4 exit threshold as blade one, so both blades trigger impact effects at the same
		// depth.
		while (cutter2.transform.localPosition.y > -1.4f)
		{
			yield return 0f;

			timer += Time.deltaTime;
		}

		Singleton<ParticleManager>.Instance.playGuillotineImpact(hiPosition2.position);
		Singleton<CameraManager>.Instance.shake();

		if (light01_2 != null)
		{
			light01_2.sprite = lightSprites[0];
		}

		if (light02_2 != null)
		{
			light02_2.sprite = lightSprites[0];
		}

		if (light03_2 != null)
		{
			light03_2.sprite = lightSprites[0];
		}

		block2.SetActiveCustom(true);

		if (timer < hitDuration)
		{
			yield return Timing.WaitForSeconds(hitDuration - timer);
		}

		yield return Timing.WaitForSeconds(hitDuration);


		LeanTween.moveLocalY(cutter2.gameObject, size, recoverDuration).setEaseOutQuint();
		yield return Timing.WaitForSeconds(blockDuration);

		block2.SetActiveCustom(false);
		// As with blade one, the block and collider turn off together, blockDuration after the
		// rise begins.
		attackCollider2.gameObject.SetActiveCustom(false);

		yield return Timing.WaitForSeconds(recoverDuration);

		yield return Timing.WaitForSeconds(cooldown);

		// Only this flag is cleared, so blade one's cycle is not affected.
		isAnimating2 = false;
	}
}
