// Stand-in for Unity's Texture2D: pixels kept in memory. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "Texture2D";
            pixels = new Color[width * height];
        }

        /// <summary>Coordinates wrap around, as with a repeating texture.</summary>
        public void SetPixel(int x, int y, Color color)
        {
            pixels[Index(x, y)] = color;
        }

        private int Index(int x, int y)
        {
            x = ((x % width) + width) % width;
            y = ((y % height) + height) % height;
            return y * width + x;
        }

        public void Apply()
        {
        }
    }
}
