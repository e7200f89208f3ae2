/*
 * Runs one level's in-game HUD and flow as a Unity component: it draws the timer, the shared
 * health bar, ammo panels, the sniper and options buttons and a sensitivity slider. It also fades
 * queued objects out before destroying them, loads the next level when no enemies remain, and
 * opens game-over or time-out menus. The first FixedUpdate or OnGUI call runs a one-time
 * initialize that caches shaders, the camera, launchers, textures and pixel rects. After that,
 * OnGUI draws the HUD each GUI call, and FixedUpdate advances fades, the health-refresh throttle
 * and the level-end check. Static state (the shader references, the fade queue and IsPlaying) is
 * shared by every instance and by the static helpers.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// When false, CheckToLoadNextLevel never loads another level, even with no enemies left.
    /// </summary>
    public bool LoadNextLevel = true;

    /// <summary>
    /// Seconds since level load after which drawTimer spawns the time-out menu; the warning style
    /// and sound start at TimeOutWarningInterval, so the warning value should be the smaller one.
    /// </summary>
    public float TimeOutInterval = 120;
    public float TimeOutWarningInterval = 100;

    /// <summary>
    /// Debug mode suppresses the game-over menu, the time-out menu and automatic level loading.
    /// </summary>
    public bool DebugMode;

    /// <summary>
    /// Throttle flag for the health query: OnGUI clears it after refreshing CurrentHealth, and
    /// FixedUpdate sets it again once FrameIntervalTimer reaches FrameInterval.
    /// </summary>
    private bool OnGUIFrame = true;

    public GUIStyle TimerTextStyle;

    public GUIStyle TimerWarningStyle;

    public Texture TimerBackgroiundTexture;

    public GameObject GlobalSoundPref;

    public AudioClip TimeOutAudioClip;

    public Rect TimerRect;

    public Rect HealthBackgroundRect;

    public Rect HealthValueRect;

    public Rect HealthTextRect;

    public Texture HealthBackground;

    public Color HealthValueColor;

    public Color ExtraHealthValueColor;

    public GUIStyle HealthTextStyle;

    //  temp rect for current fram ,may or not be the same as the public one depends on the screen dimentions

    private Rect TimerRectPosition;

    private Rect HealthBackgroundRectPosition;

    private Rect HealthValueRectPosition;

    private Rect HealthTextPosition;

    /// <summary>
    /// Filled by initialize through Shader.Find and compared by reference in the shader-swap and
    /// fade code, so they must be set before those helpers run.
    /// </summary>
    public static Shader TransparentDiffuseShader;

    public static Shader ParticleAdditiveShader;

    public static Shader ParticleBlendedShader;

    public static Shader DiffuseShader;

    public static Shader SpecularShader;

    public static Shader MobileDiffuse;

    public static Shader MobileTransparent;

    public static Shader MobileSpecular;

    public static Shader MobileSelfIllumination;

    private ProjectileLanuncher[] ProjectileLaunchers;

    private Camera MainCamera;

    private float DefaultCameraFiledView;

    private int ScreenWidth;

    private int ScreenHeight;

    /// <summary>
    /// Number of objects tagged as targets or target guns when the level was initialised.
    /// </summary>
    private float TargetsCount;

    private Texture2D HealthValueColorTexture;

    private Texture2D HealthValueExtraColorTexture;

    /// <summary>
    /// Guards initialize so its setup runs only once per component, whether FixedUpdate or OnGUI
    /// gets there first.
    /// </summary>
    private bool initialized;

    /// <summary>
    /// When set, FixedUpdate and OnGUI do nothing, so there is no HUD, fading, health check or
    /// level advance.
    /// </summary>
    public bool Disable;

    private bool yes = true;

    private float FrameIntervalTimer;

    private float OptionsButtonTimer;

    private int counterx = 0;

    private float SwitchSniperModeTimer;

    /// <summary>
    /// Seconds between health refreshes; at 0.06 the HUD re-reads target health roughly sixteen
    /// times a second at most.
    /// </summary>
    private float FrameInterval = 0.06f;

    /// <summary>
    /// Minimum seconds between two openings of the options menu, checked in drawOptions.
    /// </summary>
    private float OptionsButtonInterval = 0.5f;

    /// <summary>
    /// Cooldown in seconds used by drawSniperButtontemp between two field-of-view toggles.
    /// </summary>
    private float SwitchSniperModeInterval = 2;

    private int counterxx = 0;

    /// <summary>
    /// Latch that makes a held sniper button or touch toggle the camera once, not on every GUI call
    /// while it is down.
    /// </summary>
    private bool SniperClicked;

    //  Projectiles Rect

    public Texture RocketIconTexture;

    public Color RocketLoadingBackground;

    public Color RocketLoadingForground;

    public Rect RocketIconRect;

    public Rect RocketLoadingRect;

    public Rect RocketCountTextRect;

    public GUIStyle RocketCountTextStyle;

    //  Rect in pixel used in current frame of the OnGui day not be the same as the percents rect

    private Rect RocketRectPosition;

    private Rect RocketLoadingRectPosition;

    private Rect RocketCountRectPosition;

    //  need for loading bar

    private Texture2D RocketLoadingBackGroundTexture;

    private Texture2D RocketLoadingForgroundTexture;

    public Texture MachineGunIconTexture;

    public Color MachineGunLoadingBackground;

    public Color MachineGunLoadingForground;

    public Rect MachineGunIconRect;

    public Rect MachineGunLoadingRect;

    public Rect MachineGunCountTextRect;

    public GUIStyle MachineGunCountTextStyle;

    //  Rect in pixel used in current frame of the OnGui day not be the same as the percents rect

    private Rect MachineGunRectPosition;

    private Rect MachineGunLoadingRectPosition;

    private Rect MachineGunCountTextRectPosition;

    //  need for loading bar

    private Texture2D MachineGunLoadingBackGroundTexture;

    private Texture2D MachineGunLoadingForgroundTexture;

    public Texture FlackIconTexture;

    public Color FlakLoadingBackground;

    public Color FlakLoadingForground;

    public Rect FlackIconRect;

    public Rect FlackLoadingRect;

    public Rect FlakCountTextRect;

    public GUIStyle FlakCountTextStyle;

    //  Rect in pixel used in current frame of the OnGui day not be the same as the percents rect

    private Rect FlakRectPosition;

    private Rect FlakLoadingRectPosition;

    private Rect FlakCountTextRectPosition;

    //  need for loading bar

    private Texture2D FlakLoadingBackGroundTexture;

    private Texture2D FlakLoadingForgroundTexture;

    /// <summary>
    /// Ammo added to each launcher of the matching type whenever gotScore is called.
    /// </summary>
    public int ScoreMachineGunAmmo = 500;

    public int ScoreFlakAmmo = 50;

    public int ScoreRocketAmmo = 10;

    private int counter = 0;

    private float CurrentHealth = 0;

    private static float timer = 0;

    /// <summary>
    /// Static queue of FadingObject entries shared by every GameManager; initialize clears it, and
    /// FadeAndDeleteQueuedObjects drains it.
    /// </summary>
    private static ArrayList list = new ArrayList();

    /// <summary>
    /// Mirrors the last ResumeGame call: false while the game is paused.
    /// </summary>
    public static bool IsPlaying = true;

    /// <summary>
    /// Ensures the time-out warning sound is spawned only once per level.
    /// </summary>
    private bool TimeOutSoundPlayed;

    /// <summary>
    /// Set by gotScore; while true the health bar uses the extra-health colour until health drops
    /// below full.
    /// </summary>
    private bool GotExtraHealth;

    // Rect position of buttons

    private Rect SniperButtonRectPosition;

    private Rect OptionsButtonRectPosition;

    public Rect SniperButtonRect;

    /// <summary>
    /// Field of view used in sniper mode; drawSniperButton compares the camera's FOV to it to
    /// choose the button texture.
    /// </summary>
    public int SniperCameraFieldView = 10;

    public Texture SniperButtonTexture;

    public Texture ClosedSniperButtonTexture;

    public Rect OptionsButtonRect;

    public Texture OptionsButtonTexture;

    public GameObject OptionsMenuPref;

    public GameObject GameOverMenuPref;

    public GameObject TimeOutMenuPref;

    //  Enable Sensitivity Change for platforms

    public bool EnableSensitivitySlider = true;

    public GUISkin SensitiviySliderSkin;

    public Rect SensitivityRect;

    public Rect SensitivityTouchRect;

    private Rect SensitivityRectPosition;

    private Rect SensitivityTouchRectPosition;

    private void Start()
    {
        Screen.lockCursor = true;
    }

    /// <summary>
    /// One-time setup, called at the top of both FixedUpdate and OnGUI. Shaders must be looked up
    /// before UpdateAllObjectsToMobileShaders compares against them. The camera must be found
    /// before its default FOV is stored, because the sniper toggle switches back to that value.
    /// </summary>
    private void initialize()
    {
        if (!initialized)
        {
            TransparentDiffuseShader = Shader.Find("Transparent/Diffuse");
            ParticleAdditiveShader = Shader.Find("Particles/Additive");
            ParticleBlendedShader = Shader.Find("Particles/Alpha Blended Premultiply");
            DiffuseShader = Shader.Find("Diffuse");
            SpecularShader = Shader.Find("Specular");
            MobileDiffuse = Shader.Find("Diffuse");
            MobileTransparent = Shader.Find("Transparent/Diffuse");
            // Runs over every GameObject in the scene, so its cost grows with scene size; it runs
            // once here.
            UpdateAllObjectsToMobileShaders();

            initialized = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            SettingsController.ReadSettings();
            MainCamera = GameObject.FindGameObjectWithTag(Tags.MainCameraTag).camera;
            DefaultCameraFiledView = MainCamera.fieldOfView;
            Screen.lockCursor = true;

            // A 1x1 texture filled with one colour, which GUI.DrawTexture stretches over any rect
            // to draw a solid bar.
            HealthValueColorTexture = new Texture2D(1, 1);
            HealthValueColorTexture.SetPixel(1, 1, HealthValueColor);
            HealthValueColorTexture.Apply();

            HealthValueExtraColorTexture = new Texture2D(1, 1);
            HealthValueExtraColorTexture.SetPixel(1, 1, ExtraHealthValueColor);
            HealthValueExtraColorTexture.Apply();

            TargetsCount = GameObject.FindGameObjectsWithTag(Tags.TargetTag).Length + GameObject.FindGameObjectsWithTag(Tags.TargetGunTag).Length;

            // The fade queue is static and can still hold entries from an earlier level, so it is
            // emptied before this level's fades begin.
            list.Clear();

            InitializeProjectileLaunchers();

            // ScreenWidth and ScreenHeight start at 0, so this first call always computes every
            // pixel rect.
            UpdatePositions();

            // Unpauses, broadcasts Resume(true) to every object and sets the time scale back to 1,
            // since a pause from a menu in a previous level can leave it at 0.
            ResumeGame(true);
            Time.timeScale = 1;
        }
    }

    /// <summary>
    /// Static and usable without an instance, but it depends on the static shader fields that
    /// initialize sets.
    /// </summary>
    public static void UpdateAllObjectsToMobileShaders()
    {
        foreach (GameObject gameObject in FindObjectsOfType(typeof(GameObject)))
        {
            UpdateToMobileShaders(gameObject);
        }
    }

    /// <summary>
    /// Replaces Diffuse or Specular shaders with MobileDiffuse on every renderer under the object.
    /// In Unity, reading Renderer.material gives that renderer its own material instance, while
    /// sharedMaterial(s) is the asset shared by all users. Both are changed so instanced and shared
    /// copies match.
    /// </summary>
    public static void UpdateToMobileShaders(GameObject gameObject)
    {
        foreach (Renderer rend in gameObject.GetComponentsInChildren<Renderer>())
        {
            if (rend.material.shader == DiffuseShader || rend.material.shader == SpecularShader)
            {
                rend.material.shader = MobileDiffuse;
                rend.sharedMaterial.shader = MobileDiffuse;
            }
        }

        foreach (MeshRenderer mesh in gameObject.GetComponentsInChildren<MeshRenderer>())
        {
            foreach (Material mat in mesh.materials)
            {
                if (mat.shader == DiffuseShader || mat.shader == SpecularShader)
                {
                    mat.shader = MobileDiffuse;
                }
            }

            foreach (Material mat in mesh.sharedMaterials)
            {
                if (mat.shader == DiffuseShader || mat.shader == SpecularShader)
                {
                    mat.shader = MobileDiffuse;
                }
            }
        }
    }

    /// <summary>
    /// Caches the ProjectileLanuncher of every object tagged as a launcher; each tagged object is
    /// expected to carry one, and a missing one leaves a null entry that the HUD loops later read.
    /// It also builds the 1x1 colour textures for each weapon's loading bar.
    /// </summary>
    private void InitializeProjectileLaunchers()
    {
        GameObject[] launcherObjects = GameObject.FindGameObjectsWithTag(Tags.ProjecileLauncherTag);
        ProjectileLaunchers = new ProjectileLanuncher[launcherObjects.Length];

        for (int i = 0; i < launcherObjects.Length; i++)
        {
            ProjectileLaunchers[i] = launcherObjects[i].GetComponent<ProjectileLanuncher>();
        }

        MachineGunLoadingBackGroundTexture = new Texture2D(1, 1);
        MachineGunLoadingForgroundTexture = new Texture2D(1, 1);

        MachineGunLoadingForgroundTexture.SetPixel(1, 1, MachineGunLoadingForground);
        MachineGunLoadingForgroundTexture.Apply();

        MachineGunLoadingBackGroundTexture.SetPixel(1, 1, MachineGunLoadingBackground);
        MachineGunLoadingBackGroundTexture.Apply();

        RocketLoadingForgroundTexture = new Texture2D(1, 1);
        RocketLoadingBackGroundTexture = new Texture2D(1, 1);

        RocketLoadingForgroundTexture.SetPixel(1, 1, RocketLoadingForground);
        RocketLoadingForgroundTexture.Apply();

        RocketLoadingBackGroundTexture.SetPixel(1, 1, RocketLoadingBackground);
        RocketLoadingBackGroundTexture.Apply();

        FlakLoadingBackGroundTexture = new Texture2D(1, 1);
        FlakLoadingForgroundTexture = new Texture2D(1, 1);

        FlakLoadingForgroundTexture.SetPixel(1, 1, FlakLoadingForground);
        FlakLoadingForgroundTexture.Apply();

        FlakLoadingBackGroundTexture.SetPixel(1, 1, FlakLoadingBackground);
        FlakLoadingBackGroundTexture.Apply();
    }

    /// <summary>
    /// Recomputes every cached pixel rect and font size only when the screen size differs from the
    /// size cached last time. OnGUI calls it on each pass, so rotation or window resizes are picked
    /// up without repeating the work on each call.
    /// </summary>
    private void UpdatePositions()
    {
        if (ScreenWidth != Screen.width || ScreenHeight != Screen.height)
        {
            //  projectiles
            MachineGunRectPosition = Utilities.GetCoordinatesFromRectPercents(MachineGunIconRect, true);

            MachineGunLoadingRectPosition = Utilities.GetCoordinatesFromRectPercents(MachineGunLoadingRect, true);

            MachineGunCountTextRectPosition = Utilities.GetCoordinatesFromRectPercents(MachineGunCountTextRect, true);


            RocketRectPosition = Utilities.GetCoordinatesFromRectPercents(RocketIconRect, true);

            RocketLoadingRectPosition = Utilities.GetCoordinatesFromRectPercents(RocketLoadingRect, true);

            RocketCountRectPosition = Utilities.GetCoordinatesFromRectPercents(RocketCountTextRect, true);


            FlakRectPosition = Utilities.GetCoordinatesFromRectPercents(FlackIconRect, true);

            FlakLoadingRectPosition = Utilities.GetCoordinatesFromRectPercents(FlackLoadingRect, true);

            FlakCountTextRectPosition = Utilities.GetCoordinatesFromRectPercents(FlakCountTextRect, true);

            // timer

            TimerRectPosition = Utilities.GetCoordinatesFromRectPercents(TimerRect, true);

            // health

            HealthBackgroundRectPosition = Utilities.GetCoordinatesFromRectPercents(HealthBackgroundRect, true);

            HealthTextPosition = Utilities.GetCoordinatesFromRectPercents(HealthTextRect, true);

            HealthValueRectPosition = Utilities.GetCoordinatesFromRectPercents(HealthValueRect, true);

            // The HUD rects above pass true and the button and slider rects pass false; the flag
            // is handed to Utilities unchanged.
            SniperButtonRectPosition = Utilities.GetCoordinatesFromRectPercents(SniperButtonRect, false);

            OptionsButtonRectPosition = Utilities.GetCoordinatesFromRectPercents(OptionsButtonRect, false);

            SensitivityRectPosition = Utilities.GetCoordinatesFromRectPercents(SensitivityRect, false);

            SensitivityTouchRectPosition = Utilities.GetCoordinatesFromRectPercents(SensitivityTouchRect, false);

            // The new size is cached only after every rect is recomputed, so the check above stays
            // true until all of them are refreshed.
            ScreenWidth = Screen.width;

            ScreenHeight = Screen.height;


            // The styles are passed by ref so Utilities can assign a rescaled style back into
            // these fields.
            Utilities.UpdateFontSize(ref HealthTextStyle);

            Utilities.UpdateFontSize(ref RocketCountTextStyle);

            Utilities.UpdateFontSize(ref  MachineGunCountTextStyle);

            Utilities.UpdateFontSize(ref FlakCountTextStyle);
            Utilities.UpdateFontSize(ref TimerTextStyle);
            Utilities.UpdateFontSize(ref TimerWarningStyle);
        }
    }

    /// <summary>
    /// Queues the object for fading and switches opaque MobileDiffuse materials to
    /// MobileTransparent. The alpha written by FadeObject only shows on a transparent shader.
    /// FadeAndDeleteQueuedObjects later lowers alpha each fixed step and destroys the object after
    /// interval seconds.
    /// </summary>
    public void RemoveObjectWithFade(GameObject gameObject, float interval)
    {
        list.Add(new FadingObject(gameObject, interval));
        Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in renderers)
        {
            if (rend.material.shader == MobileDiffuse)
            {
                rend.material.shader = MobileTransparent;
            }

            if (rend.sharedMaterial.shader == MobileDiffuse)
            {
                rend.material.shader = MobileTransparent;
            }
        }

        // Every mesh material is switched, whatever its current shader, so multi-material meshes
        // fade as a whole.
        MeshRenderer[] meshRenders = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mesh in meshRenders)
        {
            foreach (Material m in mesh.materials)
            {
                m.shader = MobileTransparent;
            }
        }
    }

    /// <summary>
    /// Keeps each material's RGB and only replaces alpha; materials without a _Color property are
    /// skipped so the color setter is never used on them.
    /// </summary>
    private static void FadeMaterials(Material[] materials, float alpha)
    {
        for (int i = 0; i < materials.Length; i++)
        {
            if (materials[i].HasProperty("_Color"))
            {
                materials[i].color = new Color(materials[i].color.r, materials[i].color.g, materials[i].color.b, alpha);
            }
        }
    }

    private static void FadeMaterial(Material material, float alpha)
    {
        if (material.HasProperty("_Color"))
        {
            material.color = new Color(material.color.r, material.color.g, material.color.b, alpha);
        }
    }

    /// <summary>
    /// Particle shaders keep their colour in _TintColor rather than _Color, so particle systems
    /// fade through this property.
    /// </summary>
    private static void FadeTintMaterial(Material material, float alpha)
    {
        if (material.HasProperty("_TintColor"))
        {
            Color color = material.GetColor("_TintColor");
            material.SetColor("_TintColor", new Color(color.r, color.g, color.b, alpha));
        }
    }

    /// <summary>
    /// Unity's overloaded null check also treats a destroyed object as null, so an entry whose
    /// object was destroyed elsewhere is skipped here until its timer removes it.
    /// </summary>
    private static void FadeObject(GameObject gameObject, float alpha)
    {
        if (gameObject != null)
        {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer renderer in renderers)
            {
                FadeMaterial(renderer.material, alpha);
                FadeMaterial(renderer.sharedMaterial, alpha);
                foreach (Material material in renderer.materials)
                {
                    FadeMaterial(material, alpha);
                }
                foreach (Material material in renderer.sharedMaterials)
                {
                    FadeMaterial(material, alpha);
                }
            }
            // Particle systems are faded through their tint colour; their renderers may also be
            // reached by the Renderer loop above, where only _Color is touched.
            ParticleSystem[] psArray = gameObject.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in psArray)
            {
                FadeTintMaterial(ps.renderer.material, alpha);
                FadeTintMaterial(ps.renderer.sharedMaterial, alpha);
                foreach (Material material in ps.renderer.materials)
                {
                    FadeTintMaterial(material, alpha);
                }
                foreach (Material material in ps.renderer.sharedMaterials)
                {
                    FadeTintMaterial(material, alpha);
                }
            }
            MeshRenderer[] meshes = gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mesh in meshes)
            {
                FadeMaterial(mesh.renderer.material, alpha);
                FadeMaterial(mesh.renderer.sharedMaterial, alpha);
                foreach (Material material in mesh.renderer.materials)
                {
                    FadeMaterial(material, alpha);
                }
                foreach (Material material in mesh.renderer.sharedMaterials)
                {
                    FadeMaterial(material, alpha);
                }
            }
        }
    }

    /// <summary>
    /// Walks the hierarchy depth first. Enumerating a Transform yields only its direct children, so
    /// the recursive call is what reaches deeper levels. The root transform's own renderer is not
    /// faded here.
    /// </summary>
    private static void FadeObject(Transform childs, float alpha)
    {
        foreach (Transform child in childs)
        {
            if (child.renderer != null)
            {
                if (child.renderer.material != null)
                {
                    FadeMaterial(child.renderer.material, alpha);
                }
                if (child.renderer.sharedMaterial != null)
                {
                    FadeMaterial(child.renderer.sharedMaterial, alpha);
                }
                if (child.renderer.materials != null)
                {
                    FadeMaterials(child.renderer.materials, alpha);
                }
                if (child.renderer.sharedMaterials != null)
                {
                    FadeMaterials(child.renderer.sharedMaterials, alpha);
                }
            }
            if (child.childCount > 0)
            {
                FadeObject(child, alpha);
            }
        }
    }

    /// <summary>
    /// Advances every queued fade by one step. Alpha is 1 - timer / interval: with interval 2 and
    /// fixed steps of 0.02 s, alpha is 0.75 after 25 steps and reaches 0 at 100 steps, when the
    /// object is destroyed. RemoveAt shifts later entries down, so i is decremented to visit the
    /// entry that moved into slot i.
    /// </summary>
    private static void FadeAndDeleteQueuedObjects()
    {
        for (int i = 0; i < list.Count; i++)
        {
            FadingObject temp = (FadingObject)list[i];
            temp.timer += Time.deltaTime;

            FadeObject(temp.gameObject, 1 - temp.timer / temp.interval);

            if (temp.timer >= temp.interval)
            {
                Destroy(temp.gameObject);
                list.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so fades and the throttle
    /// timer advance in fixed-step time.
    /// </summary>
    private void FixedUpdate()
    {
        if (!Disable)
        {
            if (OnGUIFrame == false)
            {
                FrameIntervalTimer += Time.deltaTime;
                if (FrameIntervalTimer >= FrameInterval)
                {
                    FrameIntervalTimer = 0;
                    OnGUIFrame = true;
                }
            }
            // Initialisation has to happen before the fade queue and level check run, in case
            // FixedUpdate fires before the first OnGUI.
            initialize();
            FadeAndDeleteQueuedObjects();
            CheckToLoadNextLevel();
        }
    }

    /// <summary>
    /// Checks every fixed step. Once no enemy-tagged object remains, it records the next build
    /// index as the last finished level and loads it. If there is no next level in the build, it
    /// logs an error instead, and does so again on each step while the condition holds.
    /// </summary>
    private void CheckToLoadNextLevel()
    {
        if (!DebugMode && GameObject.FindGameObjectsWithTag(Tags.EnemyTag).Length == 0 && LoadNextLevel)
        {
            if (Application.loadedLevel + 1 < Application.levelCount)
            {
                SettingsController.SetLastFinishedLevel(Application.loadedLevel + 1);
                Application.LoadLevel(Application.loadedLevel + 1);
            }
            else
            {
                Debug.LogError("Game manager ask for loading  non added level ");
            }
        }
    }

    /// <summary>
    /// getHealth caps the ratio at 1 and this clamps it at 0, so the health bar width scales by a
    /// factor in the range 0 to 1.
    /// </summary>
    private void UpdateCurrentHealthValue()
    {
        CurrentHealth = getHealth();
        CurrentHealth = (CurrentHealth <= 0 ? 0 : CurrentHealth);
    }

    /// <summary>
    /// OnGUI can run several times per frame, once for each GUI event. Drawing and button checks
    /// repeat on each call, while the health query only runs when FixedUpdate has re-armed
    /// OnGUIFrame. While any object tagged as the options menu exists, the HUD is hidden and the
    /// cursor is released.
    /// </summary>
    private void OnGUI()
    {
        if (!Disable)
        {
            initialize();

            if (GameObject.FindGameObjectWithTag(Tags.OptionsMenuTag) == null)
            {
                UpdatePositions();
                drawTimer();

                if (OnGUIFrame)
                {
                    OnGUIFrame = false;
                    // Time already spent before this point also counts toward the next refresh
                    // interval.
                    FrameIntervalTimer += Time.deltaTime;

                    UpdateCurrentHealthValue();
                }

                drawHealthBar();

                drawProjectilesIconsCount();

                drawSensitivitySlider();

                drawSniperButton();

                drawOptions();

                Screen.lockCursor = true;
            }
            else
            {
                Screen.lockCursor = false;
            }
        }
    }

    /// <summary>
    /// With touches present, returns true for any touch inside the GUI rect while the finger is
    /// down, not just on touch start. The touch y is flipped because touch positions count from the
    /// screen bottom and GUI rects from the top. Without touches, it uses the named input button,
    /// which is true only in the frame the button went down.
    /// </summary>
    private bool IsButtonClicked(Rect rect, string buttonName)
    {
        if (Input.touchCount > 0)
        {
            foreach (Touch touch in Input.touches)
            {
                if (rect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                {
                    return true;
                }
            }
        }
        else
        {
            if (Input.GetButtonDown(buttonName))
            {
                return true;
            }
        }
        return false;
    }

    private void drawOptions()
    {
        GUI.DrawTexture(OptionsButtonRectPosition, OptionsButtonTexture);

        // The timer counts up only until it passes the interval and resets on each opening. A
        // click within 0.5 s of the last opening, or a touch still held, does not spawn a second
        // menu.
        if (IsButtonClicked(OptionsButtonRectPosition, "OptionsMenu") && OptionsButtonTimer > OptionsButtonInterval)
        {
            Instantiate(OptionsMenuPref, this.transform.position, this.transform.rotation);
            OptionsButtonTimer = 0;
        }
        else if (OptionsButtonTimer <= OptionsButtonInterval)
        {
            OptionsButtonTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// A press flips between the stored default FOV and the sniper FOV. Any other FOV value also
    /// goes back to the default. With default 60 and sniper 10, presses give 60 to 10 to 60.
    /// SniperClicked stays set until IsButtonClicked reports false, so a held touch toggles only
    /// once.
    /// </summary>
    private void drawSniperButton()
    {
        if (Camera.mainCamera.fieldOfView == SniperCameraFieldView)
        { GUI.DrawTexture(SniperButtonRectPosition, SniperButtonTexture); }
        else
        { GUI.DrawTexture(SniperButtonRectPosition, ClosedSniperButtonTexture); }

        if (SniperClicked == false)
        {
            if (IsButtonClicked(SniperButtonRectPosition, "SniperMode"))
            {
                SniperClicked = true;
                MainCamera.fieldOfView = (MainCamera.fieldOfView == DefaultCameraFiledView ? SniperCameraFieldView : DefaultCameraFiledView);
            }
        }
        else
        {
            if (!IsButtonClicked(SniperButtonRectPosition, "SniperMode"))
            {
                SniperClicked = false;
            }
        }
    }

    /// <summary>
    /// A time-based variant of the toggle. A press switches FOV and starts SwitchSniperModeTimer.
    /// Presses are ignored until the timer reaches SwitchSniperModeInterval and resets to 0, so
    /// with the default of 2 there is at most one toggle every two seconds.
    /// </summary>
    private void drawSniperButtontemp()
    {
        if (Camera.mainCamera.fieldOfView == SniperCameraFieldView)
        { GUI.DrawTexture(SniperButtonRectPosition, SniperButtonTexture); }
        else
        { GUI.DrawTexture(SniperButtonRectPosition, ClosedSniperButtonTexture); }

        if (SwitchSniperModeTimer <= 0)
        {
            if (IsButtonClicked(SniperButtonRectPosition, "SniperMode"))
            {
                SwitchSniperModeTimer += Time.deltaTime;

                MainCamera.fieldOfView = (MainCamera.fieldOfView == DefaultCameraFiledView ? SniperCameraFieldView : DefaultCameraFiledView);
            }
        }
        else
        {
            SwitchSniperModeTimer += Time.deltaTime;
            if (SwitchSniperModeTimer >= SwitchSniperModeInterval)
            {
                SwitchSniperModeTimer = 0;
            }
        }
    }

    /// <summary>
    /// Each weapon type has a single fixed HUD slot, so several launchers of the same type draw
    /// into the same rects and the last one is the one seen. Types other than these three get no
    /// HUD.
    /// </summary>
    private void drawProjectilesIconsCount()
    {
        if (ProjectileLaunchers != null)
        {
            foreach (ProjectileLanuncher l in ProjectileLaunchers)
            {
                switch (l.Type)
                {
                    case ProjectileLanuncher.ProjectileType.Rocket:

                        drawRocket_Icon_Loading_CountText(l);
                        break;

                    case ProjectileLanuncher.ProjectileType.MachineGun:

                        drawMachineGun_Icon_Loading_CountText(l);
                        break;

                    case ProjectileLanuncher.ProjectileType.FlackBullet:

                        drawFlak_Icon_Loading_CountText(l);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The loading bar is a background rect with a foreground drawn over it, scaled by
    /// ProjectileLoading(): a 200 px bar with loading 0.25 draws a 50 px foreground.
    /// </summary>
    private void drawMachineGun_Icon_Loading_CountText(ProjectileLanuncher l)
    {
        //  draw Icon

        GUI.DrawTexture(MachineGunRectPosition, MachineGunIconTexture);

        //  draw count number

        GUI.Label(MachineGunCountTextRectPosition, l.FiredProjectilesCount().ToString(), MachineGunCountTextStyle);

        //  draw loaidng bar

        GUI.DrawTexture(MachineGunLoadingRectPosition, MachineGunLoadingBackGroundTexture);

        GUI.DrawTexture(new Rect(MachineGunLoadingRectPosition.x,
                                    MachineGunLoadingRectPosition.y,
                                    MachineGunLoadingRectPosition.width * l.ProjectileLoading(),
                                    MachineGunLoadingRectPosition.height),
                                    MachineGunLoadingForgroundTexture);
    }

    /// <summary>
    /// Same layout as the machine-gun panel, using the flak rects, style and textures.
    /// </summary>
    private void drawFlak_Icon_Loading_CountText(ProjectileLanuncher l)
    {
        //  draw Icon

        GUI.DrawTexture(FlakRectPosition, FlackIconTexture);

        //  draw count number

        GUI.Label(FlakCountTextRectPosition, l.FiredProjectilesCount().ToString(), FlakCountTextStyle);

        //  draw loaidng bar

        GUI.DrawTexture(FlakLoadingRectPosition, FlakLoadingBackGroundTexture);

        GUI.DrawTexture(new Rect(FlakLoadingRectPosition.x,
                                    FlakLoadingRectPosition.y,
                                    FlakLoadingRectPosition.width * l.ProjectileLoading(),
                                    FlakLoadingRectPosition.height),
                                    FlakLoadingForgroundTexture);
    }

    /// <summary>
    /// Same layout as the machine-gun panel, using the rocket rects, style and textures.
    /// </summary>
    private void drawRocket_Icon_Loading_CountText(ProjectileLanuncher l)
    {
        //  draw Icon

        GUI.DrawTexture(RocketRectPosition, RocketIconTexture);

        //  draw count number

        GUI.Label(RocketCountRectPosition, l.FiredProjectilesCount().ToString(), RocketCountTextStyle);

        //  draw loaidng bar

        GUI.DrawTexture(RocketLoadingRectPosition, RocketLoadingBackGroundTexture);

        GUI.DrawTexture(new Rect(RocketLoadingRectPosition.x,
                                    RocketLoadingRectPosition.y,
                                    RocketLoadingRectPosition.width * l.ProjectileLoading(),
                                    RocketLoadingRectPosition.height),
                                    RocketLoadingForgroundTexture);
    }

    /// <summary>
    /// Adds current and full health of every object with the tag into the running totals. Each such
    /// object must carry a TargetController, which is used without a null check.
    /// </summary>
    private void getHealthByType(string tag, ref float sum, ref float FullHealth)
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
        {
            TargetController tc = g.GetComponent<TargetController>();

            sum += tc.getCurrentHealth();
            FullHealth += tc.getFullHealth();
            counter++;
        }
    }

    /// <summary>
    /// Health is the pooled ratio over all targets and target guns, not an average of per-target
    /// ratios. For targets at 30/100 and 50/200 it is 80/300, about 0.27.
    /// </summary>
    private float getHealth()
    {
        float sum = 0;
        float FullHealth = 0;

        getHealthByType(Tags.TargetTag, ref sum, ref FullHealth);

        getHealthByType(Tags.TargetGunTag, ref sum, ref FullHealth);

        counter = 0;
        float health = sum / FullHealth;

        // Each refresh that finds health at or below zero spawns another game-over menu, unless
        // debug mode is on.
        if (health <= 0 && !DebugMode)
        {
            Instantiate(GameOverMenuPref, this.transform.position, this.transform.rotation);
        }

        return (health > 1 ? 1 : health);
    }

    /// <summary>
    /// The filled part's width is the cached bar width times CurrentHealth; at 0.5 on a 300 px bar
    /// it is 150 px.
    /// </summary>
    private void drawHealthBar()
    {
        GUI.DrawTexture(HealthBackgroundRectPosition, HealthBackground, ScaleMode.StretchToFill, true);

        Rect HealthVluaeRect = new Rect(
                                HealthValueRectPosition.x,
                                HealthValueRectPosition.y,
                                HealthValueRectPosition.width * CurrentHealth,
                                HealthValueRectPosition.height);

        if (GotExtraHealth)
        {
            GUI.DrawTexture(HealthVluaeRect, HealthValueExtraColorTexture);

            // Extra-health colouring lasts only while health is full; the first refresh below 1
            // switches back to the normal colour for good, until the next gotScore.
            if (CurrentHealth < 1)
            {
                GotExtraHealth = false;
            }
        }
        else
        {
            GUI.DrawTexture(HealthVluaeRect, HealthValueColorTexture);
        }

        GUI.Label(HealthTextPosition, "Health", HealthTextStyle);
    }

    /// <summary>
    /// Timings use Time.timeSinceLevelLoad, which stops advancing while timeScale is 0. A paused
    /// game therefore does not run the timer toward time-out.
    /// </summary>
    private void drawTimer()
    {
        GUI.DrawTexture(TimerRectPosition, TimerBackgroiundTexture, ScaleMode.StretchToFill, true);

        if (Time.timeSinceLevelLoad >= TimeOutWarningInterval)
        {
            GUI.Label(TimerRectPosition, timeFormater(), TimerWarningStyle);

            if (!TimeOutSoundPlayed && GlobalSoundPref != null && TimeOutAudioClip != null)
            {
                // The sound is played through a spawned GlobalSoundClip object rather than this
                // component directly; the flag keeps it to one spawn.
                GlobalSoundClip temp = ((GameObject)Instantiate(GlobalSoundPref, transform.position, transform.rotation)).GetComponent<GlobalSoundClip>();
                temp.SetAudioSettingsForOneShoot(this.audio, TimeOutAudioClip);
                TimeOutSoundPlayed = true;
            }
        }
        else
        {
            GUI.Label(TimerRectPosition, timeFormater(), TimerTextStyle);
        }
        // This check runs on every HUD pass once the time is up, and each pass spawns another
        // time-out menu unless debug mode is on.
        if (Time.timeSinceLevelLoad >= TimeOutInterval && !DebugMode)
        {
            Instantiate(TimeOutMenuPref, transform.position, transform.rotation);
        }
    }

    /// <summary>
    /// Formats elapsed level time as whole minutes and seconds without zero padding: 125.7 s gives
    /// 2 : 5.
    /// </summary>
    private string timeFormater()
    {
        float sec = 60;
        return (int)(Time.timeSinceLevelLoad / sec) + " : " + ((int)Time.timeSinceLevelLoad % (int)sec);
    }

    /// <summary>
    /// Adds the configured ammo bonus to each cached launcher by its type and switches the health
    /// bar to the extra-health colour. The score argument does not affect the amounts.
    /// </summary>
    public void gotScore(float score)
    {
        GotExtraHealth = true;

        if (ProjectileLaunchers != null)
        {
            foreach (ProjectileLanuncher l in ProjectileLaunchers)
            {
                switch (l.Type)
                {
                    case ProjectileLanuncher.ProjectileType.Rocket:

                        l.RocketAmmoCount += ScoreRocketAmmo;

                        break;
                    case ProjectileLanuncher.ProjectileType.MachineGun:

                        l.MachineGunAmmoCount += ScoreMachineGunAmmo;

                        break;

                    case ProjectileLanuncher.ProjectileType.FlackBullet:

                        l.FlackAmmoCount += ScoreFlakAmmo;

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Static pause control. It sets the time scale to 0 or 1 and sends Resume with the flag to
    /// every GameObject. BroadcastMessage also reaches children, so a nested object gets the
    /// message once for itself and once for each ancestor. Objects without a Resume method are
    /// ignored.
    /// </summary>
    public static void ResumeGame(bool resume)
    {
        IsPlaying = resume;
        Time.timeScale = resume ? 1 : 0;

        foreach (GameObject g in FindObjectsOfType(typeof(GameObject)))
        {
            g.BroadcastMessage("Resume", resume, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Touches inside SensitivityTouchRectPosition map their x position onto the slider range. With
    /// a slider at x 100 and width 200, a touch at x 150 gives p 0.25. With a range of 1 to 5, the
    /// sensitivity becomes 2. p is not clamped here, so a touch left of the slider gives p below 0.
    /// Settings are written on every matching touch, and when the slider itself is moved.
    /// </summary>
    private void drawSensitivitySlider()
    {
        if (EnableSensitivitySlider)
        {
            GUI.skin = SensitiviySliderSkin;

            // HorizontalSlider returns the possibly moved value; settings are saved only when it
            // differs, not on every GUI pass.
            float d = GUI.HorizontalSlider(SensitivityRectPosition, SettingsController.RotationSensitivity, SettingsController.RotationSensitivityMin, SettingsController.RotationSensitivityMax);

            if (d != SettingsController.RotationSensitivity)
            {
                SettingsController.RotationSensitivity = d;
                SettingsController.WriteSettings();
            }

            if (Input.touchCount > 0)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (SensitivityTouchRectPosition.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                    {
                        // Only x is used and both x values are in screen pixels, so the touch y
                        // flip is needed only for the Contains test above.
                        float p = (touch.position.x - SensitivityRectPosition.x) / SensitivityRectPosition.width;

                        SettingsController.RotationSensitivity = (SettingsController.RotationSensitivityMin) + (SettingsController.RotationSensitivityMax - SettingsController.RotationSensitivityMin) * p;
                        SettingsController.WriteSettings();
                    }
                }
            }

            // The skin is reset so later GUI drawing in the same pass uses the default skin rather
            // than the slider skin.
            GUI.skin = null;
        }
    }
}
