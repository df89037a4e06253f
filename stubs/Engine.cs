// Stand-in for the Unity player loop: it runs the frames (a fixed 0.02 s each), calls the engine messages of the
// scripts as Unity does, and loads scenes that the player program has registered by name.
using System.Collections;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly List<Component> components = new List<Component>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        /// <summary>
        /// Each running tween steps one frame and answers whether it has ended.
        /// </summary>
        public static readonly List<Func<bool>> tweens = new List<Func<bool>>();

        private static readonly List<(float due, Action action)> _timers = new List<(float, Action)>();
        private static string _sceneToLoad;
        internal static bool loading;
        internal static int frames;
        public static bool tap;
        public static bool esc;
        public static bool quit;

        public static void Later(float delay, Action action) => _timers.Add((Time.timeSinceLevelLoad + delay, action));

        /// <summary>
        /// Runs a coroutine up to its next yield; a WaitForSeconds resumes it that much later, anything else next frame.
        /// </summary>
        public static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Later((routine.Current as WaitForSeconds)?.seconds ?? 0, () => Step(routine));
            }
        }

        /// <summary>
        /// Awake (once) then OnEnable, or OnDisable, for the object and its active children.
        /// </summary>
        internal static void Activate(GameObject gameObject, bool active)
        {
            foreach (var component in gameObject.components.ToList())
            {
                Activate(component, active);
            }
            foreach (var child in gameObject.transform.children.Where(c => c.gameObject.activeSelf).ToList())
            {
                Activate(child.gameObject, active);
            }
        }

        internal static void Activate(Component component, bool active)
        {
            if (active && !component.awoken)
            {
                component.awoken = true;
                component.Send("Awake");
            }
            if (component.awoken)
            {
                component.Send(active ? "OnEnable" : "OnDisable");
            }
        }

        public static void Frame()
        {
            frames++;
            foreach (var component in _live())
            {
                if (!component.started && component.gameObject.activeInHierarchy)
                {
                    component.started = true;
                    component.Send("Start");
                }
            }
            _send("FixedUpdate");
            Rigidbody.Simulate();
            _send("Update");
            var due = _timers.Where(t => t.due <= Time.timeSinceLevelLoad + FrameTime / 2).ToList();
            _timers.RemoveAll(due.Contains);
            foreach (var timer in due)
            {
                timer.action();
            }
            foreach (var tween in tweens.ToList())
            {
                if (tween())
                {
                    tweens.Remove(tween);
                }
            }
            tap = esc = false;
            if (_sceneToLoad != null)
            {
                Load(_sceneToLoad);
            }
        }

        /// <summary>
        /// A copy, as scripts add objects while it is walked; each caller checks that the object is still active.
        /// </summary>
        private static List<Component> _live() => components.Where(c => c.awoken).ToList();

        private static void _send(string message)
        {
            foreach (var component in _live())
            {
                if (component.started && component.gameObject.activeInHierarchy)
                {
                    component.Send(message);
                }
            }
        }

        public static void LoadAtEndOfFrame(string scene) => _sceneToLoad = scene;

        /// <summary>
        /// The old scene goes (its active scripts get OnDisable) but for objects kept by DontDestroyOnLoad; its
        /// invokes, coroutines and tweens end; the scene is built anew and its active objects wake.
        /// </summary>
        public static void Load(string scene)
        {
            var old = objects.Where(o => !o.kept).ToList();
            foreach (var root in old.Where(o => o.transform.parent == null && o.activeSelf))
            {
                Activate(root, false);
            }
            objects.RemoveAll(old.Contains);
            components.RemoveAll(c => old.Contains(c.gameObject));
            _timers.Clear();
            tweens.Clear();
            _sceneToLoad = null;
            frames = 0;
            loading = true;
            scenes[scene]();
            loading = false;
            foreach (var root in objects.Where(o => !o.kept && o.transform.parent == null && o.activeSelf).ToList())
            {
                Activate(root, true);
            }
        }
    }
}
