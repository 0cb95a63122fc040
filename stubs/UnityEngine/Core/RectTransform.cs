// Stand-in for the Unity engine (UnityEngine.RectTransform): a UI Transform with a size. The anchored
// position is the local position; the rect is sizeDelta plus the parent's size between the anchors.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        public Rect rect
        {
            get
            {
                float w = sizeDelta.x, h = sizeDelta.y;
                if (parent is RectTransform p)
                {
                    Rect pr = p.rect;
                    w += pr.width * (anchorMax.x - anchorMin.x);
                    h += pr.height * (anchorMax.y - anchorMin.y);
                }
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }
}
