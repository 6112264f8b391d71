/*
 * A component that on Awake initializes ResourcesManager and then calls
 * InstantiateObjectFromBundle, in that order.
 */
using UnityEngine;

namespace SausageRun
{
	/// <summary>
	/// Load asset bundles.
	/// </summary>
	public class LoadAssetBundles : MonoBehaviour
	{
		public string assetName;
		private void Awake ()
        {
			ResourcesManager.Initialize();
            InstantiateObjectFromBundle();
        }

		private void InstantiateObjectFromBundle()
        {
        }
	}
}
