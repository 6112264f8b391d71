/*
 * Shows only the texts for one language: ActivateLanguage walks this object and each extra root,
 * then updates every listed sprite display.
 */
using UnityEngine;
using SausageRun.Data;
using System.Collections.Generic;
using SausageRun.Runtime;
using LanguageType = HyperCasual.Locale.LanguageType;

namespace SausageRun
{
	public class LanguageManager : MonoBehaviour
	{
		public List<SpriteDisplay> SpriteList;
		public List<GameObject> RootList;

		public void ActivateLanguage(LanguageType language)
		{
			ActivateInRoot(gameObject, language);
			foreach (var root in RootList)
			{
				ActivateInRoot(root, language);
			}
			foreach (var sprite in SpriteList)
				sprite.Update(language);
		}

		private static void ActivateInRoot(GameObject root, LanguageType language)
		{
			// Passing true includes inactive children, so texts hidden for another language can be
			// switched back on.
			var textDisplayArray = root.GetComponentsInChildren<TextDisplay> (true);
			foreach (var current in textDisplayArray)
			{
				var value = current.Language == language;
				current.gameObject.SetActiveCustom (value);
				current.Text.enabled = value;
			}
		}
	}
}
