// Stand-in for the Unity engine (UnityEngine.Camera): records view settings; main is the first enabled camera tagged MainCamera.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }
    }
}
