// The build list and the scenes, made in code from the game's real classes and blank placeholders.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Host.AddLevel("Download", Download);
    }

    private static void Download()
    {
        new GameObject("Downloader").AddComponent<DownloadObbExample>();
    }
}
