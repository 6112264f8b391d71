using SausageRun;
using UnityEngine;

namespace SausageRun.DeathUtilities {
	public static class HookSausage  {

	 /// <summary>
	 /// Should the sausage get "stuck" to the hook regardless of where it hits the object
	 /// </summary>
	 /// <param name="player">The player sausage to "stick"</param>
	 /// <param name="attack">the thing that is "sticking" him</param>
	public static void Perform(Player player , ObstacleAttack attack)
	{
		StickOnHook(player, attack);
	}
	
	public static void HookAndStretch(Player player, ObstacleAttack attack)
	{
		// Running tweens are cancelled and the scale is reset to 1 before reparenting, so the body
		// is not left distorted.
		LeanTween.cancel(player.gameObject);
		player.setPlayerScale(1);

		// Reparents only the cut body part, unlike StickOnHook which moves the whole model.
		player.CurrentBody.cutTransform.parent = attack.transform;


		player.CurrentBody.setRagdoll(false);
		player.CurrentBody.removePhysics();
		player.CurrentBody.updateBody();

		// Kinematic stops the rigidbody from pulling the player away from the obstacle it is
		// attached to.
		player.rigidbody.isKinematic = true;
	}

	/// <summary>
	/// Sticks pArent sausage to attack (previously hook) by new setting the model transform of the sausage
	/// then removing the ragdoll/physics of the sausage.
	/// </summary>
	/// <param name="player">The player sausage to "hook" aka "stick"</param>
	/// <param name="attack">The thing that is hooking aka sticking the sausage, previously names hook</param>
	public static void StickOnHook(Player player, ObstacleAttack attack)
	{
		LeanTween.cancel(player.gameObject);
		player.setPlayerScale(1);
		
		player.model.transform.parent = attack.transform;

			

		player.CurrentBody.setRagdoll(false);
		player.CurrentBody.removePhysics();
		player.CurrentBody.updateBody();

		player.rigidbody.isKinematic = true;

		// Limb animation speed is set to 1 after physics is removed.
		player.setFloat(player.CurrentBody.currentArms, StringHelper.speed, 1);
		player.setFloat(player.CurrentBody.currentLegs, StringHelper.speed, 1);
	}
}
}
