// Stand-in of the Unity engine: the frame loop and scene loading that a host (the player, the tests) drives.
// Unity's own player loop is not rebuilt; this runs the same messages in the same order for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static int? pendingLoad;
        static (AsyncOperation op, int index)? asyncLoad;
        static int frame;
        internal static bool building;

        public static IReadOnlyList<GameObject> Roots => roots;
        static int sceneIndex = -1;
        public static string SceneName => scenes.TryGetValue(sceneIndex, out var s) ? s.name : "";

        // Something still waits: a scene to load, a coroutine, an object to destroy, a behaviour to start.
        static bool Busy => pendingLoad != null || asyncLoad != null || destroyQueue.Count > 0 || coroutines.Any(c => !c.done)
            || Live().Any(b => !b.started);

        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        public static void Reset()
        {
            Unload();
            coroutines.Clear();
            destroyQueue.Clear();
            pendingLoad = null;
            asyncLoad = null;
            sceneIndex = -1;
            Input.EndFrame();
        }

        internal static int IndexOf(string name) => scenes.Where(s => s.Value.name == name).Select(s => s.Key).DefaultIfEmpty(-1).First();

        internal static void RequestLoad(int index)
        {
            if (scenes.ContainsKey(index)) pendingLoad = index;
            else Debug.Log("Scene '" + index + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static AsyncOperation RequestLoadAsync(int index)
        {
            var op = new AsyncOperation();
            asyncLoad = (op, index);
            return op;
        }

        // Loads a scene at once: the old one goes, the new one is built whole, then Awake and OnEnable run.
        public static void LoadScene(int index)
        {
            Unload();
            sceneIndex = index;
            building = true;
            try { scenes[index].build(); }
            finally { building = false; }
            foreach (GameObject go in roots.ToList())
            {
                if (go.activeInHierarchy) Activate(go);
            }
        }

        static void Unload()
        {
            foreach (GameObject go in roots.ToList()) Kill(go);
            roots.Clear();
        }

        // One frame: Start, Update, coroutines, then the end of the frame (destroy, scene load).
        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour b in Live())
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Live())
            {
                // Only Start and Update are sent; there is no FixedUpdate or LateUpdate, which
                // Unity also sends each frame.
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            }
            foreach (Coroutine co in coroutines.ToList())
            {
                if (!co.done && Ready(co)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in destroyQueue.ToList())
            {
                // Destroying a component here removes its whole game object, while Unity's Destroy
                // on a component removes only that component.
                GameObject go = o as GameObject ?? (o as Component)?.gameObject;
                if (go == null) continue;
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
                Kill(go);
            }
            destroyQueue.Clear();
            Input.EndFrame();
            if (asyncLoad is var (op, index))
            {
                op.progress = 0.9f;
                if (op.allowSceneActivation)
                {
                    asyncLoad = null;
                    op.progress = 1f;
                    op.isDone = true;
                    LoadScene(index);
                }
            }
            if (pendingLoad is int p)
            {
                pendingLoad = null;
                LoadScene(p);
            }
        }

        // Runs frames until nothing waits (a frame at least), giving the network time to answer.
        public static void RunUntilIdle()
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            int n = 0;
            do
            {
                Frame();
                n++;
                if (Busy) Thread.Sleep(1);
            } while (Busy && n < 3000 && DateTime.Now < end);
        }

        // The host sends a message (OnBecameVisible, OnBecameInvisible) to the scripts of an object.
        public static void SendMessage(GameObject go, string message)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message);
        }

        static List<MonoBehaviour> Live()
        {
            var list = new List<MonoBehaviour>();
            void Walk(GameObject go)
            {
                if (!go.activeSelf) return;
                list.AddRange(go.components.OfType<MonoBehaviour>().Where(b => b.enabled));
                foreach (Transform t in go.transform.children.ToList()) Walk(t.gameObject);
            }
            foreach (GameObject go in roots.ToList()) Walk(go);
            return list;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Send(MonoBehaviour b, string message)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
            {
                m = methods[(b.GetType(), message)] = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            }
            if (m == null) return;
            try
            {
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        static void Activate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy) Wake(b);
            }
            foreach (Transform t in go.transform.children.ToList())
            {
                if (t.gameObject.activeInHierarchy) Activate(t.gameObject);
            }
        }

        /// <summary>
        /// Coroutines stop, but no OnDisable is sent, unlike Unity, which sends OnDisable to the
        /// scripts of an object that goes inactive.
        /// </summary>
        static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(b);
            }
            foreach (Transform t in go.transform.children.ToList())
            {
                if (t.gameObject.activeSelf) Deactivate(t.gameObject);
            }
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (building || go.destroyed || was == go.activeInHierarchy) return;
            if (was) Deactivate(go);
            else Activate(go);
        }

        static void Kill(GameObject go)
        {
            // Neither OnDisable nor OnDestroy is sent to the scripts, as Unity does when an object
            // is destroyed; only their coroutines stop.
            go.destroyed = true;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) StopCoroutines(b);
            foreach (Transform t in go.transform.children.ToList()) Kill(t.gameObject);
        }

        static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == b)) c.done = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitFor)
            {
                case AsyncOperation op: return op.isDone;
                case Coroutine c: return c.done;
                case WWW w: return w.isDone;
                // Waits in wall-clock time, while Unity's WaitForSeconds counts scaled game time.
                case WaitForSeconds s: return (DateTime.Now - co.since).TotalSeconds >= s.seconds;
                // Any other yielded value resumes on the next frame; a yielded IEnumerator is not
                // run as a nested coroutine, as it is in Unity.
                default: return co.frame < frame;
            }
        }

        static void Step(Coroutine co)
        {
            try
            {
                if (co.routine.MoveNext())
                {
                    co.waitFor = co.routine.Current;
                    co.frame = frame;
                    co.since = DateTime.Now;
                }
                else
                {
                    co.done = true;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.Log(e);
            }
        }

        // Instantiate: the whole hierarchy with its components; references inside it point at the clone's counterparts.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (var pair in map.Where(p => p.Value is Component && !(p.Value is Transform)))
            {
                for (Type t = pair.Value.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(pair.Value);
                        if (v is Object o && map.TryGetValue(o, out Object n)) f.SetValue(pair.Value, n);
                        else if (v is UnityEvent e) f.SetValue(pair.Value, e.Clone());
                    }
                }
            }
            roots.Add(copy);
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject o, Transform parent, Dictionary<Object, Object> map)
        {
            Transform tr = o.transform is RectTransform r ? new RectTransform { sizeDelta = r.sizeDelta } : new Transform();
            // Keeps the original's name; Unity's Instantiate adds "(Clone)" to the root's name.
            var c = new GameObject(o.name, tr) { activeSelf = o.activeSelf };
            tr._parent = parent;
            parent?.children.Add(tr);
            map[o] = c;
            map[o.transform] = tr;
            foreach (Component comp in o.components.Where(x => !(x is Transform)))
            {
                Component cc = comp.CloneShallow();
                if (cc is MonoBehaviour b) b.awoken = b.started = false;
                c.Attach(cc);
                map[comp] = cc;
            }
            foreach (Transform child in o.transform.children) CloneTree(child.gameObject, tr, map);
            return c;
        }
    }
}
