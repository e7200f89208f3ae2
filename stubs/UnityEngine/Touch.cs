// Stand-in for Unity's Touch. Not Unity's code; see README.md.
namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public float deltaTime { get; set; }

        public TouchPhase phase { get; set; }
    }
}
