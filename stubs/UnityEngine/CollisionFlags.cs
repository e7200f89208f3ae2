// Stand-in for Unity's CollisionFlags. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }
}
