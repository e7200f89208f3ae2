// Stand-in for Unity's AnimationState: one clip's clock. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class AnimationState
    {
        public string name;

        public AnimationClip clip;

        public float time;

        public float speed = 1;

        public bool enabled;

        public float weight;

        public WrapMode wrapMode;

        public float length
        {
            get { return clip != null ? clip.length : 0; }
        }

        internal AnimationState Copy()
        {
            return (AnimationState)MemberwiseClone();
        }
    }
}
