using UnityEngine;

namespace SausageRun
{
    /// <summary>
    /// Service singleton: the first use of Instance finds the object of T or creates one.
    /// </summary>
    public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                }
                if (_instance == null)
                {
                    _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Keeps the service across scene loads.
        /// </summary>
        public void Initialize()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
