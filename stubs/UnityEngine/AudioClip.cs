// Stand-in for Unity's AudioClip: a silent clip of a length. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1;

        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }
}
