// Stand-in for Unity's Coroutine: a script's IEnumerator stepped once a frame, waiting on
// WaitForSeconds (scaled time), nested coroutines and null (next frame). Not Unity's code; see README.md.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;

        private readonly IEnumerator routine;

        private float resumeAt = float.MinValue;

        private int resumeFrame;

        private Coroutine waitingFor;

        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Runs the routine to its next yield if what it waits for is over.</summary>
        internal void Step()
        {
            if (done)
                return;
            if (Object.IsNull(owner) || Object.IsNull(owner.gameObject))
            {
                done = true;
                return;
            }
            if (waitingFor != null && !waitingFor.done)
                return;
            if (Time.time < resumeAt || Time.frameCount < resumeFrame)
                return;
            waitingFor = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (System.Exception e)
            {
                Host.Exception(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            object current = routine.Current;
            if (current is WaitForSeconds wait)
                resumeAt = Time.time + wait.seconds;
            else if (current is Coroutine nested)
                waitingFor = nested;
            else
                resumeFrame = Time.frameCount + 1;
        }
    }
}
