using UnityEngine;

/// <summary>
/// A point on the body's bones that one outfit piece follows; BodyType moves the piece onto it.
/// </summary>
public class BodyPivot : MonoBehaviour
{
    private GameObject piece;

    public void set(GameObject piece)
    {
        this.piece = piece;
    }

    /// <summary>
    /// Tints every renderer of the piece, e.g. grey when the sausage burns.
    /// </summary>
    public void setColor(Color color)
    {
        foreach (Renderer renderer in piece.GetComponentsInChildren<Renderer>(true))
        {
            renderer.material.color = color;
        }
    }

    /// <summary>
    /// Hides the piece, as when the body part it sits on is cut away.
    /// </summary>
    public void deactivate()
    {
        piece.SetActiveCustom(false);
    }
}
