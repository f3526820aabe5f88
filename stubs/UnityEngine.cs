// Stand-in for the Unity engine, which is not rebuilt here: only what the game's scripts call, with
// Unity's names and meaning, and the host part (Engine) that runs frames. Nothing is drawn: what a
// person would see or hear is printed, one line each, so the console is the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity's Instantiate, which copies the original with all its components at the
            // given position and rotation, this makes a bare object with only the name and tag,
            // and position and rotation are ignored.
            return new GameObject(original.name + "(Clone)") { tag = original.tag };
        }

        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame and calls OnDestroy; here the
        /// object leaves the list at once and its scripts get OnDisable only.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj == null || !Engine.objects.Remove(obj))
            {
                return;
            }
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>())
            {
                Engine.Send(behaviour, "OnDisable");
                Engine.Forget(behaviour);
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";

        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Unity also sends OnEnable or OnDisable to the object's scripts when it is turned on or
        /// off; this stub only prints the change.
        /// </summary>
        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                activeSelf = value;
                Engine.Print((value ? "[show] " : "[hide] ") + name);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Unity runs Awake and OnEnable inside AddComponent when the object is active; here the
        /// script waits in Engine.fresh until the next frame.
        /// </summary>
        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType);
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.fresh.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Engine.objects.FirstOrDefault(o => o.activeSelf && o.tag == tag);
        }

        /// <summary>
        /// Unity, with its default options, logs an error when no script on the object has the
        /// method; here a missing method is skipped silently.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Send(behaviour, methodName, new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public string tag => gameObject.tag;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
    }

    public struct Vector3
    {
    }

    public struct Quaternion
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Engine.Print("[sound] " + clip.name);
        }
    }

    public class ParticleSystem : Component
    {
        public void Play(bool withChildren)
        {
            Engine.Print("[particles] " + name);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine, null);
        }

        public void StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Engine.StartRoutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Engine.StopRoutines(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive)
        {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return key == Engine.keyDown;
        }
    }

    public static class Application
    {
        public static string version { get; set; } = string.Empty;

        /// <summary>
        /// Unity ends the app; here the line is printed and play goes on.
        /// </summary>
        public static void Quit()
        {
            Engine.Print("[quit]");
        }

        public static void OpenURL(string url)
        {
            Engine.Print("[url] " + url);
        }
    }

    // The developer's log, not the screen: it goes to the error stream.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("warning: " + message);
        }
    }

    // Kept in memory for as long as the program runs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            strings[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
            strings.Clear();
        }
    }

    // A real GET, made when it is created and waited for there; HttpClient follows the http_proxy setting.
    public class WWW : IDisposable
    {
        public readonly int bytesDownloaded;

        public WWW(string url)
        {
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    bytesDownloaded = client.GetAsync(url).GetAwaiter().GetResult().Content.ReadAsByteArrayAsync().GetAwaiter().GetResult().Length;
                }
            }
            catch (HttpRequestException)
            {
            }
            catch (TaskCanceledException)
            {
            }
        }

        // The answer is read at once, so nothing stays open
        public void Dispose()
        {
        }
    }

    // The host part: runs frames of game time and passes the player's keys.
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> fresh = new List<MonoBehaviour>();
        internal static KeyCode keyDown;

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static KeyCode pressed;
        static int frame;
        static double time;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string name;
            public int frame;
            public double wakeTime;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--)
            {
                Frame();
            }
        }

        public static void PressKey(KeyCode key)
        {
            pressed = key;
        }

        public static void Clear()
        {
            foreach (GameObject obj in objects.ToList())
            {
                Object.Destroy(obj);
            }
        }

        static void Frame()
        {
            frame++;
            time = frame * (double)FrameTime;
            keyDown = pressed;
            pressed = KeyCode.None;

            List<MonoBehaviour> starting = fresh.ToList();
            fresh.Clear();
            behaviours.AddRange(starting);
            foreach (MonoBehaviour behaviour in starting)
            {
                Send(behaviour, "Awake");
                Send(behaviour, "OnEnable");
            }
            foreach (MonoBehaviour behaviour in starting)
            {
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                Send(behaviour, "Update");
            }
            foreach (Routine routine in routines.ToList())
            {
                if (routines.Contains(routine) && routine.frame < frame && routine.wakeTime <= time + 1e-6)
                {
                    Step(routine);
                }
            }
            keyDown = KeyCode.None;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body, string name)
        {
            Routine routine = new Routine { owner = owner, body = body, name = name };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopRoutines(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        // Runs a coroutine up to its next yield; one that was stopped meanwhile is out of the list and does not go on.
        static void Step(Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            routine.frame = frame;
            routine.wakeTime = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : time;
        }

        internal static void Forget(MonoBehaviour behaviour)
        {
            fresh.Remove(behaviour);
            behaviours.Remove(behaviour);
            routines.RemoveAll(r => r.owner == behaviour);
        }

        // Calls a message of any visibility, as Unity does; an exception is logged and play goes on.
        internal static void Send(MonoBehaviour behaviour, string methodName, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // One line on the screen.
        internal static void Print(string line)
        {
            Console.WriteLine(Regex.Replace(line, @"\s*\n\s*", " "));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        string value = string.Empty;

        public string text
        {
            get { return value; }
            set
            {
                if (value != this.value)
                {
                    this.value = value;
                    Engine.Print("[text] " + name + ": " + value);
                }
            }
        }
    }

    public class Button : Component
    {
        /// <summary>
        /// Only a flag in this stub: a button set to false can still have its methods called by the
        /// host's commands, whereas Unity's Button ignores clicks while it is not interactable.
        /// </summary>
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    // No scene is written, so none is loaded: the request is printed.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.Print("[scene] " + sceneName);
        }
    }
}
