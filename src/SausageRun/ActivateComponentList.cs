/*
 * Sets the active state of each component's GameObject in a list or array through SetActiveCustom
 * and returns the same collection, so calls can be chained.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SausageRun {
    public static class ActivateComponentList {

        /// <summary>
        /// value defaults to true, so a bare call activates; DeactivateComponentList reuses these
        /// overloads with false.
        /// </summary>
        public static List<T> Perform<T>(List<T> list, bool value = true) where T : MonoBehaviour {
            for (int i=0; i < list.Count; i++) {
                list[i].gameObject.SetActiveCustom(value);
            }

            return list;
        }

        public static T[] Perform<T>(T[] list, bool value = true) where T : MonoBehaviour {
            for (int i=0; i < list.Length; i++) {
                list[i].gameObject.SetActiveCustom(value);
            }

            return list;
        }
    }
}
