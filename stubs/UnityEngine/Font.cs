// Stand-in for Unity's Font. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
