// Stand-in for Unity's Physics: gravity on rigidbodies, trigger enter/exit messages between
// overlapping boxes, and ray casts against the boxes. Not Unity's code; see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset()
        {
            touching = new HashSet<(Collider, Collider)>();
        }

        private static List<Collider> Colliders(List<GameObject> running)
        {
            var list = new List<Collider>();
            foreach (GameObject go in running)
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && !col.destroyed)
                        list.Add(col);
            return list;
        }

        internal static void Step(float dt, List<GameObject> running)
        {
            // Bodies move by their velocity alone, so solid colliders never stop them and no
            // collision messages are sent. Unity resolves such contacts.
            foreach (GameObject go in running)
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null)
                    body.Integrate(dt);
            }

            List<Collider> colliders = Colliders(running);
            var now = new HashSet<(Collider, Collider)>();
            // Pairs any two overlapping colliders of different objects when one of them is a
            // trigger, with no Rigidbody needed. Unity sends trigger messages only when at least
            // one of the two has a Rigidbody.
            foreach (Collider trigger in colliders)
            {
                if (!trigger.isTrigger)
                    continue;
                foreach (Collider other in colliders)
                    if (other != trigger && other.gameObject != trigger.gameObject && trigger.Overlaps(other)
                        && !now.Contains((other, trigger)))
                        now.Add((trigger, other));
            }
            foreach (var pair in now)
                if (!touching.Contains(pair))
                    Notify(pair.Item1, pair.Item2, "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && !Object.IsNull(pair.Item1) && !Object.IsNull(pair.Item2))
                    Notify(pair.Item1, pair.Item2, "OnTriggerExit");
            touching = now;
        }

        private static void Notify(Collider trigger, Collider other, string message)
        {
            Messages.Send(new[] { trigger.gameObject }, message, other, SendMessageOptions.DontRequireReceiver);
            if (!Object.IsNull(other) && !Object.IsNull(trigger))
                Messages.Send(new[] { other.gameObject }, message, trigger, SendMessageOptions.DontRequireReceiver);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            bool found = false;
            foreach (Collider c in Colliders(new List<GameObject>(Host.RunningObjects())))
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                // A ray that starts inside a box hits it at distance 0. Unity's Raycast does not
                // report colliders that contain the ray's origin.
                if (Hit(ray, c, out float d) && d <= best)
                {
                    best = d;
                    found = true;
                    hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
                }
            }
            return found;
        }

        /// <summary>Slab test of a ray against a collider's box; d is the entry distance (0 inside).</summary>
        private static bool Hit(Ray ray, Collider c, out float d)
        {
            Vector3 min = c.Min, max = c.Max;
            float tMin = 0, tMax = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float o = ray.origin[i], dir = ray.direction[i];
                if (Mathf.Abs(dir) < 1e-8f)
                {
                    if (o < min[i] || o > max[i])
                    {
                        d = 0;
                        return false;
                    }
                    continue;
                }
                float t1 = (min[i] - o) / dir, t2 = (max[i] - o) / dir;
                if (t1 > t2)
                    (t1, t2) = (t2, t1);
                tMin = Mathf.Max(tMin, t1);
                tMax = Mathf.Min(tMax, t2);
                if (tMin > tMax)
                {
                    d = 0;
                    return false;
                }
            }
            d = tMin;
            return true;
        }

        /// <summary>Whether a solid collider of another object lies within a small step under this one.</summary>
        internal static bool GroundUnder(Collider body)
        {
            Vector3 min = body.Min, max = body.Max;
            foreach (Collider c in Colliders(new List<GameObject>(Host.RunningObjects())))
            {
                if (c == body || c.isTrigger || c.transform.IsChildOf(body.transform))
                    continue;
                Vector3 cMin = c.Min, cMax = c.Max;
                if (cMin.x <= max.x && min.x <= cMax.x && cMin.z <= max.z && min.z <= cMax.z
                    && cMax.y >= min.y - 0.1f && cMin.y <= min.y + 0.1f)
                    return true;
            }
            return false;
        }
    }
}
