// Stand-in for the Unity engine (UnityEngine.Renderer, MeshRenderer): record what would be drawn and how it sorts.
namespace UnityEngine
{
    /// <summary>
    /// The first material read swaps in a copy, or a blank Material, which later reads return.
    /// </summary>
    public class Renderer : Component
    {
        [SerializeField] private Material m_Material;
        [SerializeField] private int m_SortingOrder;
        [SerializeField] private string m_SortingLayerName = "Default";
        [System.NonSerialized] private bool instanced;

        public Material material
        {
            get
            {
                if (!instanced)
                {
                    m_Material = m_Material != null ? new Material(m_Material) : new Material();
                    instanced = true;
                }
                return m_Material;
            }
            set { m_Material = value; instanced = false; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public string sortingLayerName
        {
            get { return m_SortingLayerName; }
            set { m_SortingLayerName = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }
}
