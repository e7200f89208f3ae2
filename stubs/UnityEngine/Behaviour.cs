// Stand-in for Unity's Behaviour: a component that can be switched off. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        public bool enabled = true;
    }
}
