// Stand-in for Unity's ParticleSystem: alive for its duration after it plays (for ever when
// looping). Nothing is drawn. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration = 1;

        public bool loop;

        public bool playOnAwake = true;

        private float age;

        private bool playing;

        private bool begun;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
            begun = true;
            age = 0;
        }

        /// <summary>
        /// Ends the system's life at once, so IsAlive is false right after Stop. In Unity, Stop by
        /// default only ends emission, and IsAlive stays true until the particles already emitted
        /// have died.
        /// </summary>
        public void Stop()
        {
            playing = false;
            begun = true;
        }

        public bool IsAlive()
        {
            return IsAlive(true);
        }

        public bool IsAlive(bool withChildren)
        {
            if (playing || (!begun && playOnAwake))
                return true;
            if (withChildren)
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                    if (child != this && child.IsAlive(false))
                        return true;
            return false;
        }

        internal override void Tick(float deltaTime)
        {
            if (!begun && playOnAwake)
                Play();
            if (!playing)
                return;
            age += deltaTime;
            if (!loop && age >= duration)
                playing = false;
        }
    }
}
