// Stand-in for the Unity engine: the host's hooks, the frame loop, coroutines, Instantiate and Destroy.
// Not the engine; it runs the game's scripts in the order Unity runs them. Main thread only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's side of the stand-in: scenes, frames and guarded calls.</summary>
    public static class Engine
    {
        const double Epsilon = 1e-6;   // slack when comparing the game clock with a due time

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object target, double due)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> hooks = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fieldsByType = new Dictionary<Type, FieldInfo[]>();
        static string pendingScene;
        static bool building;
        internal static double clock;
        static long frame;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static string SceneName { get; private set; }

        /// <summary>Root objects of the loaded scene, in creation order.</summary>
        public static List<GameObject> Roots => roots;

        /// <summary>Drops the old scene, runs the scene's build(), then wakes every active object.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
                throw new ArgumentException("No scene is registered as '" + name + "'.");
            var old = roots.ToArray();
            roots.Clear();
            foreach (var go in old) MarkDestroyed(go);
            coroutines.Clear();
            doomed.Clear();
            pendingScene = null;
            SceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var go in roots.ToArray()) Wake(go);
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, destroys, then a pending scene load.</summary>
        public static void Frame(float dt)
        {
            frame++;
            clock += dt;
            Time.deltaTime = dt;
            Input.BeginFrame();

            foreach (var mb in LiveBehaviours())
                if (mb.awoken && !mb.started && Enabled(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            var live = LiveBehaviours();
            foreach (var mb in live)
                if (mb.started && Enabled(mb)) Call(mb, "FixedUpdate");
            foreach (var mb in live)
                if (mb.started && Enabled(mb)) Call(mb, "Update");

            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!Alive(co.owner)) co.done = true;
                else if (frame > co.lastFrame && clock + Epsilon >= co.resumeAt) Step(co);
            }
            coroutines.RemoveAll(co => co.done);

            var due = doomed.FindAll(d => clock + Epsilon >= d.due);
            doomed.RemoveAll(d => clock + Epsilon >= d.due);
            foreach (var d in due) DestroyNow(d.target);

            Input.EndFrame();
            if (pendingScene != null) LoadScene(pendingScene);
        }

        /// <summary>Runs action; an exception is written with Debug.Log and swallowed, as Unity does.</summary>
        public static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.Log(e.ToString()); }
        }

        /// <summary>Calls OnTriggerEnter(Collider) on target's MonoBehaviours.</summary>
        public static void Trigger(GameObject target, Collider other)
        {
            foreach (var c in target.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Call(mb, "OnTriggerEnter", other);
        }

        // ---- lifecycle ----

        static bool Enabled(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        static bool Alive(MonoBehaviour mb) => !mb.destroyed && mb.gameObject.activeInHierarchy;

        /// <summary>MonoBehaviours of the active objects, depth first from the roots, components in order.</summary>
        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            void Walk(GameObject go)
            {
                if (!go.isActive || go.destroyed) return;
                foreach (var c in go.components)
                    if (c is MonoBehaviour mb) list.Add(mb);
                foreach (var child in go.transform.children) Walk(child.gameObject);
            }
            foreach (var go in roots) Walk(go);
            return list;
        }

        /// <summary>After SetActive or SetParent: wake what became active, end coroutines of what did not.</summary>
        internal static void ActivationChanged(GameObject go)
        {
            if (go.activeInHierarchy) Wake(go);
            else foreach (var co in coroutines)
                if (!Alive(co.owner)) co.done = true;
        }

        /// <summary>Awake, once, on go's components and then its children, while go is active (not during build()).</summary>
        internal static void Wake(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;   // an Awake turned it off: the rest wake later
                if (c is MonoBehaviour mb) WakeOne(mb);
            }
            foreach (var child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void WakeOne(MonoBehaviour mb)
        {
            if (building || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        /// <summary>Calls a private or public message method if the script has one; logs what it throws.</summary>
        static void Call(MonoBehaviour mb, string message, params object[] args)
        {
            var type = mb.GetType();
            if (!hooks.TryGetValue((type, message), out var method))
            {
                var parameters = args.Length == 0 ? Type.EmptyTypes : new[] { typeof(Collider) };
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly, null, parameters, null);
                hooks[(type, message)] = method;
            }
            if (method == null) return;
            try { method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.Log(e.ToString()); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        /// <summary>Runs a coroutine to its next yield; WaitForSeconds sets when it may go on, anything else means next frame.</summary>
        static void Step(Coroutine co)
        {
            co.lastFrame = frame;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.Log(e.ToString());
                return;
            }
            co.resumeAt = co.routine.Current is WaitForSeconds wait ? clock + wait.seconds : clock;
        }

        // ---- scenes, Find, Instantiate, Destroy ----

        internal static void RequestScene(string name)
        {
            if (scenes.ContainsKey(name)) pendingScene = name;
            else Debug.LogError("Scene '" + name + "' couldn't be loaded: no scene is registered under that name.");
        }

        /// <summary>"a" or "a/b/c": an active object named a (anywhere), then active children b, c under it.</summary>
        internal static GameObject Find(string path)
        {
            var parts = path.Split('/');
            GameObject Search(GameObject go)
            {
                if (!go.isActive || go.destroyed) return null;
                if (go.name == parts[0])
                {
                    var t = go.transform;
                    for (int i = 1; t != null && i < parts.Length; i++)
                        t = t.children.Find(c => c.name == parts[i] && c.gameObject.isActive);
                    if (t != null) return t.gameObject;
                }
                foreach (var child in go.transform.children)
                {
                    var hit = Search(child.gameObject);
                    if (hit != null) return hit;
                }
                return null;
            }
            foreach (var root in roots)
            {
                var hit = Search(root);
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>
        /// Clones original's GameObject tree: every object and component is copied field by field, fields that
        /// point into the original tree are pointed at the copies (arrays and lists are copied too), lifecycle
        /// state is fresh. The copy is named "(Clone)", placed, and woken if it is active.
        /// </summary>
        internal static Object Clone(Object original, Vector3? position, Transform parent)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            CopyTree(source, map);
            foreach (var copy in map.Values) RemapFields(copy, map);

            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.transform.parentTransform = null;   // not in roots nor in a parent yet
            if (position.HasValue) root.transform.position = position.Value;
            root.transform.SetParent(parent);         // joins parent or the roots, then wakes
            return (Object)map[original];
        }

        static void CopyTree(GameObject go, Dictionary<object, object> map)
        {
            map[go] = go.ShallowCopy();
            foreach (var c in go.components)
            {
                var copy = (Component)c.ShallowCopy();
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
                map[c] = copy;
            }
            foreach (var child in go.transform.children) CopyTree(child.gameObject, map);
        }

        static void RemapFields(object target, Dictionary<object, object> map)
        {
            foreach (var field in FieldsOf(target.GetType()))
            {
                var value = field.GetValue(target);
                var mapped = Remap(value, map);
                if (!ReferenceEquals(value, mapped)) field.SetValue(target, mapped);
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out var copy)) return copy;
            if (value is Array array && array.Rank == 1)
            {
                var a = (Array)array.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            var type = value.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            return value;
        }

        static FieldInfo[] FieldsOf(Type type)
        {
            if (fieldsByType.TryGetValue(type, out var fields)) return fields;
            var all = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldsByType[type] = all.ToArray();
        }

        internal static void ScheduleDestroy(Object target, float seconds)
        {
            if (target != null) doomed.Add((target, clock + seconds));
        }

        /// <summary>A GameObject leaves its parent or the roots and nothing of it runs again; a component is removed.</summary>
        static void DestroyNow(Object target)
        {
            if (target is GameObject go && !go.destroyed)
            {
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                else roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (target is Component c && !(c is Transform) && !c.destroyed)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }
    }

    public static class Time
    {
        /// <summary>The step of the current frame, in seconds.</summary>
        public static float deltaTime { get; internal set; }

        /// <summary>Game time: the sum of the frame steps so far.</summary>
        public static float time => (float)Engine.clock;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal long lastFrame;
        internal double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;

        /// <summary>Loads the registered scene at the end of the frame.</summary>
        public static void LoadLevel(string name) => Engine.RequestScene(name);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName };
    }
}
