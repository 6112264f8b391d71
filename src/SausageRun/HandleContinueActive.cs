/*
 * A coroutine that yields every step until the continue UI object is no longer active, so a caller
 * can wait for it to close.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SausageRun
{
	public static class HandleContinueActive
	{
		public static IEnumerator<float> Perform(GameplayUI controller)
		{
			GameObject continue_entity = controller.ui.continueUI.gameObject;
			while (continue_entity.activeInHierarchy)
			{
				yield return 0f;
			}
		}
	}
}
