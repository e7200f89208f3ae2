// Stand-in for Unity's GUIStyleState. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;

        public Color textColor = Color.black;

        internal GUIStyleState Copy()
        {
            return (GUIStyleState)MemberwiseClone();
        }
    }
}
