using System.Collections.Generic;
using UnityEngine;

public static class GameObjectExtension
{
    /// <summary>
    /// Sets the state only when it changes, so OnEnable/OnDisable run only on a real change.
    /// </summary>
    public static void SetActiveCustom(this GameObject gameObject, bool active)
    {
        if (gameObject.activeSelf != active)
        {
            gameObject.SetActive(active);
        }
    }

    public static void SetActiveCustom(this List<GameObject> gameObjects, bool active)
    {
        foreach (GameObject gameObject in gameObjects)
        {
            gameObject.SetActiveCustom(active);
        }
    }

    public static void SetLoggedActive(this GameObject gameObject, bool active)
    {
        Debug.Log(gameObject.name + " active: " + active);
        gameObject.SetActive(active);
    }
}
