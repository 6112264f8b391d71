/*
 * Each time the component is enabled, moves its object to world height Y, keeping x and z.
 */
using UnityEngine;

namespace SausageRun.Data
{
    public class SetYOnEnable: MonoBehaviour
    {
        public float Y;

        public void OnEnable()
        {
            var position = transform.position;
            position.y = Y;
            transform.position = position;
        }
    }
}
