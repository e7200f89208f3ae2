// Stand-in for Unity's UnityEngine.Object: names, Instantiate, Destroy and the null test of
// destroyed objects. Not Unity's code; see README.md.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives the short type name, as in "Cube (GameObject)". Unity's Object.ToString gives
            // the full type name, as in "Cube (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }

        internal static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null);
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Host.ScheduleDestroy(obj, 0);
        }

        public static void Destroy(Object obj, float delay)
        {
            if (!IsNull(obj))
                Host.ScheduleDestroy(obj, delay);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in Host.RunningObjects())
            {
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            return all.Length > 0 ? (T)all[0] : null;
        }
    }
}
