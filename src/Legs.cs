/*
 * Plays a footstep sound through the shared audio manager, skipping it when the player wears the
 * ghost skin.
 */
using System.Collections.Generic;
using UnityEngine;

public class Legs : MonoBehaviour
{
    public List<GameObject> BootParts;
    public List<GameObject> FlipperParts;

    public void playStep()
    {
        if (Singleton<Player>.Instance.skinType == SkinType.Ghost)
            return;

        // Without an audio manager instance, the step is silently skipped.
        if (Singleton<SausageRun.AudioManager>.Instance != null)
            Singleton<SausageRun.AudioManager>.Instance.playStep();
    }
}
