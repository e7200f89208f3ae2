// Stand-in for Unity's GUIStyle: the look of a GUI element; nothing is drawn with it.
// Not Unity's code; see README.md.
namespace UnityEngine
{
    /// <summary>
    /// This stub has fewer members than Unity's GUIStyle, which also has padding, margin, border,
    /// overflow and more. Only the fields below exist here.
    /// </summary>
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyleState hover = new GUIStyleState();
        public GUIStyleState active = new GUIStyleState();
        public GUIStyleState focused = new GUIStyleState();
        public GUIStyleState onNormal = new GUIStyleState();
        public GUIStyleState onHover = new GUIStyleState();
        public GUIStyleState onActive = new GUIStyleState();
        public GUIStyleState onFocused = new GUIStyleState();

        public TextAnchor alignment;

        public Font font;

        public int fontSize;

        public FontStyle fontStyle;

        public bool wordWrap;

        public string name = "";

        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            normal = other.normal.Copy();
            hover = other.hover.Copy();
            active = other.active.Copy();
            focused = other.focused.Copy();
            onNormal = other.onNormal.Copy();
            onHover = other.onHover.Copy();
            onActive = other.onActive.Copy();
            onFocused = other.onFocused.Copy();
            alignment = other.alignment;
            font = other.font;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            wordWrap = other.wordWrap;
            name = other.name;
        }

    }
}
