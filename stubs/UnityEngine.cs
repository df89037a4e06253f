// Stand-in for the Unity engine (UnityEngine), written from the game's calls: objects, components, transforms,
// math, time, input, saved preferences and the components the game talks to. Nothing is drawn or heard.
// Engine.cs runs the frames.
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>
        /// Marks only this GameObject, not its children, and a Component argument fails the cast;
        /// Unity keeps the whole hierarchy and accepts a component on a root object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).kept = true;
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeInHierarchy => activeSelf && (transform?.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Components are made as the editor makes them, private constructors included.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            var component = (T)Activator.CreateInstance(typeof(T), true);
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (!Engine.loading && activeInHierarchy)
            {
                Engine.Activate(component, true);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy && !Engine.loading)
            {
                Engine.Activate(this, value);
            }
        }

        /// <summary>
        /// Calls the method on every component of this object that has it, as Unity's SendMessage does.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // A method no component has is skipped silently; Unity's SendMessage logs an error by
            // default when nothing receives it.
            foreach (var component in components.ToList())
            {
                component.Send(methodName, value);
            }
        }

        /// <summary>
        /// Only an exact name matches here; Unity's GameObject.Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void Send(string methodName, params object[] args)
        {
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.Later(time, () => Send(methodName));

        public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.Step(routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component
    {
        private Transform _parent;
        private Vector3 _localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        /// <summary>
        /// Setting the parent keeps the world position, as in Unity.
        /// </summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            // Parent rotation and scale are ignored: the world position is the parent's plus the
            // local offset, unlike Unity.
            get => _parent == null ? _localPosition : _parent.position + _localPosition;
            set => _localPosition = _parent == null ? value : value - _parent.position;
        }

        public void Translate(Vector3 translation) => position += translation;

        /// <summary>
        /// Finds a descendant by a path such as "A/B", inactive ones too.
        /// </summary>
        public Transform Find(string path)
        {
            var found = this;
            foreach (var part in path.Split('/'))
            {
                found = found?.children.Find(c => c.name == part);
            }
            return found;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int axis]
        {
            get => axis == 0 ? x : axis == 1 ? y : z;
            set
            {
                if (axis == 0) x = value;
                else if (axis == 1) y = value;
                else z = value;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Random
    {
        private static readonly System.Random _random = new System.Random();

        /// <summary>
        /// The maximum can't be reached here, whereas Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)_random.NextDouble() * (max - min);

        /// <summary>
        /// The maximum is excluded, as in Unity.
        /// </summary>
        public static int Range(int min, int max) => _random.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
        public static float timeSinceLevelLoad => Engine.frames * Engine.FrameTime;
    }

    public enum KeyCode
    {
        Escape,
    }

    /// <summary>
    /// The player program tells of a tap or the Escape key; either is seen in the next frame only.
    /// </summary>
    public static class Input
    {
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.tap;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && Engine.esc;
    }

    /// <summary>
    /// Kept as "KEY=value" lines in PlayerPrefs.txt in the working directory, so they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string Path = "PlayerPrefs.txt";

        private static Dictionary<string, string> _read() => File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        private static void _write(string key, IFormattable value)
        {
            var prefs = _read();
            prefs[key] = value.ToString(null, CultureInfo.InvariantCulture);
            File.WriteAllLines(Path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static int GetInt(string key, int defaultValue) =>
            _read().TryGetValue(key, out var value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static float GetFloat(string key, float defaultValue) =>
            _read().TryGetValue(key, out var value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;

        public static void SetInt(string key, int value) => _write(key, value);

        public static void SetFloat(string key, float value) => _write(key, value);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Animation : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Keeps what it is told and whether it is playing, paused or stopped.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool mute;
        public string playState { get; private set; } = "stopped";

        public void Play() => playState = "playing";

        public void Pause() => playState = "paused";

        public void Stop() => playState = "stopped";
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
