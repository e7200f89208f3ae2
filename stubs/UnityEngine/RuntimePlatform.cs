// Stand-in for Unity's RuntimePlatform. Not Unity's code; see README.md.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android
    }
}
