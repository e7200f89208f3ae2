// Stand-in part: one thing OnGUI drew, for the host to read. Not Unity's code; see README.md.
namespace UnityEngine
{
    public sealed class GUIDraw
    {
        public string Kind;

        public Rect Rect;

        public string Text;

        public override string ToString()
        {
            return Kind + " " + Rect + (Text != null ? " \"" + Text + "\"" : "");
        }
    }
}
