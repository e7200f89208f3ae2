// Stand-in for Unity's ScaleMode. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum ScaleMode
    {
        StretchToFill,
        ScaleAndCrop,
        ScaleToFit
    }
}
