// Stand-in for Unity's Collider: an axis-aligned box (center, size, in the object's scaled local
// units) that the host sets; triggers and ray casts use it. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public bool isTrigger;

        public Vector3 center = Vector3.zero;

        public Vector3 size = Vector3.one;

        internal Vector3 Min
        {
            get { return transform.TransformPoint(center) - Vector3.Scale(Abs(transform.lossyScale), size) / 2; }
        }

        internal Vector3 Max
        {
            get { return transform.TransformPoint(center) + Vector3.Scale(Abs(transform.lossyScale), size) / 2; }
        }

        private static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a0 = Min, a1 = Max, b0 = other.Min, b1 = other.Max;
            return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
        }
    }
}
