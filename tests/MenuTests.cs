/*
 * ScreenTest gives each screen test its own game server, with WWW pointed at it. It also builds a
 * build list and offers touches, draw lookups and a polling wait. MenuTests uses these helpers to
 * drive the main menu and the in-game options menu. Those tests check loaded levels, played clips,
 * opened URLs, the quit count, time scale and how often a level was built.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Screen tests: their own game server, a build list, touches, waits.</summary>
public abstract class ScreenTest : GameTest
{
    /// <summary>
    /// Created per test and disposed in Dispose before the base cleanup runs.
    /// </summary>
    protected readonly GameServer Server = new GameServer(0);

    /// <summary>
    /// Counts how many times the level at index at was built. Reloads raise it, which is how a
    /// retry shows it rebuilt the level.
    /// </summary>
    protected int Builds;

    /// <summary>
    /// The GameTest constructor runs before this body, so the host is already reset when WWW is
    /// pointed at this server.
    /// </summary>
    protected ScreenTest() => WWW.Server = Server.Url;

    /// <summary>A build list with build at index at, loaded and run a frame.</summary>
    protected void Scenes(int at, Action build, params string[] names)
    {
        // Only the entry at index at gets the real build action. Every other level loads empty.
        // Builds goes up on each load of that entry, reloads included.
        for (int i = 0; i < names.Length; i++)
            Level(names[i], i == at ? () => { Builds++; build(); } : () => { });
        // Loading alone builds nothing on screen. The one Step lets the scripts start and draw, so
        // Drawn and Touch can find their elements.
        Host.LoadLevel(at);
        Host.Step();
    }

    protected static GameObject Template(string name, string tag, Type script = null)
    {
        // The prefab gets the given tag and, when script is not null, a component of that type.
        // Tests locate its instances by that tag.
        GameObject t = Host.Prefab(name);
        t.tag = tag;
        if (script != null)
            t.AddComponent(script);
        return t;
    }

    /// <summary>Touches the drawn element (GUI sees a click), runs a frame.</summary>
    protected static void Touch(string text)
    {
        // The element text is passed as the assert message, so a failed touch names the missing
        // element.
        Assert.True(Host.TouchOn(text), text);
        Host.Step();
    }

    protected static bool Drawn(string text) => Host.Find(text) != null;

    /// <summary>
    /// A row spanning x 0.3 to 0.7 with height 0.1, starting at y.
    /// </summary>
    protected static Rect Row(float y) => new Rect(0.3f, y, 0.4f, 0.1f);

    /// <summary>Runs frames near real time until done (WWW works in the background).</summary>
    protected static void WaitFor(Func<bool> done)
    {
        // At most 500 frames with a 20 ms sleep each, which is about 10 seconds of wall time. This
        // gives background WWW work time to finish. The final assert fails the test if done never
        // became true.
        for (int i = 0; i < 500 && !done(); i++)
        {
            Host.Step();
            Thread.Sleep(20);
        }
        Assert.True(done());
    }

    /// <summary>
    /// The using block disposes the server as soon as its URL has been read. The returned URL
    /// therefore points at a server that is already closed.
    /// </summary>
    protected static string DeadServer()
    {
        using (var s = new GameServer(0))
            return s.Url;
    }

    public override void Dispose()
    {
        // The server is disposed before the base class resets the host and deletes the folder.
        Server.Dispose();
        base.Dispose();
    }
}

public class MenuTests : ScreenTest
{
    /// <summary>
    /// Kept as a field so the test can compare it by identity with the clips played at a point.
    /// </summary>
    private readonly AudioClip wrong = new AudioClip("wrong", 1);

    private static readonly string[] Four = { "Continue", "Retry", "Settings", "Main Menu" };

    /// <summary>
    /// Places the main menu at index 0 of a three-level list. Its settings prefab is tagged
    /// "SettingsMenu" and carries a SettingsController.
    /// </summary>
    private void MainMenuScene()
    {
        Scenes(0, () =>
        {
            new GameObject("Camera") { tag = "MainCamera" };
            MainMenu m = Make<MainMenu>();
            m.OptionsRect = new Rect(0.3f, 0.1f, 0.4f, 0.8f);
            m.Options = new[] { "New Game", "Continue", "Settings", "More Games", "Quit" };
            m.TextStyle = new GUIStyle();
            m.MenuWrong = wrong;
            m.SettingsPref = Template("Settings", "SettingsMenu", typeof(SettingsController));
        }, "MainMenu", "1", "2");
    }

    private OptionsController Options(string[] labels)
    {
        OptionsController o = Make<OptionsController>("Options", "OptionsMenu");
        o.ButtonsToolBarRect = new Rect(0.3f, 0.1f, 0.4f, 0.8f);
        o.ButtonsLabel = labels;
        o.GlobalSoundPref = Template("Sound", "Untagged", typeof(GlobalSoundClip));
        o.GlobalSoundPref.AddComponent<AudioSource>();
        o.SettingsObject = Template("Settings", "SettingsMenu", typeof(SettingsController));
        // The back, selection and wrong sounds all share one clip instance.
        o.MenuBack = o.MenuSelection = o.MenuWrong = new AudioClip();
        return o;
    }

    private OptionsController OptionsScene(params string[] labels)
    {
        OptionsController o = null;
        // After loading, 0.4 s are run so the menu is past the delay that
        // InGameMenuPausesTheGameAfterItsDelay measures.
        Scenes(1, () => o = Options(labels), "MainMenu", "Level");
        Host.Run(0.4f);
        return o;
    }

    [Fact]
    public void NewGameLoadsTheNextScene()
    {
        MainMenuScene();
        Touch("New Game");
        Assert.Equal(1, Application.loadedLevel);
    }

    [Fact]
    public void ContinueLoadsTheLastFinishedLevelOrPlaysTheWrongSound()
    {
        MainMenuScene();
        // With no finished level recorded, Continue plays the wrong clip once and stays on level
        // 0. After level 2 is recorded as finished, it loads 2.
        Touch("Continue");
        Assert.Equal(new[] { wrong }, Host.ClipsPlayedAtPoint);
        Assert.Equal(0, Application.loadedLevel);
        SettingsController.SetLastFinishedLevel(2);
        Touch("Continue");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void SettingsOpensTheSettingsMenuAndHidesTheMainMenuUntilItCloses()
    {
        MainMenuScene();
        Touch("Settings");
        // The extra frame lets the instantiated settings menu exist before it is looked up by tag.
        Host.Step();
        GameObject menu = GameObject.FindGameObjectWithTag("SettingsMenu");
        Assert.NotNull(menu.GetComponent<SettingsController>());
        Assert.False(Drawn("New Game"));
        GameObject.Destroy(menu);
        // After the settings menu is destroyed, a couple of frames are enough for the main menu to
        // draw again.
        Host.Run(0.04f);
        Assert.True(Drawn("New Game"));
    }

    [Fact]
    public void MoreGamesOpensItsPageAndQuitQuitsOnce()
    {
        MainMenuScene();
        Touch("More Games");
        Assert.Equal(new[] { "http://games.example/#!products/c9qb" }, Host.OpenedUrls);
        Touch("Quit");
        // A second touch on Quit must not quit again, so QuitCount stays at 1.
        Touch("Quit");
        Assert.Equal(1, Host.QuitCount);
    }

    [Fact]
    public void InGameMenuPausesTheGameAfterItsDelay()
    {
        Scenes(1, () => Options(Four), "MainMenu", "Level");
        // At 0.2 s the game still runs. By 0.4 s the time scale is 0 and IsPlaying is false.
        Host.Run(0.2f);
        Assert.Equal(1, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(0, Time.timeScale);
        Assert.False(GameManager.IsPlaying);
    }

    [Fact]
    public void ContinueOrTheOptionsButtonResumesAndClosesTheMenu()
    {
        OptionsController menu = OptionsScene(Four);
        Touch("Continue");
        Assert.True(menu == null && Time.timeScale == 1);
        // A second menu is built straight into the current scene. This time it is closed by the
        // input button named "OptionsMenu" instead of a touch.
        menu = Options(Four);
        Host.Run(0.4f);
        Host.Button("OptionsMenu");
        Host.Step();
        Assert.True(menu == null && Time.timeScale == 1 && GameManager.IsPlaying);
    }

    [Fact]
    public void RetryReloadsTheLevel()
    {
        OptionsScene(Four);
        Touch("Retry");
        // One build came from the first load and one from the reload that Retry caused.
        Assert.Equal(2, Builds);
        Assert.Equal(1, Application.loadedLevel);
        // A mouse click, with no touch, works the same.
        Host.Step();
        Assert.True(Host.ClickOn("Retry"));
        Host.Step();
        Assert.Equal(3, Builds);
    }

    [Fact]
    public void InGameSettingsOpensTheSettingsMenu()
    {
        OptionsScene(Four);
        Touch("Settings");
        Host.Step();
        Assert.NotNull(GameObject.FindGameObjectWithTag("SettingsMenu"));
        Assert.False(Drawn("Continue"));
    }

    [Fact]
    public void WithThreeLabelsTheButtonsShiftAndMainMenuLoadsTheMainMenu()
    {
        // With three labels there is no Continue button, yet "Main Menu" still loads index 0.
        OptionsScene("Retry", "Settings", "Main Menu");
        Touch("Main Menu");
        Assert.Equal(0, Application.loadedLevel);
    }
}
