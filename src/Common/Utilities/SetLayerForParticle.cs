/*
 * On each StarRefresh call, copies the sorting layer of the panel's Canvas onto every descendant
 * renderer, one sorting order below the canvas.
 */
using UnityEngine;

namespace Common.Utilities {
    public class SetLayerForParticle : MonoBehaviour {
        [SerializeField]
        GameObject panel;

        Renderer render;

        void Awake()
        {
            render = GetComponent<Renderer>();
        }

        public void StarRefresh()
        {
            RefreshOrderLayer(this.transform);
        }

        private void RefreshOrderLayer(Transform tran)
        {
            if (tran.childCount <= 0)
                return;

            Canvas _canvas = panel.GetComponent<Canvas>();
            int order = _canvas.sortingOrder;
            string layer = _canvas.sortingLayerName;

            for (int i = 0; i < tran.childCount; i++)
            {
                Transform t = tran.GetChild(i);
                Renderer r = t.GetComponent<Renderer>();
                // Each descendant must have a Renderer; with canvas order 5 every one gets order
                // 4, drawn behind the panel in that layer.
                r.sortingOrder = order - 1;
                r.sortingLayerName = layer;
                RefreshOrderLayer(t);
            }
        }
    }
}
