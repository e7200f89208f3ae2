// Stand-in for Unity's TouchPhase. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
