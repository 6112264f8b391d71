using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pooled floating text; ParticleManager spawns it and gives it the words to show.
/// </summary>
public class TextParticle : MonoBehaviour
{
    public Text text;

    public void activate(string value)
    {
        text.text = value;
    }
}
