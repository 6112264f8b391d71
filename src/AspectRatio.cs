using UnityEngine;

/// <summary>
/// On the camera: size is the view's half height on a screen of the reference aspect. Narrower
/// screens get a larger orthographic size, so the same width of the level stays in view.
/// </summary>
public class AspectRatio : MonoBehaviour
{
    public float referenceAspect = 16f / 9f;

    public float size
    {
        get
        {
            Camera camera = GetComponent<Camera>();
            return camera.orthographicSize / widening(camera);
        }
        set
        {
            Camera camera = GetComponent<Camera>();
            camera.orthographicSize = value * widening(camera);
        }
    }

    private float widening(Camera camera)
    {
        return camera.aspect < referenceAspect ? referenceAspect / camera.aspect : 1f;
    }
}
