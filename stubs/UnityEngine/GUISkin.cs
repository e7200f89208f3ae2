// Stand-in for Unity's GUISkin: the default styles. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class GUISkin : Object
    {
        public Font font;
        public GUIStyle box = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle label = new GUIStyle();
        public GUIStyle horizontalSlider = new GUIStyle();
        public GUIStyle horizontalSliderThumb = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
    }
}
