/*
 * Exposes one serialized boolean on a GameObject for other scripts.
 */
using UnityEngine;

namespace SausageRun.Data
{
    public class AnimationBoolean: MonoBehaviour
    {
        public bool Value;
    }
}
