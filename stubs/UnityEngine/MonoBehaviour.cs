// Stand-in for Unity's MonoBehaviour: scripts, their Start and their coroutines.
// Not Unity's code; see README.md.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            foreach (var m in Messages.Methods(GetType(), methodName))
                if (typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

    }
}
