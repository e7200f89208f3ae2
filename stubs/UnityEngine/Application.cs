// Stand-in for Unity's Application: level loads at the end of the frame, and URLs and Quit that
// are recorded and printed, never opened. Not Unity's code; see README.md.
namespace UnityEngine
{
    public static class Application
    {
        public static int loadedLevel { get; internal set; }

        public static int levelCount { get { return Host.LevelCount; } }

        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static void LoadLevel(int index)
        {
            Host.pendingLevel = index;
        }

        public static void LoadLevel(string name)
        {
            int index = Host.LevelIndex(name);
            if (index < 0)
                Debug.LogError("Level '" + name + "' is not in the build list");
            else
                Host.pendingLevel = index;
        }

        public static void OpenURL(string url)
        {
            Host.OpenedUrls.Add(url);
            Host.Say("Opened URL " + url);
        }

        public static void Quit()
        {
            Host.QuitCount++;
            Host.Say("Quit");
        }
    }
}
