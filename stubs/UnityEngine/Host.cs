// Stand-in part: the host side of the engine, for the example program and the tests. It holds the
// build list of scenes and the running objects, steps frames (Start, FixedUpdate with triggers and
// gravity, Update, coroutines, OnGUI, destroys, level loads), takes the frame's input and keeps
// what the game drew, logged, opened and played. Not Unity's code; see README.md.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public const float FixedStep = 0.02f;

        private static readonly List<(string name, Action build)> levels = new List<(string, Action)>();

        private static readonly List<GameObject> objects = new List<GameObject>();

        private static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();

        private static float fixedAccumulator;

        internal static int pendingLevel = -1;

        /// <summary>Real seconds a frame lasts; Update's deltaTime is this times Time.timeScale.</summary>
        public static float FrameTime = 0.02f;

        /// <summary>What OnGUI drew in the last frame.</summary>
        public static readonly List<GUIDraw> Draws = new List<GUIDraw>();

        public static readonly List<string> Logs = new List<string>();

        public static readonly List<string> OpenedUrls = new List<string>();

        /// <summary>Clips played with AudioSource.PlayClipAtPoint.</summary>
        public static readonly List<AudioClip> ClipsPlayedAtPoint = new List<AudioClip>();

        public static int VibrateCount;

        public static int QuitCount;

        /// <summary>Called with each line the game logs, level load and opened URL; the example prints them.</summary>
        public static Action<string> Output;

        /// <summary>Empties the world, the build list, the input and the records; PlayerPrefs are reloaded.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
                go.destroyed = true;
            objects.Clear();
            levels.Clear();
            pendingDestroys.Clear();
            pendingLevel = -1;
            fixedAccumulator = 0;
            Draws.Clear();
            Logs.Clear();
            OpenedUrls.Clear();
            ClipsPlayedAtPoint.Clear();
            VibrateCount = 0;
            QuitCount = 0;
            Time.Reset();
            Input.Clear();
            Input.acceleration = Vector3.zero;
            Input.axes.Clear();
            Application.loadedLevel = 0;
            Application.platform = RuntimePlatform.LinuxPlayer;
            Screen.width = 800;
            Screen.height = 480;
            Screen.lockCursor = false;
            GUI.skin = new GUISkin();
            Physics.Reset();
            Random.InitState(1);
            PlayerPrefs.Reload();
        }

        public static void AddLevel(string name, Action build)
        {
            levels.Add((name, build));
        }

        internal static int LevelCount
        {
            get { return levels.Count; }
        }

        internal static int LevelIndex(string name)
        {
            return levels.FindIndex(l => l.name == name);
        }

        /// <summary>Loads a level now: the running objects go and the level's builder makes the new ones.</summary>
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= levels.Count)
            {
                Debug.LogError("Level " + index + " is not in the build list");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                go.destroyed = true;
            foreach (GameObject go in objects)
                foreach (Component c in go.components)
                    c.destroyed = true;
            objects.Clear();
            pendingDestroys.Clear();
            Physics.Reset();
            Application.loadedLevel = index;
            Time.LevelLoaded();
            Say("Loaded level " + index + " \"" + levels[index].name + "\"");
            levels[index].build();
        }

        public static void LoadLevel(string name)
        {
            LoadLevel(LevelIndex(name));
        }

        /// <summary>A prefab template for a script's field: it never runs and is not found by tag.</summary>
        public static GameObject Prefab(string name)
        {
            var template = new GameObject(name);
            template.isTemplate = true;
            return template;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> RunningObjects()
        {
            foreach (GameObject go in objects.ToArray())
                if (go.Running)
                    yield return go;
        }

        private static List<MonoBehaviour> Scripts()
        {
            var scripts = new List<MonoBehaviour>();
            foreach (GameObject go in RunningObjects())
                foreach (Component c in go.components)
                    if (c is MonoBehaviour mb && !c.destroyed)
                        scripts.Add(mb);
            return scripts;
        }

        private static void Call(List<MonoBehaviour> scripts, string method)
        {
            foreach (MonoBehaviour mb in scripts)
                if (!mb.destroyed && mb.enabled && mb.gameObject.Running)
                    Messages.Invoke(mb, method, null, false);
        }

        private static void StartNew(List<MonoBehaviour> scripts)
        {
            foreach (MonoBehaviour mb in scripts)
                if (!mb.started && mb.enabled && !mb.destroyed)
                {
                    mb.started = true;
                    Messages.Invoke(mb, "Start", null, false);
                }
        }

        /// <summary>Runs one frame with the input given since the last one.</summary>
        public static void Step()
        {
            Input.BeginFrame();
            Time.frameCount++;
            Draws.Clear();
            StartNew(Scripts());

            fixedAccumulator += FrameTime * Time.timeScale;
            while (fixedAccumulator >= FixedStep - 1e-6f)
            {
                fixedAccumulator -= FixedStep;
                Time.deltaTime = FixedStep;
                Time.Advance(FixedStep);
                List<MonoBehaviour> scripts = Scripts();
                StartNew(scripts);
                Call(scripts, "FixedUpdate");
                Physics.Step(FixedStep, RunningObjects().ToList());
            }

            Time.deltaTime = FrameTime * Time.timeScale;
            List<MonoBehaviour> frameScripts = Scripts();
            StartNew(frameScripts);
            Call(frameScripts, "Update");
            foreach (MonoBehaviour mb in frameScripts)
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    c.Step();
                    if (c.done)
                        mb.coroutines.Remove(c);
                }
            foreach (GameObject go in RunningObjects())
                foreach (Component c in go.components.ToArray())
                    c.Tick(Time.deltaTime);
            Call(frameScripts, "LateUpdate");

            GUI.BeginFrame();
            Call(Scripts(), "OnGUI");

            DestroyDue();
            Input.EndFrame();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
        }

        /// <summary>Runs frames for this much game time (at least one frame).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < frames; i++)
                Step();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add((obj, Time.time + delay));
        }

        private static void DestroyDue()
        {
            foreach (var (obj, at) in pendingDestroys.ToArray())
            {
                if (at > Time.time + 1e-6f)
                    continue;
                pendingDestroys.Remove((obj, at));
                if (obj is GameObject go)
                {
                    foreach (GameObject d in go.Descendants().ToList())
                    {
                        foreach (Component c in d.components)
                            c.destroyed = true;
                        d.destroyed = true;
                        objects.Remove(d);
                    }
                    if (go.transform.parentTransform != null)
                        go.transform.parentTransform.children.Remove(go.transform);
                }
                else if (obj is Component c && !(obj is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else
                {
                    obj.destroyed = true;
                }
            }
        }

        internal static void Say(string line)
        {
            Output?.Invoke(line);
        }

        internal static void Exception(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // Input for the next frame.

        /// <summary>A mouse click at GUI pixels (origin top left).</summary>
        public static void Click(float x, float y)
        {
            Input.next.click = new Vector2(x, y);
        }

        /// <summary>One touch at touch pixels (origin bottom left); GUI sees it as a click too.</summary>
        public static void Touch(float x, float y)
        {
            Input.next.touches.Add(new Touch { position = new Vector2(x, y), fingerId = Input.next.touches.Count });
            Input.next.click = new Vector2(x, Screen.height - y);
        }

        public static void Button(string name)
        {
            Input.next.buttonsDown.Add(name);
        }

        /// <summary>Holds a button down (GetButton) until released with Release.</summary>
        public static void Hold(string name)
        {
            Input.held.Add(name);
        }

        public static void Release(string name)
        {
            Input.held.Remove(name);
        }

        public static void Key(KeyCode key)
        {
            Input.next.keysDown.Add(key);
        }

        public static void Tilt(float x, float y)
        {
            Input.acceleration = new Vector3(x, y, 0);
        }

        public static void Axis(string name, float value)
        {
            Input.axes[name] = value;
        }

        /// <summary>What OnGUI drew last frame, a line each.</summary>
        public static string Screenshot()
        {
            return string.Join("\n", Draws.Select(d => d.ToString()));
        }

        /// <summary>The first drawn button, label or grid cell whose text is this.</summary>
        public static GUIDraw Find(string text)
        {
            return Draws.FirstOrDefault(d => d.Text == text);
        }

        /// <summary>Clicks the centre of the drawn element whose text is this, in the next frame.</summary>
        public static bool ClickOn(string text)
        {
            GUIDraw d = Find(text);
            if (d == null)
                return false;
            Click(d.Rect.center.x, d.Rect.center.y);
            return true;
        }

        /// <summary>Touches the centre of the drawn element whose text is this, in the next frame.</summary>
        public static bool TouchOn(string text)
        {
            GUIDraw d = Find(text);
            if (d == null)
                return false;
            Touch(d.Rect.center.x, Screen.height - d.Rect.center.y);
            return true;
        }
    }
}
