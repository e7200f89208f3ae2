// Stand-in for Unity's AudioSource: a clip plays for its length (for ever when looping), and
// PlayClipAtPoint is recorded by the host. Nothing is heard. Not Unity's code; see README.md.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public float volume = 1;

        public float pitch = 1;

        public int priority = 128;

        public bool loop;

        public bool playOnAwake = true;

        private float remaining;

        private bool playing;

        /// <summary>Every clip this source started, in order.</summary>
        public readonly System.Collections.Generic.List<AudioClip> Played = new System.Collections.Generic.List<AudioClip>();

        public bool isPlaying
        {
            get { return playing; }
        }

        public float time { get; set; }

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            remaining = clip.length;
            time = 0;
            Played.Add(clip);
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayOneShot(oneShot, 1);
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null)
                return;
            Played.Add(oneShot);
            if (!playing || oneShot.length > remaining)
            {
                remaining = oneShot.length;
                playing = true;
            }
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (clip != null)
                Host.ClipsPlayedAtPoint.Add(clip);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            PlayClipAtPoint(clip, position);
        }

        internal override void Tick(float deltaTime)
        {
            if (!playing)
                return;
            float step = deltaTime * pitch;
            time += step;
            if (loop)
                return;
            remaining -= step;
            if (remaining <= 0)
                playing = false;
        }

        internal override void AfterClone()
        {
            playing = false;
            Played.Clear();
        }
    }
}
