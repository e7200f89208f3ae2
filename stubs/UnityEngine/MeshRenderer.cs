// Stand-in for Unity's MeshRenderer. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
