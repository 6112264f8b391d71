/*
 * Holds inspector-set tuning values for a sink's water stream. GetSubmergedPosition returns the
 * running or walking depth according to the flag; the other fields are only stored here.
 */
namespace SausageRun.Obstacles
{
    using UnityEngine;

    public class SinkWaterStream : MonoBehaviour
    {
        // Depends on tap pressure configuration
        public float BobbingSpeed;
        public float BobbingDelta;
        public float WalkingSubmergedPosition;
        public float RunningSubmergedPosition;
        public float InitialSinkingOffset;
        public Vector3 SinkingVelocity;

        public float GetSubmergedPosition(bool is_running)
        {
            return (is_running ? RunningSubmergedPosition : WalkingSubmergedPosition);
        }
    }
}
