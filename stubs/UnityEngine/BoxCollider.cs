// Stand-in for Unity's BoxCollider. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
    }
}
