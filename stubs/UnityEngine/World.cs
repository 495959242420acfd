// Stand-in for Unity's engine (UnityEngine): the player loop (messages, frames, Invoke, coroutines,
// scene loading, Instantiate) and the host side that a start program drives. Not Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class World
    {
        internal sealed class Call
        {
            public readonly MonoBehaviour owner;
            public readonly object work;
            public double at;
            public Call(MonoBehaviour owner, object work, double at) { this.owner = owner; this.work = work; this.at = at; }
        }

        internal static int generation;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly List<Call> invokes = new List<Call>();
        internal static readonly List<Call> routines = new List<Call>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;
        internal static bool building;
        static double fixedTime;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(Members).FirstOrDefault(m => m.Name == name);
            return methods[(type, name)] = found;
        }

        // Calls a script's message; an exception is reported and the loop goes on, as in Unity.
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void SendAll(GameObject g, string message, object arg = null)
        {
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour b && !g.dying) Send(b, message, arg);
        }

        static bool Live(MonoBehaviour b)
        {
            return !b.destroyed && !b.gameObject.dying && b.gameObject.activeInHierarchy;
        }

        // Awake for the scripts of an object that is active for the first time (after the build
        // during a scene build; never for prefabs).
        internal static void Wake(GameObject g)
        {
            if (building || g.prefab || g.dying || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject g in objects)
                foreach (Component c in g.components)
                    if (c is MonoBehaviour b) list.Add(b);
            return list;
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && Live(b)) Send(b, message);
        }

        internal static void Frame(float dt)
        {
            float scaled = dt * Time.timeScale;
            Time.time += scaled;
            Time.timeSinceLevelLoad += scaled;
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour b in Behaviours())
                {
                    if (b.started || !b.awoken || !Live(b)) continue;
                    b.started = again = true;
                    Send(b, "Start");
                }
            }
            fixedTime += scaled;
            // Every owed fixed step runs, however long the frame was; Unity caps the catch-up at
            // Time.maximumDeltaTime.
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = scaled;
            Each("Update");
            foreach (Call call in invokes.ToArray())
            {
                if (call.at > Time.time) continue;
                invokes.Remove(call);
                if (Live(call.owner)) Send(call.owner, (string)call.work);
            }
            foreach (Call call in routines.ToArray())
            {
                if (Live(call.owner) && call.at > Time.time) continue;
                routines.Remove(call);
                if (Live(call.owner)) Resume(call.owner, (IEnumerator)call.work);
            }
            Each("LateUpdate");
            Camera.Visibility();
            Input.EndFrame();
            DestroyPending();
            if (pendingScene != null) LoadScene();
        }

        // Runs a coroutine to its next yield; it waits a frame, for scaled seconds, or for an
        // operation.
        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); return; }
            if (!more) return;
            // Only WaitForSeconds delays past the next frame. Any other yielded value, a nested
            // IEnumerator included, just resumes next frame; Unity would run a yielded IEnumerator
            // and wait for it to finish.
            double at = routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : Time.time;
            routines.Add(new Call(owner, routine, at));
        }

        static void DestroyPending()
        {
            while (toDestroy.Count > 0)
            {
                GameObject g = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(g);
            }
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Component c in g.components)
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
            foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
            g.transform.Attach(null);
            g.destroyed = true;
            foreach (Component c in g.components) c.destroyed = true;
            objects.Remove(g);
        }

        static void LoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToArray())
                if (g.transform.parent is null && !g.kept) DestroyNow(g);
            Time.timeSinceLevelLoad = 0;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (GameObject g in objects.ToArray()) Wake(g);
            DestroyPending();
        }

        // Instantiate: the whole hierarchy anew (field initialisers run), then the public and
        // [SerializeField] fields copied, references inside the copy pointed at their copies.
        internal static T Copy<T>(T original, Transform parent, Vector3? position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            GameObject root;
            try
            {
                root = Clone(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component from) CopyFields(from, pair.Value, map);
            }
            finally { building = wasBuilding; }
            root.name = source.name + "(Clone)";
            root.transform.Attach(parent);
            if (position.HasValue)
            {
                root.transform.position = position.Value;
                root.transform.rotation = rotation;
            }
            Wake(root);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.transform.children) Clone(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType)) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(Type type)
        {
            if (type.IsArray) return Serialized(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
            // Of value types, only those in UnityEngine are copied. Unity also copies the game's
            // [Serializable] classes and structs, which here keep their field-initialiser values
            // in the copy.
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Namespace == "UnityEngine");
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            return value;
        }

        internal static void Reset()
        {
            foreach (GameObject g in objects.ToArray())
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            toDestroy.Clear();
            invokes.Clear();
            routines.Clear();
            scenes.Clear();
            pendingScene = null;
            fixedTime = 0;
            generation++;
            Time.timeScale = 1;
            Time.time = Time.timeSinceLevelLoad = Time.deltaTime = 0;
            Input.Release();
            Input.EndFrame();
            Physics2D.Reset();
        }
    }

    /// <summary>
    /// The host side, for the start program and the tests: what Unity's player and its scene
    /// files do.
    /// </summary>
    public static class Host
    {
        /// <summary>A fresh engine: every object gone, no scenes registered, time at zero.</summary>
        public static void Reset() { World.Reset(); }

        /// <summary>The builder that SceneManager.LoadScene(name) runs in place of a scene file.</summary>
        public static void RegisterScene(string name, Action build) { World.scenes[name] = build; }

        /// <summary>Makes an object and its children a prefab: a template outside the scene.</summary>
        public static GameObject MarkPrefab(GameObject g)
        {
            g.prefab = true;
            World.objects.Remove(g);
            foreach (Transform child in g.transform.children) MarkPrefab(child.gameObject);
            return g;
        }

        /// <summary>Runs one frame of the given seconds.</summary>
        public static void Frame(float seconds) { World.Frame(seconds); }

        public static void Press(float x) { Input.Press(x); }

        public static void Move(float x) { Input.Move(x); }

        public static void Release() { Input.Release(); }

        /// <summary>What the screen shows: every active scene object, indented by depth.</summary>
        public static string ScreenText()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject g in World.objects)
                if (g.transform.parent is null) Describe(g, 0, text);
            return text.ToString();
        }

        static void Describe(GameObject g, int depth, StringBuilder text)
        {
            if (!g.active || g.destroyed) return;
            text.Append(' ', depth * 2).Append(g.name);
            foreach (Component c in g.components)
            {
                string info = c.Describe();
                if (info != null) text.Append(" | ").Append(info);
            }
            text.AppendLine();
            foreach (Transform child in g.transform.children) Describe(child.gameObject, depth + 1, text);
        }
    }
}
