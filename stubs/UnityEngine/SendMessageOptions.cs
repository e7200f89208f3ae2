// Stand-in for Unity's SendMessageOptions. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }
}
