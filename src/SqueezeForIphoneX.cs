/*
 * Squeeze multiplies the local x and y scale by scaleValue and leaves z unchanged. Repeated calls
 * compound the effect.
 */
using UnityEngine;
public class SqueezeForIphoneX : MonoBehaviour
{
    public Vector2 scaleValue = Vector2.one;

    public void Squeeze()
    {
        var scale = transform.localScale;
        scale.x *= scaleValue.x;
        scale.y *= scaleValue.y;
        transform.localScale = scale;
    }
}
