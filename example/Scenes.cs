// The build list and the scenes, made in code from the game's real classes. Textures and clips
// are blank placeholders; rects are fractions of the screen, as the scripts expect.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each method below builds one scene from new GameObjects; Register hands the scene methods to
/// Host, and the Host.Prefab objects are handed to scripts as their templates.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Registers thirteen levels: Download, MainMenu, then a Loader and a Level for each of levels
    /// 1 to 5, then NextVersion. Loader and Level names repeat five times, so only an index tells
    /// those levels apart.
    /// </summary>
    public static void Register()
    {
        Host.AddLevel("Download", Download);
        Host.AddLevel("MainMenu", MainMenuScene);
        for (int level = 1; level <= 5; level++)
        {
            // A fresh copy per pass: the for loop has one level variable, so lambdas capturing it
            // directly would all see 6 after the loop; each lambda here keeps its own value from 1
            // to 5.
            int number = level;
            Host.AddLevel("Loader", () => Loader(number));
            Host.AddLevel("Level", () => Level(number));
        }
        Host.AddLevel("NextVersion", NextVersionScene);
    }

    private static Texture Blank(string name)
    {
        return new Texture { name = name };
    }

    private static AudioClip Clip(string name)
    {
        return new AudioClip(name, 0.5f);
    }

    /// <summary>
    /// Creates a new GameObject with the given name and tag, adds a T to it and returns that
    /// component; callers reach the object through its gameObject.
    /// </summary>
    private static T Make<T>(string name, string tag = "Untagged") where T : Component
    {
        return new GameObject(name) { tag = tag }.AddComponent<T>();
    }

    /// <summary>
    /// Here trigger is true only for projectiles and tank nodes, and false for the terrain, base,
    /// tank and hull.
    /// </summary>
    private static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Every scene method calls this first, so each scene has one object with the main-camera tag.
    /// </summary>
    private static void Camera()
    {
        Make<Camera>("Main Camera", Tags.MainCameraTag);
    }

    /// <summary>
    /// GlobalSoundClip plays through the object's AudioSource, so the template carries both; it is
    /// built once per level and shared.
    /// </summary>
    private static GameObject SoundTemplate()
    {
        GameObject sound = Host.Prefab("GlobalSound");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<GlobalSoundClip>();
        return sound;
    }

    /// <summary>
    /// The settings menu template, tagged so that scripts can find an open copy by its tag.
    /// </summary>
    private static GameObject SettingsTemplate()
    {
        GameObject settings = Host.Prefab("SettingsMenu");
        settings.tag = Tags.SettingsMenuTag;
        settings.AddComponent<SettingsController>();
        return settings;
    }

    private static void Download()
    {
        Camera();
        DownloadObbExample download = Make<DownloadObbExample>("Downloader");
        download.gameObject.AddComponent<AudioSource>();
        download.BackgroundTexture = Blank("background");
        // (0, 0, 1, 1) spans the whole screen.
        download.BackgroundRect = new Rect(0, 0, 1, 1);
        download.TitleTextRect = new Rect(0.1f, 0.1f, 0.8f, 0.1f);
        download.ProgressRect = new Rect(0.2f, 0.4f, 0.6f, 0.05f);
        download.ProgressTextRect = new Rect(0.2f, 0.5f, 0.6f, 0.1f);
        download.ErrorMessageRect = new Rect(0.2f, 0.6f, 0.6f, 0.1f);
        // Through Utilities.GetCoordinatesFromRectPercents on an 800 x 480 screen this becomes x
        // 280, y 360, 240 by 48 pixels; it is centred, since 0.35 + 0.3 / 2 = 0.5.
        download.DownloadButtonRect = new Rect(0.35f, 0.75f, 0.3f, 0.1f);
        download.ButtonStyle = new GUIStyle();
        download.TextStyle = new GUIStyle();
        download.TitleTextStyle = new GUIStyle();
        download.ProgressSkin = new GUISkin();
    }

    private static void MainMenuScene()
    {
        Camera();
        MainMenu menu = Make<MainMenu>("MainMenu", Tags.MainMenuTag);
        menu.BackgroundTexture = Blank("background");
        menu.BackgroundRect = new Rect(0, 0, 1, 1);
        menu.OptionsRect = new Rect(0.3f, 0.2f, 0.4f, 0.6f);
        // Five entries, in the order the menu shows them.
        menu.Options = new[] { "New Game", "Continue", "Settings", "More Games", "Quit" };
        menu.TextStyle = new GUIStyle();
        menu.MenuBack = Clip("back");
        menu.MenuSelect = Clip("select");
        menu.MenuWrong = Clip("wrong");
        // The menu is given the template rather than a settings object already in the scene.
        menu.SettingsPref = SettingsTemplate();
    }

    private static void Loader(int level)
    {
        Camera();
        LoaderController loader = Make<LoaderController>("Loader");
        loader.gameObject.AddComponent<AudioSource>();
        loader.BackgroundTexture = Blank("background");
        loader.BackgroundRect = new Rect(0, 0, 1, 1);
        loader.LevelTitleRect = new Rect(0.1f, 0.05f, 0.8f, 0.1f);
        loader.LevelDescriptionRect = new Rect(0.1f, 0.2f, 0.8f, 0.4f);
        loader.StartButtonRect = new Rect(0.55f, 0.75f, 0.2f, 0.1f);
        loader.MainMenuRect = new Rect(0.05f, 0.88f, 0.2f, 0.1f);
        // The title is the loader's only per-level difference, for example "Level 3".
        loader.TitleText = "Level " + level;
        loader.LevelDescriptionText = "Hold the base against the enemy tank.";
        loader.DescriptionTextStyle = new GUIStyle();
        loader.StartButtonStyle = new GUIStyle();
        loader.TitleTextStyle = new GUIStyle();
        loader.MenuSelectedSoundClip = Clip("select");
    }

    private static void NextVersionScene()
    {
        Camera();
        NextVersion next = Make<NextVersion>("NextVersion");
        next.gameObject.AddComponent<AudioSource>();
        next.BackgroundTexture = Blank("background");
        next.BackgroundRect = new Rect(0, 0, 1, 1);
        next.NextVersionButtonRect = new Rect(0.55f, 0.7f, 0.3f, 0.1f);
        next.MainMenuRect = new Rect(0.15f, 0.7f, 0.3f, 0.1f);
        next.ButtonStyle = new GUIStyle();
    }

    /// <summary>
    /// Builds one in-game menu template; all menus of a level share the sound and settings
    /// templates passed in.
    /// </summary>
    private static GameObject MenuTemplate(string title, string[] labels, GameObject sound, GameObject settings)
    {
        // The prefab takes the menu's title as its name, so each of the three menus is a separate
        // template.
        GameObject menu = Host.Prefab(title);
        menu.tag = Tags.OptionsMenuTag;
        menu.AddComponent<AudioSource>();
        OptionsController options = menu.AddComponent<OptionsController>();
        options.Title = title;
        options.ButtonsLabel = labels;
        // Only the Options menu passes four labels, starting with Continue, so only it has
        // Continue enabled; Game Over and Time Out pass three.
        options.ContinueEnabled = labels.Length == 4;
        options.BackgroundTexture = Blank("menu");
        options.BackgroundRect = new Rect(0.2f, 0.1f, 0.6f, 0.8f);
        options.TitleRect = new Rect(0.3f, 0.12f, 0.4f, 0.1f);
        options.ButtonsToolBarRect = new Rect(0.3f, 0.25f, 0.4f, 0.6f);
        options.ButtonStyle = new GUIStyle();
        options.TitleStyle = new GUIStyle();
        options.SettingsObject = settings;
        options.GlobalSoundPref = sound;
        options.MenuBack = Clip("back");
        options.MenuWrong = Clip("wrong");
        options.MenuSelection = Clip("select");
        return menu;
    }

    /// <summary>
    /// One sound template and one settings template are made per level and handed to every menu,
    /// the manager and the tank.
    /// </summary>
    private static void Level(int level)
    {
        Camera();
        GameObject sound = SoundTemplate();
        GameObject settings = SettingsTemplate();
        // Kept in a variable because the GameManager and the base both take this same Game Over
        // template.
        GameObject gameOver = MenuTemplate("Game Over", new[] { "Retry", "Settings", "Main Menu" }, sound, settings);

        GameManager manager = Make<GameManager>("GameManager", Tags.GameManagerTag);
        manager.gameObject.AddComponent<AudioSource>();
        manager.GlobalSoundPref = sound;
        manager.TimeOutAudioClip = Clip("timeout");
        manager.OptionsMenuPref = MenuTemplate("Options", new[] { "Continue", "Retry", "Settings", "Main Menu" }, sound, settings);
        manager.GameOverMenuPref = gameOver;
        manager.TimeOutMenuPref = MenuTemplate("Time Out", new[] { "Retry", "Settings", "Main Menu" }, sound, settings);
        manager.TimerBackgroiundTexture = Blank("timer");
        manager.TimerRect = new Rect(0.45f, 0.02f, 0.1f, 0.06f);
        manager.TimerTextStyle = new GUIStyle();
        manager.TimerWarningStyle = new GUIStyle();
        manager.HealthBackground = Blank("health");
        manager.HealthBackgroundRect = new Rect(0.02f, 0.02f, 0.3f, 0.05f);
        manager.HealthValueRect = new Rect(0.02f, 0.02f, 0.3f, 0.05f);
        manager.HealthTextRect = new Rect(0.02f, 0.08f, 0.1f, 0.05f);
        manager.HealthValueColor = Color.green;
        manager.ExtraHealthValueColor = Color.blue;
        manager.HealthTextStyle = new GUIStyle();
        manager.MachineGunIconTexture = Blank("machine gun");
        manager.MachineGunIconRect = new Rect(0.85f, 0.02f, 0.05f, 0.08f);
        manager.MachineGunLoadingRect = new Rect(0.85f, 0.1f, 0.1f, 0.02f);
        manager.MachineGunCountTextRect = new Rect(0.91f, 0.02f, 0.06f, 0.08f);
        manager.MachineGunCountTextStyle = new GUIStyle();
        manager.RocketCountTextStyle = new GUIStyle();
        manager.FlakCountTextStyle = new GUIStyle();
        manager.SniperButtonTexture = Blank("sniper on");
        manager.ClosedSniperButtonTexture = Blank("sniper off");
        manager.SniperButtonRect = new Rect(0.88f, 0.6f, 0.1f, 0.15f);
        manager.OptionsButtonTexture = Blank("options");
        manager.OptionsButtonRect = new Rect(0.88f, 0.8f, 0.1f, 0.15f);
        manager.SensitivityRect = new Rect(0.35f, 0.9f, 0.3f, 0.05f);
        // The touch rect spans y 0.88 to 0.98 against the slider's 0.90 to 0.95: a taller area
        // over the same columns.
        manager.SensitivityTouchRect = new Rect(0.35f, 0.88f, 0.3f, 0.1f);
        manager.SensitiviySliderSkin = new GUISkin();

        // Layer 8 is the one HelpController's landing raycast masks with 1 << 8, so help drops
        // land on this terrain.
        GameObject terrain = new GameObject("Terrain") { tag = Tags.TerrainTag, layer = 8 };
        // A 1000 x 1 x 1000 box centred at y -0.5 puts its top face at y 0, below the base, flak
        // and nodes.
        Box(terrain, new Vector3(1000, 1, 1000), false).center = new Vector3(0, -0.5f, 0);

        TargetController target = Make<TargetController>("Base", Tags.TargetTag);
        target.transform.position = new Vector3(0, 1, 0);
        target.gameObject.AddComponent<AudioSource>();
        // A solid box, not a trigger: the projectiles' own trigger boxes make OnTriggerEnter fire,
        // and ProjectileController passes an enemy shell's power to this TargetController.
        Box(target.gameObject, new Vector3(10, 4, 10), false);
        target.GameOverMenuPref = gameOver;
        target.ExplosionPosition = target.gameObject;

        FlakController flak = Make<FlakController>("Flak", Tags.TouchListenerTag);
        flak.transform.position = new Vector3(0, 1, 0);
        flak.MotorLeftRight = true;
        ProjectileLanuncher launcher = Make<ProjectileLanuncher>("MachineGun", Tags.ProjecileLauncherTag);
        // As a child 2 units ahead of the flak, the gun turns with it and fires from its own
        // position along its forward.
        launcher.transform.parent = flak.transform;
        launcher.transform.localPosition = new Vector3(0, 0, 2);
        launcher.Type = ProjectileLanuncher.ProjectileType.MachineGun;
        // Type MachineGun makes the launcher spend and check only this count: at its default
        // LoadingInterval of 0.1 s, 200 shots take at least 20 s of firing.
        launcher.MachineGunAmmoCount = 200;
        // Bullet power 0.3, against 0.05 for the tank's shell below.
        launcher.ProjectileObject = Projectile("Bullet", 0.3f);

        // The literal tag "TouchScroller" is the one ProjectileLanuncher.Start looks up, so the
        // gun can tell a touch the scroller holds from one that fires.
        TouchScroller scroller = Make<TouchScroller>("TouchScroller", "TouchScroller");
        scroller.ScrollerTextureBackground = new Texture { name = "stick background", width = 128, height = 128 };
        scroller.ScrollerTexture = new Texture { name = "stick", width = 48, height = 48 };
        scroller.BackgroundRect = new Rect(0.02f, 0.6f, 0.2f, 0.35f);
        scroller.ScrollerRect = new Rect(0, 0, 0.07f, 0.12f);

        Tank(level, target.gameObject, sound);
    }

    /// <summary>
    /// No gravity, since ProjectileController moves the projectile itself along its forward at
    /// Speed, 100 units per second by default; the trigger box is what gives it OnTriggerEnter.
    /// </summary>
    private static GameObject Projectile(string name, float power)
    {
        GameObject projectile = Host.Prefab(name);
        projectile.tag = Tags.ProjectileTag;
        Box(projectile, new Vector3(0.3f, 0.3f, 0.3f), true);
        projectile.AddComponent<Rigidbody>().useGravity = false;
        projectile.AddComponent<ProjectileController>().ProjectilePower = power;
        projectile.AddComponent<LifeTime>().LifeTimeInterval = 3;
        return projectile;
    }

    /// <summary>An enemy tank that drives along two nodes toward the base and fires at it.</summary>
    private static void Tank(int level, GameObject target, GameObject sound)
    {
        TankController tank = Make<TankController>("Tank", Tags.TankTag);
        // Starts 200 units out along z, facing Vector3.back, toward the base at the origin.
        tank.transform.position = new Vector3(0, 0.5f, 200);
        tank.transform.rotation = Quaternion.LookRotation(Vector3.back);
        tank.gameObject.AddComponent<AudioSource>().clip = Clip("motor");
        Box(tank.gameObject, new Vector3(4, 2, 6), false);
        tank.Health = 1;
        // Level 1 gives 9, level 5 gives 13; each node copies this speed below.
        tank.MovingSpeed = 8 + level;
        tank.GlobalSoundPref = sound;
        tank.ExplosionSoundClip = Clip("explosion");
        tank.ExplosionPoint = tank.gameObject;
        GameObject explosion = Host.Prefab("Explosion");
        explosion.AddComponent<ParticleController>();
        // One explosion template serves both particle fields.
        tank.HightExplosionPaticleSystem = explosion;
        tank.LowExplosionParticleSystem = explosion;

        // Hero projectiles pass their hits to an EnemyPart, so the hull is what the player's
        // bullets damage; MainObject points it back at the tank.
        EnemyPart hull = Make<EnemyPart>("Hull", Tags.EnemyTag);
        hull.transform.parent = tank.transform;
        hull.transform.localPosition = Vector3.zero;
        hull.MainObject = tank.gameObject;
        Box(hull.gameObject, new Vector3(4, 2, 6), false);

        GunTurretController turret = Make<GunTurretController>("Turret", Tags.TurretTag);
        turret.transform.parent = tank.transform;
        turret.transform.localPosition = new Vector3(0, 1.5f, 0);
        // The turret aims at the base object passed in.
        turret.FiringTarget = target;
        turret.ShootingForward = turret.gameObject;
        turret.ProjectileObject = Projectile("Shell", 0.05f);

        var nodes = new List<TankNode>();
        // Two nodes between the tank at z 200 and the base at 0: the first at 120, the second at
        // 40.
        foreach (float z in new[] { 120f, 40f })
        {
            TankNode node = Make<TankNode>("TankNode", Tags.NodeTag);
            node.transform.position = new Vector3(0, 0.5f, z);
            // Only the first node's trigger box starts enabled, since nodes is empty only on the
            // first pass.
            Box(node.gameObject, new Vector3(10, 4, 4), true).enabled = nodes.Count == 0;
            node.TankControllerObject = tank.gameObject;
            node.MovingSpeed = tank.MovingSpeed;
            // Links the node before to this one, making the chain 120 to 40; the last node's
            // NextTankNode stays unset.
            if (nodes.Count > 0)
                nodes[nodes.Count - 1].NextTankNode = node.gameObject;
            nodes.Add(node);
        }
        // The second node's StartMoving is cleared, and the tank is pointed at the node at z 120.
        nodes[1].StartMoving = false;
        tank.NextTankNode = nodes[0].gameObject;
    }
}
