// Stand-in for Unity's GUIContent. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class GUIContent
    {
        public string text;

        public Texture image;

        public GUIContent(string text)
        {
            this.text = text;
        }

        public GUIContent(Texture image)
        {
            this.image = image;
        }
    }
}
