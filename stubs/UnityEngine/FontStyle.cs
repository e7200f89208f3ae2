// Stand-in for Unity's FontStyle. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }
}
