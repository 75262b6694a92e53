// Stand-in for the Unity engine's player loop and its static services (Time, Input, Screen,
// Application, Cursor, Debug). Engine is the host's side: it runs frames, takes input and prints
// the text screen. Unity itself is not rebuilt; there is no renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop. Each frame: input edges, WaitForFixedUpdate coroutines, Start, Update, the
    /// other coroutines, the layout pass, then WaitForEndOfFrame coroutines.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pendingDown = new HashSet<KeyCode>();
        private static HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static Stopwatch clock = Stopwatch.StartNew();
        internal static Resolution resolution = new Resolution { width = 1920, height = 1080 };

        public static int frameCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static Vector3 mousePosition;

        /// <summary>
        /// Drops the scene, the coroutines and the input, and restarts the clock.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            held.Clear();
            pendingDown.Clear();
            pendingUp.Clear();
            down.Clear();
            up.Clear();
            mousePosition = new Vector3();
            resolution = new Resolution { width = 1920, height = 1080 };
            frameCount = 0;
            QuitRequested = false;
            Application.targetFrameRate = -1;
            Time.time = 0f;
            Time.deltaTime = 0f;
            clock = Stopwatch.StartNew();
            AudioSource.Played.Clear();
            AndroidJavaClass.Calls.Clear();
        }

        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key))
            {
                pendingDown.Add(key);
            }
            else if (!isDown && held.Remove(key))
            {
                pendingUp.Add(key);
            }
        }

        public static void SetMouseButton(int button, bool isDown)
        {
            SetKey(KeyCode.Mouse0 + button, isDown);
        }

        public static void SetResolution(int width, int height)
        {
            resolution = new Resolution { width = width, height = height };
        }

        /// <summary>
        /// The first component of type T in the scene, active or not.
        /// </summary>
        public static T Find<T>() where T : Component
        {
            foreach (GameObject go in objects)
            {
                T component = go.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs frames paced at Application.targetFrameRate for that many seconds, or until
        /// Application.Quit.
        /// </summary>
        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            while (!QuitRequested && clock.Elapsed.TotalSeconds < end)
            {
                Frame();
                Pace();
            }
        }

        /// <summary>
        /// Waits until the next frame is due.
        /// </summary>
        public static void Pace()
        {
            int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
            double next = Time.time + 1.0 / rate;
            double wait = next - clock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        public static void Frame()
        {
            frameCount++;
            float now = (float)clock.Elapsed.TotalSeconds;
            // deltaTime here is the wall-clock gap since the last frame, with no cap and no time
            // scale, while Unity limits deltaTime to Time.maximumDeltaTime and scales it and
            // Time.time by Time.timeScale.
            Time.deltaTime = frameCount == 1 ? 0.02f : now - Time.time;
            Time.time = now;
            down = pendingDown;
            up = pendingUp;
            pendingDown = new HashSet<KeyCode>();
            pendingUp = new HashSet<KeyCode>();

            // WaitForFixedUpdate coroutines resume exactly once each frame here, before Start and
            // Update, while in Unity they resume after each fixed physics step, which can run zero
            // or several times in one frame.
            Resume(c => c.waitingFor is WaitForFixedUpdate);
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.live && mb.started)
                {
                    Send(mb, "Update");
                }
            }
            Resume(c => c.waitingFor is WaitForSeconds ? Time.time >= c.resumeTime
                : c.waitingFor is Coroutine ? ((Coroutine)c.waitingFor).done
                : !(c.waitingFor is WaitForEndOfFrame) && !(c.waitingFor is WaitForFixedUpdate) && c.frame < frameCount);
            Layout();
            Resume(c => c.waitingFor is WaitForEndOfFrame);
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>
        /// Sends Awake, OnEnable and OnDisable to the behaviours of go and its children whose
        /// activity changed, and stops the coroutines of those whose object is inactive.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb == null)
                {
                    continue;
                }
                if (go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                if (!go.activeInHierarchy)
                {
                    StopCoroutines(mb);
                }
                if (go.activeInHierarchy && mb.enabled && !mb.live)
                {
                    mb.live = true;
                    Send(mb, "OnEnable");
                }
                else if (!(go.activeInHierarchy && mb.enabled) && mb.live)
                {
                    mb.live = false;
                    Send(mb, "OnDisable");
                }
            }
            foreach (GameObject child in go.children.ToArray())
            {
                Refresh(child);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner)
                {
                    c.done = true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            coroutines.Add(c);
            Step(c);
            return c;
        }

        private static void Resume(Func<Coroutine, bool> due)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && due(c))
                {
                    Step(c);
                }
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield and notes what it waits for.
        /// </summary>
        private static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.waitingFor = c.routine.Current;
            c.frame = frameCount;
            WaitForSeconds wait = c.waitingFor as WaitForSeconds;
            if (wait != null)
            {
                c.resumeTime = Time.time + wait.seconds;
            }
        }

        private static void Send(MonoBehaviour mb, string message)
        {
            Dictionary<string, MethodInfo> methods;
            if (!messages.TryGetValue(mb.GetType(), out methods))
            {
                methods = new Dictionary<string, MethodInfo>();
                // Only these five messages are ever sent here, while Unity also sends others such
                // as LateUpdate, FixedUpdate and OnDestroy.
                foreach (string name in new[] { "Awake", "OnEnable", "OnDisable", "Start", "Update" })
                {
                    MethodInfo method = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        methods[name] = method;
                    }
                }
                messages[mb.GetType()] = methods;
            }
            MethodInfo handler;
            if (methods.TryGetValue(message, out handler))
            {
                try
                {
                    // A Start written as an IEnumerator only builds its iterator here, and the
                    // result is dropped, so its body never runs, while Unity runs such a Start as
                    // a coroutine.
                    handler.Invoke(mb, null);
                }
                catch (TargetInvocationException e)
                {
                    LogException(e.InnerException);
                }
            }
        }

        private static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>
        /// The layout pass: a Text with a ContentSizeFitter takes its preferred width.
        /// </summary>
        private static void Layout()
        {
            foreach (GameObject go in objects)
            {
                Text text = go.GetComponent<Text>();
                // Any ContentSizeFitter sets the width here, while Unity's fitter changes the size
                // only for an axis whose fit mode is set, and its horizontal fit is unconstrained
                // by default.
                if (go.activeInHierarchy && text != null && go.GetComponent<ContentSizeFitter>() != null)
                {
                    ((RectTransform)go.transform).sizeDelta.x = text.preferredWidth;
                }
            }
        }

        /// <summary>
        /// The text screen: every object active in hierarchy, with its position, Text, Image
        /// sprite and CanvasGroup alpha.
        /// </summary>
        public static string DumpScreen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject go in objects)
            {
                if (go.parentObject == null)
                {
                    Dump(go, 0, sb);
                }
            }
            return sb.ToString();
        }

        private static void Dump(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            Vector3 p = go.transform.position;
            sb.Append(new string(' ', depth * 2)).Append(go.name).AppendFormat(CultureInfo.InvariantCulture, " ({0:0},{1:0})", p.x, p.y);
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            }
            Image image = go.GetComponent<Image>();
            if (image != null)
            {
                sb.Append(" [").Append(image.sprite == null ? "" : image.sprite.name).Append(']');
                if (image.color.a < 1f)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, " a={0:0.00}", image.color.a);
                }
            }
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group != null)
            {
                sb.AppendFormat(CultureInfo.InvariantCulture, " alpha={0:0.##}", group.alpha);
            }
            sb.Append('\n');
            foreach (GameObject child in go.children)
            {
                Dump(child, depth + 1, sb);
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }

        public static float realtimeSinceStartup
        {
            get { return (float)Engine.clock.Elapsed.TotalSeconds; }
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Engine.up.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }
    }

    public static class Screen
    {
        public static Resolution currentResolution
        {
            get { return Engine.resolution; }
        }

        public static int width
        {
            // width here is always the same as currentResolution.width, while in Unity width is
            // the player window's and currentResolution the display's, which can differ in a
            // window.
            get { return Engine.resolution.width; }
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Ends the host's frame loop.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }
}
