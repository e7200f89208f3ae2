// Stand-in for Unity's WaitForSeconds: a coroutine pause in scaled game time. Not Unity's code; see README.md.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
