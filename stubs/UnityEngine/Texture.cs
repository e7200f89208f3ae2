// Stand-in for Unity's Texture: a blank image of a size. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width = 64;

        public int height = 64;
    }
}
