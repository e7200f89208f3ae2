/*
 * Checks GameManager in the build that Scene sets up. The HUD is tested through Host's recorded
 * draws, matched by text or by pixel rectangle, and its buttons and slider through simulated
 * touches and clicks; the other tests cover fading removal, level advance, time-out, game over,
 * score bonuses and pausing. Build refills the fields for each level it creates, so after a level
 * change they hold that level's objects, with Enemy null in Level2.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameManagerTests : GameTest
{
    private GameManager Manager;
    private Camera Cam;
    private TargetController Target;
    private GameObject Enemy;

    /// <summary>
    /// The HUD draws icons under their texture names in brackets, so the tests look for them as
    /// "[Rocket]", "[SniperOff]" and so on.
    /// </summary>
    private static Texture Tex(string name)
    {
        return new Texture { name = name };
    }

    /// <summary>A menu template tagged as the in-game menu, as the game's menus are.</summary>
    private static GameObject Menu(string name)
    {
        GameObject menu = Host.Prefab(name);
        // This tag is what lets Count find the menu's clones.
        menu.tag = Tags.OptionsMenuTag;
        return menu;
    }

    /// <summary>
    /// Build list MainMenu, Level1, Level2; each level holds the manager with its HUD layout, menus
    /// and sound template, the main camera, a target, one launcher of each type and, unless it is
    /// the last level, an enemy. Level1 is loaded.
    /// </summary>
    private void Scene()
    {
        Level("MainMenu", () => { });
        Level("Level1", () => Build(true));
        Level("Level2", () => Build(false));
        Host.LoadLevel(1);
    }

    private void Build(bool enemy)
    {
        Manager = Make<GameManager>("GameManager", Tags.GameManagerTag);
        // Rects are fractions of the 800 x 480 screen: the rocket count sits at 0.1 x 800 = 80 and
        // 0.2 x 480 = 96 px, the loading bar is 80 px wide at full load and 9.6 px high, and the
        // slider starts at x 400 and is 200 px wide.
        Manager.TimerRect = new Rect(0.45f, 0, 0.1f, 0.05f);
        Manager.HealthValueRect = new Rect(0.1f, 0.05f, 0.25f, 0.05f);
        Manager.RocketIconTexture = Tex("Rocket");
        Manager.MachineGunIconTexture = Tex("MachineGun");
        Manager.FlackIconTexture = Tex("Flak");
        Manager.RocketCountTextRect = new Rect(0.1f, 0.2f, 0.05f, 0.05f);
        Manager.RocketLoadingRect = new Rect(0.1f, 0.25f, 0.1f, 0.02f);
        Manager.SniperButtonRect = new Rect(0.9f, 0.3f, 0.1f, 0.1f);
        Manager.SniperButtonTexture = Tex("SniperOn");
        Manager.ClosedSniperButtonTexture = Tex("SniperOff");
        Manager.OptionsButtonRect = new Rect(0.9f, 0, 0.1f, 0.1f);
        Manager.OptionsButtonTexture = Tex("Options");
        Manager.SensitivityRect = new Rect(0.5f, 0.9f, 0.25f, 0.05f);
        // This touch band spans x 320 to 640, so a touch at x 330 falls inside it though left of
        // the slider, giving the minimum.
        Manager.SensitivityTouchRect = new Rect(0.4f, 0.85f, 0.4f, 0.15f);
        Manager.OptionsMenuPref = Menu("OptionsMenu");
        Manager.GameOverMenuPref = Menu("GameOver");
        Manager.TimeOutMenuPref = Menu("TimeOut");
        Manager.GlobalSoundPref = Host.Prefab("Sound");
        Manager.GlobalSoundPref.AddComponent<AudioSource>();
        Manager.GlobalSoundPref.AddComponent<GlobalSoundClip>();
        Cam = Make<Camera>("Camera", Tags.MainCameraTag);
        Target = Make<TargetController>("Base", Tags.TargetTag);
        // Each launcher is named after its type, which is how Launcher finds it again.
        foreach (ProjectileLanuncher.ProjectileType type in new[] { ProjectileLanuncher.ProjectileType.Rocket, ProjectileLanuncher.ProjectileType.MachineGun, ProjectileLanuncher.ProjectileType.FlackBullet })
            Make<ProjectileLanuncher>(type.ToString(), Tags.ProjecileLauncherTag).Type = type;
        // Only Level1 has an enemy; Level2 has none, so it counts as cleared at once and the
        // manager asks for a level past the end of the build.
        Enemy = enemy ? new GameObject("Tank") { tag = Tags.EnemyTag } : null;
    }

    private static ProjectileLanuncher Launcher(string name)
    {
        return GameObject.Find(name).GetComponent<ProjectileLanuncher>();
    }

    /// <summary>
    /// Matches exact names such as "OptionsMenu(Clone)" among the objects with the menu tag.
    /// </summary>
    private static int Count(string name)
    {
        return System.Array.FindAll(GameObject.FindGameObjectsWithTag(Tags.OptionsMenuTag), g => g.name == name).Length;
    }

    /// <summary>
    /// Finds a recorded draw whose four rectangle values differ from the given ones by less than
    /// 0.01 in sum; a null text matches any draw, as the bar checks need.
    /// </summary>
    private static bool Drawn(string text, float x, float y, float width, float height)
    {
        return Host.Draws.Exists(d => (text == null || d.Text == text) && Mathf.Abs(d.Rect.x - x) + Mathf.Abs(d.Rect.y - y) + Mathf.Abs(d.Rect.width - width) + Mathf.Abs(d.Rect.height - height) < 0.01f);
    }

    /// <summary>
    /// At 1.6 s the timer reads "0 : 1", 0 minutes and 1 whole second; the short second run lets
    /// the HUD draw again with health 0.4.
    /// </summary>
    [Fact]
    public void HudDrawsTimerHealthAndEachLauncherType()
    {
        Scene();
        Host.Run(1.5f);
        Target.Health = 0.4f;
        Host.Run(0.1f);
        Assert.NotNull(Host.Find("0 : 1"));
        // 0.25 of the 800 x 480 design screen is 200 px; health 0.4 fills 80 px.
        Assert.True(Drawn(null, 80, 24, 80, 24));
        Assert.NotNull(Host.Find("Health"));
        foreach (string icon in new[] { "[Rocket]", "[MachineGun]", "[Flak]" })
            Assert.NotNull(Host.Find(icon));
        ProjectileLanuncher rocket = Launcher("Rocket");
        Assert.True(Drawn(rocket.FiredProjectilesCount().ToString(), 80, 96, 40, 24));
        Assert.True(Drawn(null, 80, 120, 80 * rocket.ProjectileLoading(), 9.6f));
    }

    /// <summary>
    /// Touching [SniperOff] narrows the camera to 10 degrees, and touching [SniperOn] brings it
    /// back to 60.
    /// </summary>
    [Fact]
    public void HudButtonsToggleSniperOpenOptionsAndSetSensitivity()
    {
        Scene();
        Host.Run(1);
        Host.TouchOn("[SniperOff]");
        Host.Step();
        Assert.Equal(10, Cam.fieldOfView);
        Host.Step();
        Host.TouchOn("[SniperOn]");
        Host.Step();
        Assert.Equal(60, Cam.fieldOfView);

        // Slider at x 400, 200 px wide: a touch at x 450 sets a quarter of the range, and it is
        // stored; one left of the slider gives the minimum.
        Host.Touch(450, 30);
        Host.Step();
        SettingsController.ReadSettings();
        Assert.Equal(0.1f + 1.9f * 0.25f, SettingsController.RotationSensitivity, 3);
        Host.Touch(330, 30);
        Host.Step();
        Assert.Equal(0.1f, SettingsController.RotationSensitivity, 3);
        // A mouse click on the slider at x 500 sets half the range, and it is stored.
        Host.Click(500, Screen.height - 30);
        Host.Step();
        SettingsController.ReadSettings();
        Assert.Equal(0.1f + 1.9f * 0.5f, SettingsController.RotationSensitivity, 3);

        Host.TouchOn("[Options]");
        Host.Step();
        Host.Step();
        // One touch on Options opens exactly one menu, hides the Options button and unlocks the
        // cursor.
        Assert.Equal(1, Count("OptionsMenu(Clone)"));
        Assert.Null(Host.Find("[Options]"));
        Assert.False(Screen.lockCursor);
    }

    /// <summary>
    /// A 1 s fade: at 0.5 s the material uses Transparent/Diffuse, the one instance that
    /// Shader.Find keeps for each name, and alpha is halfway at 0.5; just after 1 s the object is
    /// gone.
    /// </summary>
    [Fact]
    public void RemoveObjectWithFadeFadesThenDestroys()
    {
        Scene();
        Host.Step();
        GameObject wreck = new GameObject("Wreck");
        MeshRenderer mesh = wreck.AddComponent<MeshRenderer>();
        Manager.RemoveObjectWithFade(wreck, 1);
        Host.Run(0.5f);
        Assert.Equal(Shader.Find("Transparent/Diffuse"), mesh.material.shader);
        Assert.Equal(0.5f, mesh.material.color.a, 2);
        Assert.True(wreck != null);
        Host.Run(0.52f);
        Assert.True(wreck == null);
    }

    [Fact]
    public void NoEnemiesLeftStoresAndLoadsNextLevelButNotPastTheLast()
    {
        Scene();
        Host.Run(0.5f);
        Assert.Equal(1, Application.loadedLevel);
        Object.Destroy(Enemy);
        Host.Run(0.1f);
        Assert.Equal(2, Application.loadedLevel);
        // Clearing the value in memory before ReadSettings shows that the 2 comes from storage.
        SettingsController.LastFinishedLevel = -1;
        SettingsController.ReadSettings();
        Assert.Equal(2, SettingsController.LastFinishedLevel);
        // With no enemy in Level2, the manager asks for index 3, which the build lacks; the level
        // stays at 2 and the refusal is logged.
        Host.Run(0.1f);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Contains(Host.Logs, l => l.Contains("non added level"));
    }

    /// <summary>
    /// The warning comes at 1 s and the time-out at 2 s: by 1.1 s one Sound clone has played the
    /// warning clip once at the manager's volume of 0.3 and no menu exists; by 2.6 s the clone is
    /// gone and one time-out menu exists.
    /// </summary>
    [Fact]
    public void WarningSoundThenTimeOutMenu()
    {
        Scene();
        Manager.TimeOutWarningInterval = 1;
        Manager.TimeOutInterval = 2;
        Manager.TimeOutAudioClip = new AudioClip("Warning", 0.5f);
        Manager.gameObject.AddComponent<AudioSource>().volume = 0.3f;
        Host.Run(1.1f);
        GameObject sound = GameObject.Find("Sound(Clone)");
        Assert.Equal(new[] { Manager.TimeOutAudioClip }, sound.audio.Played);
        Assert.Equal(0.3f, sound.audio.volume);
        Assert.Equal(0, Count("TimeOut(Clone)"));
        Host.Run(1.5f);
        Assert.True(sound == null);
        Assert.Null(GameObject.Find("Sound(Clone)"));
        Assert.Equal(1, Count("TimeOut(Clone)"));
    }

    [Fact]
    public void GameOverMenuWhenTargetsHealthIsGone()
    {
        Scene();
        Host.Run(0.5f);
        Assert.Equal(0, Count("GameOver(Clone)"));
        Target.projectileHit(1, Vector3.zero);
        Host.Run(0.5f);
        Assert.Equal(1, Count("GameOver(Clone)"));
    }

    /// <summary>
    /// gotScore(1) adds 10 rockets, 500 bullets and 50 flak shells to their launchers;
    /// GotExtraHealth is private, so reflection reads it, set soon after the score and cleared once
    /// the base falls to 0.9.
    /// </summary>
    [Fact]
    public void GotScoreAddsEachLaunchersBonusAndExtraHealthColour()
    {
        Scene();
        Host.Step();
        int rockets = Launcher("Rocket").RocketAmmoCount, bullets = Launcher("MachineGun").MachineGunAmmoCount, flak = Launcher("FlackBullet").FlackAmmoCount;
        Manager.gotScore(1);
        Assert.Equal(rockets + 10, Launcher("Rocket").RocketAmmoCount);
        Assert.Equal(bullets + 500, Launcher("MachineGun").MachineGunAmmoCount);
        Assert.Equal(flak + 50, Launcher("FlackBullet").FlackAmmoCount);
        FieldInfo extra = typeof(GameManager).GetField("GotExtraHealth", BindingFlags.NonPublic | BindingFlags.Instance);
        Host.Run(0.2f);
        Assert.True((bool)extra.GetValue(Manager));
        Target.Health = 0.9f;
        Host.Run(0.2f);
        Assert.False((bool)extra.GetValue(Manager));
    }

    /// <summary>
    /// Pausing sets timeScale to 0 and hides the stick's knob; destroying the enemy while paused
    /// does not change the level, but the first step after resuming loads Level2.
    /// </summary>
    [Fact]
    public void ResumeGamePausesAndResumesEveryObject()
    {
        Scene();
        TouchScroller stick = Make<TouchScroller>("Stick");
        stick.ScrollerTextureBackground = new Texture { name = "Pad", width = 128, height = 128 };
        stick.ScrollerTexture = Tex("Knob");
        Host.Run(0.1f);
        Assert.NotNull(Host.Find("[Knob]"));
        GameManager.ResumeGame(false);
        Host.Run(0.5f);
        Assert.False(GameManager.IsPlaying);
        Assert.Equal(0, Time.timeScale);
        Assert.Null(Host.Find("[Knob]"));
        Object.Destroy(Enemy);
        Host.Run(0.1f);
        Assert.Equal(1, Application.loadedLevel);
        GameManager.ResumeGame(true);
        Host.Step();
        Assert.True(GameManager.IsPlaying);
        Assert.NotNull(Host.Find("[Knob]"));
        Assert.Equal(2, Application.loadedLevel);
    }
}
