// Stand-in of the Unity engine, not Unity: sprites, textures and the WWW download.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { texture = texture };

        // Sprites of the inspector are named blank placeholders; a downloaded picture shows its size.
        public override string ToString() => texture == null ? name : $"picture {texture.width}x{texture.height}";
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; internal set; }

        public int height { get; internal set; }

        // The image file loaded into the texture.
        public byte[] bytes { get; internal set; } = Array.Empty<byte>();
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new();
        readonly Task<byte[]> download;

        public WWW(string url) => download = Task.Run(() => http.GetByteArrayAsync(url));

        public override bool keepWaiting => !download.IsCompleted;

        // A failed download, or bytes that are no JPEG, leave the texture as it was.
        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (!download.IsCompletedSuccessfully)
                return;
            var b = download.Result;
            // JPEG segments: FF, marker, 2-byte length; a start-of-frame marker (C0..C3) holds height and width.
            for (int i = 2; i + 8 < b.Length && b[i] == 0xFF; i += 2 + (b[i + 2] << 8 | b[i + 3]))
            {
                if (b[i + 1] >= 0xC0 && b[i + 1] <= 0xC3)
                {
                    texture.height = b[i + 5] << 8 | b[i + 6];
                    texture.width = b[i + 7] << 8 | b[i + 8];
                    texture.bytes = b;
                    return;
                }
            }
        }
    }
}
