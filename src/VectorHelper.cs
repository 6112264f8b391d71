/*
 * Builds Vector3 or Vector2 values with every component set to one number, so 2 gives (2, 2, 2).
 */
using UnityEngine;

public static class VectorHelper
{
    public static Vector3 createVector3(float value)
    {
        return new Vector3(value, value, value);
    }

    public static Vector2 createVector2(float value)
    {
        return new Vector2(value, value);
    }
}
