// Stand-in for Unity's Rect. Not Unity's code; see README.md.
using System.Globalization;

namespace UnityEngine
{
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin { get { return x; } set { width += x - value; x = value; } }
        public float yMin { get { return y; } set { height += y - value; y = value; } }
        public float xMax { get { return x + width; } set { width = value - x; } }
        public float yMax { get { return y + height; } set { height = value - y; } }
        public Vector2 center { get { return new Vector2(x + width / 2, y + height / 2); } }
        public Vector2 position { get { return new Vector2(x, y); } }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public bool Contains(Vector3 point)
        {
            return Contains(new Vector2(point.x, point.y));
        }

        public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
        public static bool operator !=(Rect a, Rect b) { return !(a == b); }
        public override bool Equals(object other) { return other is Rect r && r == this; }
        public override int GetHashCode() { return System.HashCode.Combine(x, y, width, height); }

        public override string ToString()
        {
            // Prints whole numbers without labels, as "(0, 0, 10, 20)". Unity's Rect prints
            // labelled values with two decimals, as "(x:0.00, y:0.00, width:10.00, height:20.00)".
            return string.Format(CultureInfo.InvariantCulture, "({0:0}, {1:0}, {2:0}, {3:0})", x, y, width, height);
        }
    }
}
