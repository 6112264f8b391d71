// Stand-in for the Unity UI Extensions library (UnityEngine.UI.Extensions): NicerOutline, a text outline effect, as a plain component.
namespace UnityEngine.UI.Extensions
{
    public class NicerOutline : MonoBehaviour
    {
    }
}
