// Stand-in for Unity's Handheld: vibrations are counted and printed. Not Unity's code; see README.md.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate()
        {
            Host.VibrateCount++;
            Host.Say("Vibrate");
        }
    }
}
