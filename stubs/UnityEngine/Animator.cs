// Stand-in for Unity's Animator: it keeps the values it is given. Not Unity's code; see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        private Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0; }

        internal override void AfterClone()
        {
            bools = new Dictionary<string, bool>(bools);
            floats = new Dictionary<string, float>(floats);
        }
    }
}
