using UnityEngine;

namespace UIControlder
{
    /// <summary>
    /// Sizes a scroll view's content to the height of its children, so the list scrolls
    /// over exactly what is shown.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class UpdateScrollSize : MonoBehaviour
    {
        [SerializeField]
        private float spacing;
        [SerializeField]
        private float padding;

        /// <summary>
        /// Height = padding at both ends + the counted children's heights + spacing between them.
        /// Hidden children count only with includeInactive.
        /// </summary>
        public void UpdateVerticleLayout(bool includeInactive)
        {
            var container = GetComponent<RectTransform>();
            float height = padding * 2;
            int count = 0;
            for (int i = 0; i < container.childCount; i++)
            {
                var child = container.GetChild(i);
                if (includeInactive || child.gameObject.activeSelf)
                {
                    height += child.GetComponent<RectTransform>().rect.height;
                    count++;
                }
            }
            if (count > 1)
            {
                height += spacing * (count - 1);
            }
            container.sizeDelta = new Vector2(container.sizeDelta.x, height);
        }
    }
}
