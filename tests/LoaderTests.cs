/*
 * Tests for the level loader, the expansion download screen, the next-version screen and the
 * next-level trigger. Each test builds a small build list through ScreenTest.Scenes and places its
 * script at one index. It then drives the script with touches and frames and checks the loaded
 * level, the URLs opened, the logs and how many requests reached the test's own game server.
 * Paid-level and download tests can point WWW at a closed server to reach their error paths.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoaderTests : ScreenTest
{
    /// <summary>
    /// The file name inside Dir that the present-expansion test creates and the download test reads
    /// back.
    /// </summary>
    private const string Obb = "main.1.com.raldatro.worldwar3.obb";

    /// <summary>
    /// Lies under the per-test temp Folder, so the base Dispose removes it along with everything
    /// else.
    /// </summary>
    private string Dir => Path.Combine(Folder, "obb");

    /// <summary>
    /// Builds a ten-entry list, "MainMenu" and then "1" to "9", with the loader at index at. Index
    /// 2 is used as a free level that makes no server request. Index 8 is used as a paid level that
    /// validates against the server first.
    /// </summary>
    private void LoaderScene(int at)
    {
        Scenes(at, () =>
        {
            LoaderController l = Make<LoaderController>();
            l.gameObject.AddComponent<AudioSource>();
            l.TitleText = "Title";
            l.LevelDescriptionText = "Description";
            l.StartButtonRect = Row(0.6f);
            l.MainMenuRect = Row(0.4f);
            // One GUIStyle instance is shared by all three style fields.
            l.StartButtonStyle = l.TitleTextStyle = l.DescriptionTextStyle = new GUIStyle();
        }, "MainMenu", "1", "2", "3", "4", "5", "6", "7", "8", "9");
    }

    /// <summary>
    /// ExpansionFolder is set before Scenes loads the level and runs its first frame. Index 0 is
    /// "Download" and index 1 is "MainMenu", so a loaded level of 1 means the script went on to the
    /// main menu.
    /// </summary>
    private void DownloadScene(string folder)
    {
        GooglePlayDownloader.ExpansionFolder = folder;
        Scenes(0, () =>
        {
            DownloadObbExample d = Make<DownloadObbExample>();
            d.gameObject.AddComponent<AudioSource>();
            d.DownloadButtonRect = Row(0.7f);
            d.ButtonStyle = new GUIStyle();
        }, "Download", "MainMenu");
    }

    /// <summary>
    /// The loader is assigned inside the build closure, which Scenes runs before it returns, so the
    /// returned reference is set.
    /// </summary>
    private NextLevelLoader TriggerScene(int at)
    {
        NextLevelLoader loader = null;
        Scenes(at, () =>
        {
            loader = Make<NextLevelLoader>();
            loader.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            // The tagged plane starts at x 5, clear of the loader's collider at the origin, so the
            // trigger waits for Fly.
            new GameObject("Plane") { tag = "NextLevelLoader" }.AddComponent<BoxCollider>().transform.position = new Vector3(5, 0, 0);
        }, "MainMenu", "1", "2");
        return loader;
    }

    /// <summary>
    /// Moves the tagged plane and runs one frame so the physics step can report the trigger
    /// overlap.
    /// </summary>
    private static void Fly(float x)
    {
        GameObject.FindGameObjectWithTag("NextLevelLoader").transform.position = new Vector3(x, 0, 0);
        Host.Step();
    }

    [Fact]
    public void FreeLevelDrawsItsTextAndProceedLoadsTheNextLevel()
    {
        // At index 2, Proceed loads index 3 and no request reaches the server.
        LoaderScene(2);
        Assert.True(Drawn("Title") && Drawn("Description"));
        Touch("Proceed");
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(0, Server.Requests);
    }

    [Fact]
    public void PaidLevelValidatesThenActivateOpensThePaymentPageAndAsksAgain()
    {
        LoaderScene(8);
        // Validation runs in the background, so "Activate" only appears after some frames. WaitFor
        // polls for it.
        Assert.True(Drawn("Validating") && !Drawn("Proceed"));
        WaitFor(() => Drawn("Activate"));
        Touch("Activate");
        Assert.EndsWith("widget.php?referer=ww3" + SystemInfo.deviceUniqueIdentifier, Host.OpenedUrls.Single());
        Assert.Equal(8, Application.loadedLevel);
        Assert.Equal(1, Server.Requests);
        // Running just over three seconds is expected to make the screen send a second validation
        // request.
        Host.Run(3.1f);
        WaitFor(() => Server.Requests == 2);
    }

    [Fact]
    public void FailedPaidCheckShowsItsError()
    {
        // The dead server's URL accepts no connection, so the paid check fails and its error text
        // is drawn.
        WWW.Server = DeadServer();
        LoaderScene(8);
        WaitFor(() => Drawn("Faild to connect to internet"));
    }

    [Fact]
    public void LoaderMainMenuAndShareButtonsWork()
    {
        LoaderScene(2);
        Touch("Share on FaceBook");
        // The first share runs on the default platform. Switching to Android adds "&mobile=true"
        // to the second opened URL.
        Application.platform = RuntimePlatform.Android;
        Touch("Share on FaceBook");
        Assert.EndsWith("login=true", Host.OpenedUrls[0]);
        Assert.EndsWith("login=true&mobile=true", Host.OpenedUrls[1]);
        Touch("Main Menu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void NextVersionOpensTheNextSeasonPageAndTheMainMenu()
    {
        Scenes(1, () =>
        {
            NextVersion n = Make<NextVersion>();
            n.gameObject.AddComponent<AudioSource>();
            n.NextVersionButtonRect = Row(0.5f);
            n.MainMenuRect = Row(0.7f);
            n.ButtonStyle = new GUIStyle();
        }, "MainMenu", "NextVersion");
        Touch("Next Season");
        Assert.Equal(new[] { "http://nextversion.example/products" }, Host.OpenedUrls);
        Touch("Main Menu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void PresentAndRecordedExpansionGoesStraightToTheMainMenu()
    {
        // Both the file on disk and the "Expansion" pref are present, so the screen moves on to
        // index 1 without any request.
        Directory.CreateDirectory(Dir);
        File.WriteAllBytes(Path.Combine(Dir, Obb), new byte[1]);
        PlayerPrefs.SetInt("Expansion", 1);
        DownloadScene(Dir);
        Assert.Equal(1, Application.loadedLevel);
        Assert.Equal(0, Server.Requests);
    }

    [Fact]
    public void MissingExpansionIsDownloadedWithItsProgressSavedAndRecorded()
    {
        DownloadScene(Dir);
        // Progress text only shows during some frames, so the flag ORs in each polled frame
        // instead of checking at the end.
        bool progress = false;
        WaitFor(() =>
        {
            progress |= Host.Draws.Any(d => d.Text?.StartsWith("Progress") == true);
            return Drawn("Contents successfuly installed");
        });
        Assert.True(progress);
        // The saved file must hold exactly the bytes the test server sends.
        Assert.Equal(GameServer.Placeholder, File.ReadAllBytes(Path.Combine(Dir, Obb)));
        Assert.Equal(1, PlayerPrefs.GetInt("Expansion", 0));
    }

    [Fact]
    public void FailedDownloadShowsItsErrorAndDownloadTriesAgain()
    {
        WWW.Server = DeadServer();
        DownloadScene(Dir);
        WaitFor(() => Drawn("Connection error"));
        // The live server is restored before Download is touched, so the retry can succeed.
        WWW.Server = Server.Url;
        Touch("Download");
        WaitFor(() => Drawn("Contents successfuly installed"));
    }

    [Fact]
    public void NoExternalStorageShowsItsMessage()
    {
        DownloadScene("");
        Assert.True(Drawn("External storage is not available!"));
    }

    [Fact]
    public void TriggerLoadsTheNextLevel()
    {
        // From index 1 of three levels, the trigger loads index 2.
        TriggerScene(1);
        Fly(0);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void OnTheLastLevelTheTriggerLogsAnError()
    {
        // Index 2 is the last of three levels, so the trigger logs exactly one error and loads
        // nothing.
        TriggerScene(2);
        Fly(0);
        Assert.Equal(new[] { "Error: there is no next level" }, Host.Logs);
    }

    [Fact]
    public void MustBeDestroyedObjectsLeftShowTheMissionFailedMenu()
    {
        // A remaining object tagged "MustBeDestroyedObject" makes the trigger create the
        // failed-menu template instead of loading. The template is found by its "OptionsMenu" tag
        // while the level stays at 1.
        NextLevelLoader loader = TriggerScene(1);
        loader.MustDestroyedObjects = true;
        loader.MissionFaildMenuForMustDestroyedObjects = Template("Failed", "OptionsMenu");
        new GameObject("Bridge") { tag = "MustBeDestroyedObject" };
        Fly(0);
        Assert.NotNull(GameObject.FindGameObjectWithTag("OptionsMenu"));
        Assert.Equal(1, Application.loadedLevel);
    }
}
