// Stand-in for UnityEngine.RectTransform (engine): a Transform with a size and a pivot; the anchored position is the local x/y.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        private Vector2 _sizeDelta;
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);

        // Anchors are taken as the parent's origin, so the anchored position is the local position.
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 sizeDelta
        {
            get { return _sizeDelta; }
            set { _sizeDelta = value; }
        }

        public Vector2 pivot
        {
            get { return _pivot; }
            set { _pivot = value; }
        }

        // Lower-left corner relative to the anchors.
        public Vector2 offsetMin
        {
            get { return anchoredPosition - Mul(_sizeDelta, _pivot); }
            set
            {
                Vector2 change = value - offsetMin;
                _sizeDelta -= change;
                anchoredPosition += Mul(change, Vector2.one - _pivot);
            }
        }

        // Upper-right corner relative to the anchors.
        public Vector2 offsetMax
        {
            get { return anchoredPosition + Mul(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                Vector2 change = value - offsetMax;
                _sizeDelta += change;
                anchoredPosition += Mul(change, _pivot);
            }
        }

        private static Vector2 Mul(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }
    }
}
