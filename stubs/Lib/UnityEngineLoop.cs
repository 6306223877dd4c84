// Stand-in for the Unity engine: the frame loop (stand-in only `Engine`): lifecycle calls, coroutines,
// LeanTween updates, Destroy at frame end, Instantiate, Find and pointer events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 30f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        /// <summary>Exceptions thrown by scripts inside the loop or pointer events (Unity logs and goes on).</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var behaviours = Behaviours();
            while (behaviours.Any(b => !b.m_started && b.isActiveAndEnabled))
            {
                foreach (var b in behaviours)
                {
                    if (b.m_started || !b.isActiveAndEnabled) continue;
                    b.m_started = true;
                    if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
                }
                behaviours = Behaviours();
            }
            // Only Start and Update are called each frame. Unity also calls FixedUpdate and
            // LateUpdate, which this loop does not call.
            foreach (var b in behaviours)
                if (b.m_started && b.isActiveAndEnabled) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.frame < Time.frameCount && Ready(c.wait)) Step(c);
            coroutines.RemoveAll(c => c.done);
            LeanTween.Update(deltaTime);
            DestroyQueued();
        }

        public static void RunFor(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameTime)
            {
                Frame(frameTime);
                Thread.Sleep((int)(frameTime * 1000));
            }
        }

        public static bool RunUntil(Func<bool> cond, float timeoutSeconds)
        {
            for (float t = 0; ; t += frameTime)
            {
                if (cond()) return true;
                if (t >= timeoutSeconds) return false;
                Frame(frameTime);
                Thread.Sleep((int)(frameTime * 1000));
            }
        }

        public static void Reset()
        {
            destroyQueue.AddRange(objects.Where(o => o.transform.parent is null));
            DestroyQueued();
            objects.Clear();
            coroutines.Clear();
            exceptions.Clear();
            LeanTween.tweens.Clear();
            SceneManager.loaded.Clear();
            Resources.cache.Clear();
            PlayerPrefs.prefs = null;
            Application.quitRequested = false;
            Application.openedURL = null;
            Time.time = Time.deltaTime = 0;
            Time.frameCount = 0;
        }

        public static GameObject FindAny(string path) { return Find(path, false); }

        internal static GameObject Find(string path, bool activeOnly)
        {
            bool rootOnly = path.StartsWith("/");
            var parts = path.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in objects.ToArray())
            {
                if (go.name != parts[0] || (rootOnly && !(go.transform.parent is null))) continue;
                var t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
                if (!(t is null) && (!activeOnly || t.gameObject.activeInHierarchy)) return t.gameObject;
            }
            return null;
        }

        /// <summary>A left click as the event system sends it: to the first object up from go that handles clicks.</summary>
        public static bool Click(GameObject go)
        {
            // The click goes straight to go with no raycast, so an object covering it does not
            // block it, and no pointer down or up event comes first. Unity's input module raises a
            // click only after a press and release on the same object.
            if (!go.activeInHierarchy) return false;
            var data = new PointerEventData { button = PointerEventData.InputButton.Left };
            for (var t = go.transform; !(t is null); t = t.parent)
            {
                var hs = Handlers<IPointerClickHandler>(t.gameObject);
                foreach (var h in hs) Guard(() => h.OnPointerClick(data));
                if (hs.Length > 0) return true;
            }
            return false;
        }

        public static void PointerEnter(GameObject go)
        {
            var data = new PointerEventData();
            for (var t = go.transform; !(t is null) && go.activeInHierarchy; t = t.parent)
                foreach (var h in Handlers<IPointerEnterHandler>(t.gameObject)) Guard(() => h.OnPointerEnter(data));
        }

        public static void PointerExit(GameObject go)
        {
            var data = new PointerEventData();
            for (var t = go.transform; !(t is null) && go.activeInHierarchy; t = t.parent)
                foreach (var h in Handlers<IPointerExitHandler>(t.gameObject)) Guard(() => h.OnPointerExit(data));
        }

        static T[] Handlers<T>(GameObject go)
        {
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Console.Error.WriteLine(e);
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().SelectMany(o => o.m_components.OfType<MonoBehaviour>()).ToList();
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            for (int i = 0; i < list.Count; i++)
                list.InsertRange(i + 1, list[i].transform.m_children.Select(c => c.gameObject));
            return list;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            var m = Method(b.GetType(), name);
            object r = null;
            if (m != null) Guard(() => r = m.Invoke(b, null));
            return r;
        }

        /// <summary>Brings each behaviour under root in line with its object's state: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(GameObject root)
        {
            foreach (var go in Subtree(root))
                foreach (var b in go.m_components.OfType<MonoBehaviour>().ToArray()) SyncBehaviour(b);
        }

        internal static void SyncBehaviour(MonoBehaviour b)
        {
            if (b.m_destroyed) return;
            var go = b.gameObject;
            if (go.activeInHierarchy && !b.m_awoken)
            {
                b.m_awoken = true;
                Call(b, "Awake");
            }
            bool want = b.isActiveAndEnabled;
            if (want && !b.m_onEnabled)
            {
                b.m_onEnabled = true;
                Call(b, "OnEnable");
            }
            else if (!want && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                Call(b, "OnDisable");
            }
            if (!go.activeInHierarchy) StopCoroutines(b);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Add(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        /// <summary>
        /// Anything yielded other than a Coroutine counts as ready. A wait for seconds, for end of
        /// frame or for a condition therefore resumes on the next frame here, while Unity holds the
        /// coroutine until that wait is over.
        /// </summary>
        static bool Ready(object wait)
        {
            if (wait is Coroutine c) return c.done;
            return true;
        }

        static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            while (!c.done)
            {
                var top = c.stack[c.stack.Count - 1];
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.RemoveAt(c.stack.Count - 1);
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator e2) { c.stack.Add(e2); continue; }
                c.wait = cur;
                return;
            }
        }

        static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                var obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                if (obj.m_destroyed) continue;
                if (obj is GameObject go)
                {
                    var sub = Subtree(go);
                    var bs = sub.SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();
                    go.m_active = false;
                    foreach (var b in bs) SyncBehaviour(b);
                    foreach (var b in bs) if (b.m_awoken) Call(b, "OnDestroy");
                    go.transform.Attach(null);
                    foreach (var g in sub)
                    {
                        g.m_destroyed = true;
                        objects.Remove(g);
                        foreach (var c in g.m_components) c.m_destroyed = true;
                    }
                    foreach (var b in bs) StopCoroutines(b);
                }
                else if (obj is Component comp && !(comp is Transform))
                {
                    if (comp is MonoBehaviour b)
                    {
                        b.m_enabled = false;
                        SyncBehaviour(b);
                        if (b.m_awoken) Call(b, "OnDestroy");
                        StopCoroutines(b);
                    }
                    comp.m_destroyed = true;
                    comp.gameObject.m_components.Remove(comp);
                }
                else obj.m_destroyed = true;
            }
        }

        /// <summary>Instantiate: clones the hierarchy and points the clone's fields at the clone's own objects.</summary>
        internal static Object Clone(Object original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
            if (src is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                CopyFields(original, copy, map);
                return copy;
            }
            var pairs = new List<(GameObject, GameObject)>();
            foreach (var g in Subtree(src))
            {
                var n = new GameObject(g == src ? g.name + "(Clone)" : g.name);
                n.m_active = g != src && g.m_active;
                if (g != src) n.transform.Attach((Transform)map[g.transform.parent]);
                map[g] = n;
                map[g.transform] = n.transform;
                foreach (var c in g.m_components)
                    if (!(c is Transform) && !c.m_destroyed) map[c] = n.AddRaw(c.GetType());
                pairs.Add((g, n));
            }
            foreach (var kv in map) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map);
            var root = (GameObject)map[src];
            if (!(parent is null)) root.transform.SetParent(parent, false);
            root.m_active = src.m_active;
            Sync(root);
            return map[original];
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field is copied, private ones included, whereas Unity's
                    // Instantiate copies only serialized fields. UnityEvent fields are skipped, so
                    // the clone keeps the events from its own initializers rather than copies of
                    // the original's Inspector listeners, as Unity would give it.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, CloneValue(f.GetValue(src), map));
                }
        }

        static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(CloneValue(e, map));
                return n;
            }
            // Any other class instance is shared by the original and the clone, while Unity gives
            // the clone its own copy of a serializable class.
            return v;
        }
    }
}
