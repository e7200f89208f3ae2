// Stand-in for Unity's AnimationClip: a name and a length. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length = 1;

        public WrapMode wrapMode = WrapMode.Once;

        public AnimationClip()
        {
        }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }
}
