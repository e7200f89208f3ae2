// Stand-in for Unity's ForceMode. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }
}
