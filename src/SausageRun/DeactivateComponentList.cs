/*
 * Deactivates every component's GameObject in a list or array by calling ActivateComponentList
 * with false, and returns the same collection.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SausageRun {
    public static class DeactivateComponentList {

        public static List<T> Perform<T>(List<T> list) where T : MonoBehaviour {
            return ActivateComponentList.Perform<T>(list, false);
        }

        public static T[] Perform<T>(T[] list) where T : MonoBehaviour {
            return ActivateComponentList.Perform<T>(list, false);
        }
    }
}
