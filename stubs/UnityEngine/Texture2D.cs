// Stand-in for Texture and Texture2D: the pixels are kept in memory (row 0 at the bottom, as the engine
// keeps them). Apply uploads nothing here.

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        readonly int w, h;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[width * height];
        }

        public void SetPixels(Color[] colors)
        {
            SetPixels(0, 0, w, h, colors);
        }

        // Writes a block row by row from colors; parts of the block outside the texture are left out.
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                {
                    int k = j * blockWidth + i;
                    if (k < colors.Length && x + i >= 0 && x + i < w && y + j >= 0 && y + j < h)
                        pixels[(y + j) * w + x + i] = colors[k];
                }
        }

        public void Apply()
        {
        }

        // No image format here: the pixels' RGBA bytes, which go only into a form that nothing sends.
        public byte[] EncodeToPNG()
        {
            var bytes = new byte[pixels.Length * 4];
            for (int i = 0; i < pixels.Length; i++)
            {
                bytes[i * 4] = ToByte(pixels[i].r);
                bytes[i * 4 + 1] = ToByte(pixels[i].g);
                bytes[i * 4 + 2] = ToByte(pixels[i].b);
                bytes[i * 4 + 3] = ToByte(pixels[i].a);
            }
            return bytes;
        }

        static byte ToByte(float v)
        {
            return (byte)System.Math.Round(System.Math.Clamp(v, 0f, 1f) * 255f);
        }
    }
}
