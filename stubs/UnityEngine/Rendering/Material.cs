// Stand-in for the Unity engine (UnityEngine.Material): records colour, main texture and its offset.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
    }
}
