// Stand-in for the Unity engine, not Unity itself: the player loop that a host drives. It keeps the scene,
// runs the lifecycle (Awake, OnEnable, Start, Update, OnDisable), coroutines, invokes, end-of-frame
// destruction, cloning and scene loading with Unity's ordering where the game's scripts rely on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The scene's root objects, in hierarchy order.</summary>
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static AsyncOperation pendingLoad;
        static int building;

        /// <summary>Game time of one frame before Time.timeScale.</summary>
        public static float step = 1f / 30f;

        /// <summary>Starts afresh, as a new launch of the player does.</summary>
        public static void Reset(int seed)
        {
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            scenes.Clear();
            pendingLoad = null;
            Time.Reset();
            Input.EndFrame();
            Random.InitState(seed);
            PlayerPrefs.Load();
            Facebook.Unity.FB.Reset();
        }

        /// <summary>Registers the scene that LoadSceneAsync(buildIndex) builds.</summary>
        public static void AddScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        /// <summary>Builds a scene with its objects held back, then wakes them in hierarchy order.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (Transform root in roots.ToArray()) Refresh(root.gameObject);
        }

        /// <summary>A placeholder asset (a prefab or art): it is in no scene and never runs. "Name/Child" gives
        /// it an empty direct child of that name.</summary>
        public static GameObject Asset(string path)
        {
            string[] names = path.Split('/');
            GameObject g = new GameObject(names[0]);
            roots.Remove(g.transform);
            g.asset = true;
            foreach (string child in names.Skip(1)) new GameObject(child).transform.SetParent(g.transform, false);
            return g;
        }

        /// <summary>Every active object of the scene (or every object), in hierarchy order.</summary>
        public static IEnumerable<GameObject> Objects(bool includeInactive = false)
        {
            // A child is reached only through an active parent, so its own flag decides.
            var stack = new Stack<Transform>(roots.AsEnumerable().Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                if (!includeInactive && !t.gameObject.activeSelf) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        public static IEnumerable<T> All<T>() { return Objects().ToList().SelectMany(g => g.components.OfType<T>()); }

        /// <summary>One frame: Start, the host's input, Update, invokes, coroutines, destruction, scene load.</summary>
        public static void Frame(Action input = null)
        {
            Time.Advance(step);
            foreach (Behaviour b in All<Behaviour>().ToList())
                if (b.on && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            try { input?.Invoke(); }
            catch (Exception e) { Debug.LogError(e); }
            foreach (Behaviour b in All<Behaviour>().Where(b => b.started).ToList())
                if (b.on) Call(b, "Update");
            RunInvokes();
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Time.frameCount > c.frame && Time.now + 1e-6 >= c.wake) Step(c);
            coroutines.RemoveAll(c => c.done);
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
            Input.EndFrame();
            if (pendingLoad != null) LoadNow();
        }

        internal static AsyncOperation Load(int buildIndex)
        {
            pendingLoad = new AsyncOperation { buildIndex = buildIndex };
            return pendingLoad;
        }

        static void LoadNow()
        {
            AsyncOperation load = pendingLoad;
            pendingLoad = null;
            foreach (Transform root in roots.ToArray())
                if (!root.gameObject.keep) DestroyNow(root.gameObject);
            Build(scenes[load.buildIndex]);
            load.isDone = true;
        }

        /// <summary>Brings the lifecycle of an object and its children in line with their active state.</summary>
        internal static void Refresh(GameObject g)
        {
            if (building > 0) return;
            bool active = g.activeInHierarchy;
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToArray()) Sync(b, active);
            foreach (Renderer r in g.components.OfType<Renderer>().ToArray())
                if (r.visible != (active && r.enabled))
                {
                    r.visible = !r.visible;
                    g.SendMessage(r.visible ? "OnBecameVisible" : "OnBecameInvisible");
                }
            if (!active)
                foreach (Coroutine c in coroutines) c.done |= c.owner.go == g;
            foreach (Transform child in g.transform) Refresh(child.gameObject);
        }

        internal static void Sync(Behaviour b, bool active)
        {
            if (building > 0 || b.destroyed) return;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            bool on = active && b.enabledSelf && b.go.activeInHierarchy;
            if (on == b.on) return;
            b.on = on;
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                g.destroyed = true;
                Refresh(g);
                if (g.transform.parent) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g.transform);
                g.transform.parentTransform = null;
                // OnDisable reaches the scripts of a destroyed object and its children through
                // Refresh, but OnDestroy is never called here, while Unity sends OnDestroy to each
                // of those scripts.
                foreach (Component c in Tree(g.transform).SelectMany(t => t.gameObject.components))
                    c.destroyed = c.gameObject.destroyed = true;
            }
            else if (o is Component c)
            {
                if (c is Behaviour b && b.on)
                {
                    b.on = false;
                    Call(b, "OnDisable");
                }
                // A destroyed component gets OnDisable but no OnDestroy here, unlike Unity, which
                // calls OnDestroy on it.
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            coroutines.ForEach(c => c.done |= !c.owner);
        }

        static IEnumerable<Transform> Tree(Transform root)
        {
            return new[] { root }.Concat(root.children.SelectMany(Tree));
        }

        /// <summary>Calls a method by name, private or public, with or without one argument, as Unity's messages do.
        /// An exception is logged and the frame goes on.</summary>
        public static bool Call(Object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            if (m == null && args.Length == 1) m = FindMethod(target.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }

        public static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            try
            {
                c.done = !c.owner || !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                c.done = true;
            }
            c.frame = Time.frameCount;
            // Only WaitForSeconds delays a coroutine. Any other yielded value resumes it on the
            // next frame, and that includes a Coroutine. In Unity, yielding a Coroutine waits
            // until that coroutine has finished.
            c.wake = c.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines) c.done |= c.owner == owner;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = owner, method = method, next = Time.now + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner) { invokes.RemoveAll(i => i.owner == owner); }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
                while (invokes.Contains(i) && i.next <= Time.now + 1e-6)
                {
                    if (!i.owner) invokes.Remove(i);
                    else if (i.owner.gameObject.activeInHierarchy) Call(i.owner, i.method);
                    if (i.rate > 0) i.next += i.rate;
                    else invokes.Remove(i);
                }
        }

        /// <summary>Clones the whole hierarchy with its components; references that lead inside the original
        /// point at the clone's own objects, and a button's listeners follow.</summary>
        internal static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
                if (parent) copy.transform.SetParent(parent, false);
                if (position.HasValue)
                {
                    copy.transform.position = position.Value;
                    copy.transform.rotation = rotation;
                }
            }
            finally { building--; }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component cc = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                if (c is Behaviour b) ((Behaviour)cc).enabledSelf = b.enabledSelf;
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Func<object, object> remap = v => v is Object o && map.TryGetValue(o, out Object m) ? m : v;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every field that is not readonly is copied, private and non-serialized ones
                    // too. Reference values other than Objects, Object arrays, Object lists and
                    // UnityEvents stay shared with the original. Unity's Instantiate copies only
                    // serialized fields and gives the clone its own copies of them.
                    if (f.IsInitOnly) continue;
                    object value = f.GetValue(from);
                    if (value is Events.UnityEvent e) value = e.Clone(remap);
                    else if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(copy.GetValue(i)), i);
                        value = copy;
                    }
                    else if (value is IList list && f.FieldType.IsGenericType && typeof(Object).IsAssignableFrom(f.FieldType.GetGenericArguments()[0]))
                    {
                        IList copy = (IList)Activator.CreateInstance(f.FieldType);
                        foreach (object item in list) copy.Add(remap(item));
                        value = copy;
                    }
                    f.SetValue(to, remap(value));
                }
        }
    }

    public class AsyncOperation
    {
        internal int buildIndex;
        public bool isDone { get; internal set; }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double wake;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads, at the end of this frame, the scene the host registered under that index; the
        /// current scene's roots go, but those kept by DontDestroyOnLoad.</summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.Load(sceneBuildIndex); }
    }
}
