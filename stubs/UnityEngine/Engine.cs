// Stand-in for the Unity engine (UnityEngine): the player's frame loop, scenes, prefabs, invokes and
// coroutines. The host program registers the scene builders and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator body; public double wakeAt; public int frame; }
        class Pending { public MonoBehaviour owner; public string method; public double due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static List<Routine> routines = new List<Routine>();
        static List<Pending> invokes = new List<Pending>();
        static bool building;
        static int? levelToLoad;
        static GameObject pressed;
        internal static double time;

        /// <summary>The host's fixed step in seconds; Time.deltaTime is this times Time.timeScale.</summary>
        public static float step = 1f / 30f;
        public static int loadedLevel { get; private set; }
        /// <summary>Told the index of each scene once it is built.</summary>
        public static event Action<int> levelLoaded;

        public static void RegisterScene(int index, Action builder) { scenes[index] = builder; }

        /// <summary>A prefab: an object that stays out of the scene until Instantiate copies it.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.destroyed && !g.inPrefab && g.activeInHierarchy).ToList();
        }

        /// <summary>A scene object of that name, active or not.</summary>
        public static GameObject FindAny(string name)
        {
            return objects.FirstOrDefault(g => !g.destroyed && !g.inPrefab && g.name == name);
        }

        internal static void RequestLevel(int index) { levelToLoad = index; }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds scene index.</summary>
        public static void LoadLevel(int index)
        {
            levelToLoad = null;
            Action builder;
            if (!scenes.TryGetValue(index, out builder))
            {
                Debug.LogError("Level " + index + " couldn't be loaded");
                return;
            }
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyObject(go);
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var b in objects.ToList().SelectMany(g => g.GetComponents<MonoBehaviour>())) Awaken(b);
            loadedLevel = index;
            if (levelLoaded != null) levelLoaded(index);
        }

        /// <summary>Ends every object, kept ones too, with their invokes and coroutines.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList()) DestroyObject(go);
            routines.Clear();
            invokes.Clear();
            levelToLoad = null;
            pressed = null;
            time = 0;
            Time.timeScale = 1;
            Input.Clear();
            PlayerPrefs.DeleteAll();
        }

        /// <summary>One frame: mouse events, Start, Update, coroutines, invokes, LateUpdate, audio, scene load.</summary>
        public static void Frame()
        {
            Time.deltaTime = step * Time.timeScale;
            time += Time.deltaTime;
            Time.frameCount++;
            Input.BeginFrame();
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Camera cam = Camera.main;
                pressed = cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.gameObject : null;
                Notify(pressed, "OnMouseDown");
            }
            else if (Input.mouseUp)
            {
                Notify(pressed, "OnMouseUp");
                pressed = null;
            }
            foreach (var b in Behaviours()) if (Alive(b) && !b.started) { b.started = true; Callback(b, "Start"); }
            foreach (var b in Behaviours()) if (Alive(b) && b.started) Callback(b, "Update");
            foreach (var r in routines.ToList())
                if (!Alive(r.owner)) routines.Remove(r);
                else if (r.frame != Time.frameCount && time >= r.wakeAt - 1e-6) Advance(r);
            foreach (var p in invokes.Where(p => p.due <= time + 1e-6).ToList())
            {
                invokes.Remove(p);
                if (Alive(p.owner)) Callback(p.owner, p.method);
            }
            foreach (var b in Behaviours()) if (Alive(b) && b.started) Callback(b, "LateUpdate");
            foreach (var source in Live().SelectMany(g => g.GetComponents<AudioSource>())) source.Advance(Time.deltaTime);
            if (levelToLoad.HasValue) LoadLevel(levelToLoad.Value);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var behaviours = Live().SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
            foreach (var b in behaviours) Awaken(b);
            return behaviours.Where(b => b.enabled).ToList();
        }

        static bool Alive(MonoBehaviour b) { return b && b.gameObject && !b.gameObject.inPrefab; }

        static void Notify(GameObject go, string message)
        {
            if (!go) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
                if (FindMethod(b.GetType(), message) != null) Callback(b, message);
        }

        internal static void Awaken(GameObject go)
        {
            foreach (var b in go.GetComponents<MonoBehaviour>()) Awaken(b);
            foreach (var child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        /// <summary>Awake runs at once, but waits while a scene is built or while its object is inactive.</summary>
        internal static void Awaken(MonoBehaviour b)
        {
            if (building || b.awoken || !Alive(b) || !b.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Callback(b, "Awake");
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (var child in go.transform.children.ToList()) DestroyObject(child.gameObject);
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            objects.Remove(go);
        }

        internal static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name + "(Clone)");
            map[original] = copy;
            copy.tag = original.tag;
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                // Copies every instance field, private ones too. Unity's Instantiate carries over
                // only serialized fields, so there a private field without SerializeField starts
                // at its default.
                for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(cc, f.GetValue(c));
            }
            map[original.transform] = copy.transform;
            foreach (var child in original.transform.children.ToList())
                Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        /// <summary>Fields of the copies that point into the original hierarchy point into the copy instead.</summary>
        internal static void RemapFields(Dictionary<Object, Object> map)
        {
            foreach (var c in map.Values.OfType<MonoBehaviour>())
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var value = f.GetValue(c) as Object;
                        Object mapped;
                        if (!ReferenceEquals(value, null) && map.TryGetValue(value, out mapped)) f.SetValue(c, mapped);
                    }
        }

        /// <summary>Finds a method of that name with any access, on the type or its bases.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[key] = m;
        }

        internal static object Call(object target, MethodInfo m, object value)
        {
            var parameters = m.GetParameters();
            object[] args = parameters.Length == 0 ? null
                : new[] { value == null || parameters[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, parameters[0].ParameterType) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Runs a callback by name; an exception is printed and the frame goes on, as in Unity.</summary>
        static void Callback(MonoBehaviour b, string name)
        {
            MethodInfo m = FindMethod(b.GetType(), name);
            if (m == null) return;
            try { Call(b, m, null); }
            catch (Exception e) { Debug.LogError(e); }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float seconds)
        {
            invokes.Add(new Pending { owner = owner, method = method, due = time + seconds });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Advance(r);
            return new Coroutine();
        }

        static void Advance(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            // Any other yielded value, a Coroutine included, resumes on the next frame, whereas in
            // Unity yielding a coroutine waits until it has finished.
            var wait = r.body.Current as WaitForSeconds;
            r.wakeAt = time + (wait != null ? wait.seconds : 0);
            r.frame = Time.frameCount;
        }
    }
}
