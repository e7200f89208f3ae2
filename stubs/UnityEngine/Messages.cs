// Stand-in part: delivers SendMessage/BroadcastMessage and the engine's own callbacks (Start,
// Update, OnTriggerEnter, ...) by method name, public or private. Not Unity's code; see README.md.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags | BindingFlags.DeclaredOnly))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition()))
                            list.Add(m);
                found = list.ToArray();
                cache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls the method on one script; false when the script has no such method.</summary>
        internal static bool Invoke(MonoBehaviour target, string name, object value, bool hasValue)
        {
            MethodInfo best = null;
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                ParameterInfo[] p = m.GetParameters();
                if (hasValue && p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value)))
                {
                    best = m;
                    break;
                }
                if (p.Length == 0 && (best == null || !hasValue))
                    best = m;
            }
            if (best == null)
                return false;
            object[] args = best.GetParameters().Length == 1 ? new[] { value } : null;
            try
            {
                object result = best.Invoke(target, args);
                if (result is System.Collections.IEnumerator routine)
                    target.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Host.Exception(e.InnerException);
            }
            return true;
        }

        internal static void Send(IEnumerable<GameObject> objects, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (GameObject go in new List<GameObject>(objects))
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !c.destroyed && Invoke(mb, name, value, true))
                        received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}
