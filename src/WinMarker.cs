/*
 * Reports a win when any collider enters its trigger while the player is alive.
 */
using UnityEngine;

public class WinMarker : BaseBehavior
{
    public bool isActive = true;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!Singleton<Player>.Instance.isAlive)
        {
            return;
        }
        Singleton<Player>.Instance.proccessWin();
    }
}
