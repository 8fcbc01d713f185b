// Stand-in for the Unity player loop: the scenes that the host registers and Application.LoadLevel
// builds, Awake and Start as Unity orders them, the frame step (Update, trigger contacts,
// OnAnimatorMove, coroutines), Instantiate, Destroy and SendMessage. Not Unity's API: the host
// (example/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static int suspend;
        static int frame;

        // A scene's builder creates its objects and sets their fields; Awake runs after it.
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// The new scene is built and woken inside this call, unlike Unity, whose LoadLevel
        /// completes at the next frame. Roots not marked keep are destroyed together with their
        /// trees before the build starts.
        /// </summary>
        internal static void LoadLevel(string name)
        {
            Debug.Log("Application.LoadLevel(" + name + ")");
            foreach (GameObject go in objects.ToList())
            {
                if (!go.keep && go.transform.parent == null)
                    Destroy(go);
            }
            int first = objects.Count;
            suspend++;
            try
            {
                scenes[name]();
            }
            finally
            {
                suspend--;
            }
            foreach (GameObject go in objects.Skip(first).ToList())
                Wake(go);
        }

        // The key is down during the next frame.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>
        /// Trigger contacts are found after every Update has run, whereas Unity's physics step and
        /// its trigger messages come before Update. A script's Update therefore sees a new contact
        /// one frame later here than it would in Unity.
        /// </summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds;
            Time.time += seconds;
            foreach (MonoBehaviour mb in Scripts())
            {
                if (Runs(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (MonoBehaviour mb in Scripts())
            {
                if (Runs(mb) && mb.started)
                    Call(mb, "Update");
            }
            Contacts();
            foreach (Animator animator in Object.FindObjectsOfType<Animator>().Where(a => a.enabled))
            {
                foreach (MonoBehaviour mb in animator.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (Runs(mb))
                        Call(mb, "OnAnimatorMove");
                }
            }
            Resume(false);
            Resume(true);
            keysDown.Clear();
        }

        static List<MonoBehaviour> Scripts()
        {
            return objects.SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        // Awake runs once, when a script first sits on an active object, but not while a scene or
        // a clone is being built.
        internal static void Wake(GameObject go)
        {
            if (suspend > 0 || go.destroyed || !go.activeInHierarchy)
                return;
            foreach (GameObject g in go.Tree().ToList())
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!mb.awoken && !mb.destroyed && g.activeInHierarchy)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake");
                    }
                }
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            MethodInfo m;
            if (!methods.TryGetValue((type, name), out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        static bool Call(MonoBehaviour mb, string name, object value = null)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null)
                return false;
            ParameterInfo[] parameters = m.GetParameters();
            object[] args = null;
            if (parameters.Length == 1)
            {
                Type type = parameters[0].ParameterType;
                // A string argument is parsed through Parse into the parameter's type, so "3"
                // reaches an int parameter as 3. Unity's SendMessage does no such conversion.
                args = new[] { value is string && type != typeof(string) ? Parse((string)value, type) : value };
            }
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static bool Send(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                received |= Call(mb, name, value);
            return received;
        }

        // A typed value for a member of that type: strings, numbers, bools and enums.
        public static object Parse(string value, Type type)
        {
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        // Circle colliders that begin to overlap call OnTriggerEnter2D on the scripts of both
        // objects and of their parents, as a Rigidbody2D on a parent gathers its children's colliders.
        static void Contacts()
        {
            // Any enabled circle counts, with no trigger flag, layer or Rigidbody2D needed, and
            // the radius is not scaled by the transform. In Unity a trigger message needs a
            // trigger collider and a Rigidbody2D, and the radius grows with scale.
            List<Collider2D> colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if (a.gameObject == b.gameObject || Math.Sqrt(d.x * d.x + d.y * d.y) >= a.radius + b.radius)
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                    {
                        Trigger(a, b);
                        Trigger(b, a);
                    }
                }
            }
            touching = now;
        }

        static void Trigger(Collider2D self, Collider2D other)
        {
            // Every ancestor up to the root receives the message, while Unity sends it only to the
            // collider's own object and to its Rigidbody2D's object.
            for (Transform t = self.transform; t != null; t = t.parent)
                Send(t.gameObject, "OnTriggerEnter2D", other);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity reports this as an error; here it is a plain log line.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (!co.routine.MoveNext())
            {
                coroutines.Remove(co);
                return;
            }
            co.frame = frame;
            WaitForSeconds wait = co.routine.Current as WaitForSeconds;
            co.until = wait == null ? 0 : Time.time + wait.seconds;
            if (!coroutines.Contains(co))
                coroutines.Add(co);
        }

        // A coroutine waits for the next frame, its seconds, its WWW, or the end of the frame.
        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                object wait = co.routine.Current;
                if (!coroutines.Contains(co) || wait is WaitForEndOfFrame != endOfFrame)
                    continue;
                WWW www = wait as WWW;
                if (endOfFrame || co.frame < frame && Time.time >= co.until && (www == null || www.isDone))
                    Advance(co);
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            suspend++;
            try
            {
                copy = CopyTree(original, null, map);
                foreach (Component c in map.Values.OfType<Component>())
                    Remap(c, map);
            }
            finally
            {
                suspend--;
            }
            copy.name = original.name + "(Clone)";
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(original.name);
            go.active = original.active;
            go.tag = original.tag;
            go.transform.SetParent(parent, false);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.eulerAngles = original.transform.eulerAngles;
            map[original] = go;
            map[original.transform] = go.transform;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component k = (Component)c.Copy();
                k.gameObject = go;
                MonoBehaviour mb = k as MonoBehaviour;
                if (mb != null)
                    mb.awoken = mb.started = false;
                go.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in original.transform.children.ToList())
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        // A copied script's references into the copied tree point at the copies, as in Unity.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    Object mapped;
                    if (value is Object && map.TryGetValue((Object)value, out mapped))
                        f.SetValue(c, mapped);
                    Object[] array = value as Object[];
                    if (array != null)
                    {
                        array = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (!ReferenceEquals(array[i], null) && map.TryGetValue(array[i], out mapped))
                                array[i] = mapped;
                        }
                        f.SetValue(c, array);
                    }
                }
            }
        }

        /// <summary>
        /// Removal takes effect at once and no OnDestroy runs, unlike Unity, which defers
        /// destruction to the end of the frame and calls OnDestroy on the scripts.
        /// </summary>
        internal static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            Component component = obj as Component;
            if (component != null)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject go = (GameObject)obj;
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            foreach (GameObject g in go.Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal int frame;
        internal float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
