// Stand-in for the Android expansion-file plug-in's GooglePlayDownloader: the expansion folder is
// the one the setting EXPANSION_FOLDER (or GooglePlayDownloader.ExpansionFolder) names; an empty
// setting means no external storage. Not the plug-in's code; see README.md.
using System;
using System.IO;

public class GooglePlayDownloader
{
    public static string ExpansionFolder = Environment.GetEnvironmentVariable("EXPANSION_FOLDER")
        ?? Path.Combine(Path.GetTempPath(), "unity-standin-expansion");

    /// <summary>The folder for expansion files, or null when there is no external storage.</summary>
    public static string GetExpansionFilePath()
    {
        return string.IsNullOrEmpty(ExpansionFolder) ? null : ExpansionFolder;
    }
}
