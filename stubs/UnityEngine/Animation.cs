// Stand-in for Unity's Animation: named clips whose time advances by deltaTime x speed while
// playing, until their length (looping clips go on). Nothing moves. Not Unity's code; see README.md.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;

        public WrapMode wrapMode = WrapMode.Default;

        public bool animatePhysics;

        private List<AnimationState> states = new List<AnimationState>();

        /// <summary>Every clip name Play or CrossFade started, in order.</summary>
        public List<string> Started = new List<string>();

        public void AddClip(AnimationClip newClip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = newClip, wrapMode = newClip.wrapMode });
            if (clip == null)
                clip = newClip;
        }

        public AnimationState this[string stateName]
        {
            get { return states.Find(s => s.name == stateName); }
        }

        public bool isPlaying
        {
            get { return states.Exists(s => s.enabled); }
        }

        public bool IsPlaying(string stateName)
        {
            AnimationState state = this[stateName];
            return state != null && state.enabled;
        }

        public bool Play()
        {
            return clip != null && Play(DefaultName());
        }

        public bool Play(string stateName)
        {
            AnimationState state = this[stateName];
            if (state == null)
            {
                Debug.LogWarning("The animation state " + stateName + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in states)
                if (other != state)
                    other.enabled = false;
            state.enabled = true;
            state.time = 0;
            state.weight = 1;
            Started.Add(stateName);
            return true;
        }

        public void CrossFade(string stateName)
        {
            Play(stateName);
        }

        public void CrossFade(string stateName, float fadeLength)
        {
            Play(stateName);
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
                state.enabled = false;
        }

        public void Stop(string stateName)
        {
            AnimationState state = this[stateName];
            if (state != null)
                state.enabled = false;
        }

        private string DefaultName()
        {
            AnimationState state = states.Find(s => s.clip == clip);
            return state != null ? state.name : clip.name;
        }

        internal override void Tick(float deltaTime)
        {
            if (!enabled)
                return;
            foreach (AnimationState state in states)
            {
                if (!state.enabled)
                    continue;
                state.time += deltaTime * state.speed;
                WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever)
                    continue;
                if (state.speed >= 0 ? state.time >= state.length : state.time <= 0)
                {
                    state.time = state.speed >= 0 ? state.length : 0;
                    state.enabled = false;
                }
            }
        }

        internal override void AfterClone()
        {
            states = states.ConvertAll(s => s.Copy());
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }
    }
}
