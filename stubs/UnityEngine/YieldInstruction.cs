// Stand-in for Unity's YieldInstruction. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
