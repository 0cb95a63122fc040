// Stand-in for the Unity engine (UnityEngine.Texture, Texture2D, Sprite): placeholder images; only the
// size is read from the PNG header.
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// FromPng reads only the PNG header's big-endian width and height at bytes 16 to 23.
    /// </summary>
    public class Texture : Object
    {
        public int width { get; internal set; }

        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal static Object FromPng(string name, string file, bool sprite)
        {
            var texture = new Texture2D { name = name };
            byte[] header = new byte[24];
            using (FileStream s = File.OpenRead(file)) s.ReadAtLeast(header, header.Length, false);
            texture.width = header[16] << 24 | header[17] << 16 | header[18] << 8 | header[19];
            texture.height = header[20] << 24 | header[21] << 16 | header[22] << 8 | header[23];
            if (!sprite) return texture;
            return new Sprite { name = name, rect = new Rect(0f, 0f, texture.width, texture.height) };
        }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; internal set; }
    }
}
