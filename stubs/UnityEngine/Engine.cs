// Stand-in for the Unity engine's player loop, written for this project: the frame loop that
// host/ and the tests drive, the MonoBehaviour life cycle, coroutines, Invoke, 2D triggers,
// Instantiate and scene loading, done as Unity does them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<GameObject> toDestroy = new List<GameObject>();
        static Dictionary<long, (Collider2D a, Collider2D b)> touching = new Dictionary<long, (Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static double time;
        internal static float deltaTime;
        internal static int frame;
        static bool building;
        internal static string pendingScene;

        /// <summary>Exceptions thrown by scripts, logged and passed over as Unity does.</summary>
        public static readonly List<string> Exceptions = new List<string>();

        /// <summary>Every object that stands now, in the order it was made.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        public static void Frame(float dt)
        {
            frame++;
            time += dt;
            deltaTime = dt;
            Triggers();
            foreach (var mb in Live().Where(mb => !mb.started))
            {
                mb.started = true;
                Call(mb, "Start");
            }
            foreach (var mb in Live().Where(mb => mb.started)) Call(mb, "Update");
            foreach (var c in coroutines.ToList())
            {
                if (c.owner.IsGone || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (!c.done && frame >= c.wakeFrame && time >= c.wakeAt - 1e-4) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (var inv in invokes.Where(i => time >= i.due - 1e-4).ToList())
            {
                int index = invokes.FindIndex(i => ReferenceEquals(i.owner, inv.owner) && i.method == inv.method && i.due == inv.due);
                if (index < 0) continue;
                invokes.RemoveAt(index);
                Call(inv.owner, inv.method);
            }
            // an OnDestroy may destroy more objects; they go in the same frame
            while (toDestroy.Count > 0)
            {
                var go = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(go);
            }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                Load(scene);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * 30); i++) Frame(1f / 30);
        }

        public static void Pause(bool paused) => Broadcast("OnApplicationPause", paused);
        public static void Quit() => Broadcast("OnApplicationQuit");

        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent is null).ToList()) DestroyNow(go);
            objects.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            Exceptions.Clear();
            time = 0;
            frame = 0;
            pendingScene = null;
            Screen.width = 1080;
            Screen.height = 1920;
            PlayerPrefs.values = null;
            HedgehogTeam.EasyTouch.EasyTouch.Reset();
            Advertisements.Advertisement.Reset();
            Purchasing.UnityPurchasing.Reset();
            GooglePlayGames.PlayGamesPlatform.Reset();
        }

        static void Broadcast(string method, params object[] args)
        {
            foreach (var mb in objects.Where(g => !g.destroyed).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
                Call(mb, method, args);
        }

        static List<MonoBehaviour> Live() => objects
            .Where(g => !g.destroyed && g.activeInHierarchy && !toDestroy.Contains(g))
            .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.running).ToList();

        // Runs Awake the first time the object is active, and OnEnable / OnDisable whenever a
        // behaviour starts or stops being enabled and active. Held back while a scene is built.
        internal static void Sync(GameObject go)
        {
            if (building || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                bool run = active && mb.isEnabled && mb.awoken && !go.destroyed;
                if (run != mb.running)
                {
                    mb.running = run;
                    Call(mb, run ? "OnEnable" : "OnDisable");
                }
            }
            if (!active) foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner.go, go))) c.done = true;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            var key = (mb.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                methods[key] = m;
            }
            try
            {
                return m?.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Log(e.InnerException);
                return null;
            }
        }

        internal static void Log(Exception e)
        {
            Exceptions.Add(e.ToString());
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Destroy(Object obj)
        {
            var go = (GameObject)obj;
            if (!toDestroy.Any(g => ReferenceEquals(g, go))) toDestroy.Add(go);
        }

        internal static void Keep(Object obj)
        {
            var go = obj as GameObject ?? ((Component)obj).go;
            go.keep = true;
        }

        static void DestroyNow(GameObject root)
        {
            if (root.destroyed) return;
            var tree = root.Tree().ToList();
            foreach (var mb in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (mb.running)
                {
                    mb.running = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            foreach (var go in tree) go.destroyed = true;
            root.transform.SetParentRaw(null);
            objects.RemoveAll(g => g.destroyed);
            invokes.RemoveAll(i => i.owner.IsGone);
            foreach (var c in coroutines.Where(c => c.owner.IsGone)) c.done = true;
        }

        static void Load(string name)
        {
            foreach (var go in objects.Where(g => g.transform.parent is null && !g.keep).ToList()) DestroyNow(go);
            int first = objects.Count;
            building = true;
            try
            {
                SceneManagement.SceneManager.builders[name]();
            }
            finally
            {
                building = false;
            }
            foreach (var go in objects.Skip(first).ToList()) Sync(go);
        }

        // Copies the object with its children and components: public fields (and the engine
        // parts' own state) are copied, references inside the original point to the copies,
        // lists and arrays are new copies.
        internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = Copy(original, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            foreach (var c in map.Values.OfType<Component>()) FillDefaults(c);
            foreach (var go in clone.Tree().ToList()) Sync(go);
            return clone;
        }

        static GameObject Copy(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        /// <summary>
        /// Script fields are copied only when public, and there is no SerializeField path for
        /// private ones. A public field of a type Unity does not serialize, such as a Dictionary,
        /// ends up shared with the original here; Unity leaves the copy with its own initial value.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || t.Assembly == typeof(Object).Assembly))
                        f.SetValue(to, MapValue(f.GetValue(from), map));
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value is null) return null;
            if (map.TryGetValue(value, out var mapped)) return mapped;
            if (value is Array array && array.Rank == 1)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(MapValue(item, map));
                return copy;
            }
            // Any other object, including an instance of a plain [Serializable] class, is shared
            // with the original; in Unity the copy would get its own.
            return value;
        }

        // Unity's serializer leaves no public list or array field null.
        internal static void FillDefaults(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1)
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        /// <summary>
        /// OnTriggerEnter2D and OnTriggerExit2D go to every overlapping pair of enabled colliders,
        /// with no isTrigger flag or Rigidbody2D needed as Unity requires. Pairs are keyed by both
        /// ids, so an exit comes once a pair stops overlapping or either collider goes inactive,
        /// disabled or destroyed.
        /// </summary>
        static void Triggers()
        {
            var colliders = objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.isEnabled).ToList();
            var now = new Dictionary<long, (Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].Overlaps(colliders[j]))
                        now[((long)colliders[i].id << 32) | (uint)colliders[j].id] = (colliders[i], colliders[j]);
            foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key)).ToList()) Message(pair.Value, "OnTriggerExit2D");
            var entered = now.Where(p => !touching.ContainsKey(p.Key)).ToList();
            touching = now;
            foreach (var pair in entered) Message(pair.Value, "OnTriggerEnter2D");
        }

        static void Message((Collider2D a, Collider2D b) pair, string method)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (!self.IsGone)
                    foreach (var mb in self.go.components.OfType<MonoBehaviour>().ToList()) Call(mb, method, other);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal int wakeFrame;
        internal double wakeAt;
        internal bool done;

        // Runs to the next yield: null resumes next frame, WaitForSeconds once that time has passed.
        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Log(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            wakeFrame = Engine.frame + 1;
            // Any yield other than WaitForSeconds, including a Coroutine, resumes on the next
            // frame; Unity waits for a yielded Coroutine to finish.
            wakeAt = routine.Current is WaitForSeconds w ? Engine.time + w.seconds : 0;
        }
    }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime => Engine.deltaTime;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly System.Collections.Generic.Dictionary<string, System.Action> builders
            = new System.Collections.Generic.Dictionary<string, System.Action>();

        /// <summary>host/ registers the code that builds each scene under its name.</summary>
        public static void Register(string name, System.Action builder) => builders[name] = builder;

        /// <summary>Takes effect at the end of the frame, as in Unity.</summary>
        public static void LoadScene(string name) => Engine.pendingScene = name;
    }
}
