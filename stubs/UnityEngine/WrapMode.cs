// Stand-in for Unity's WrapMode. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}
