// Stand-in-only frame loop of the engine (Unity), which the engine itself runs and a host (the
// example, a test) calls here: it starts a clean scene, advances time a frame at a time, sends the
// scripts their messages, runs coroutines, destroys objects and loads scenes. Not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static int loading, frame;
        internal static string sceneName = "";
        internal static string sceneToLoad;

        /// <summary>Throws the objects of the last run away and builds a scene: Awake runs after build returns.</summary>
        public static void NewScene(string name, Action build = null)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            frame = 0;
            Time.time = Time.fixedTime = 0;
            Input.Clear();
            Physics2D.Clear();
            SceneManager.Clear();
            sceneToLoad = null;
            sceneName = name;
            Load(build);
        }

        /// <summary>An object that is held as a prefab: it neither runs nor collides, and Instantiate copies it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        /// <summary>Runs one frame: Start, FixedUpdate, the physics step, Update, coroutines, then destruction and scene loads.</summary>
        public static void Frame()
        {
            frame++;
            // Time here advances by exactly Step each frame, and FixedUpdate is sent once per
            // frame. In Unity, frame time varies and FixedUpdate may run zero or several times in
            // a frame.
            Time.time = Time.fixedTime = frame * Step;
            Input.BeginFrame();
            RunStarts();
            Broadcast("FixedUpdate");
            Physics2D.Simulate(Step);
            RunStarts();
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.stopped && Time.time + 1e-4f >= c.resumeAt && frame >= c.resumeFrame)
                {
                    Resume(c);
                }
            }
            coroutines.RemoveAll(c => c.stopped);
            Input.EndFrame();
            foreach (Object o in destroyQueue.ToList())
            {
                Remove(o);
            }
            destroyQueue.Clear();
            if (sceneToLoad != null)
            {
                LoadScene();
            }
        }

        /// <summary>Runs frames for that many seconds.</summary>
        public static void Run(float seconds)
        {
            for (float end = Time.time + seconds - Step / 2; Time.time < end;)
            {
                Frame();
            }
        }

        /// <summary>Runs frames until the condition holds, for at most that many seconds; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            for (float end = Time.time + maxSeconds; !condition(); Frame())
            {
                if (Time.time >= end)
                {
                    return false;
                }
            }
            return true;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => !o.destroyed && !o.transform.root.gameObject.asset);

        static IEnumerable<MonoBehaviour> Running() => Live().Where(o => o.activeInHierarchy && !o.doomed)
            .SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b.enabled && !b.destroyed);

        static void Load(Action build)
        {
            loading++;
            try
            {
                build?.Invoke();
            }
            finally
            {
                loading--;
            }
            // Scripts added during build get Awake only after it returns. In Unity, AddComponent
            // on an active object calls Awake at once.
            foreach (GameObject o in objects.ToList())
            {
                Awaken(o);
            }
        }

        static void LoadScene()
        {
            foreach (GameObject o in Live().Where(o => !o.transform.root.gameObject.kept).ToList())
            {
                Remove(o);
            }
            sceneName = sceneToLoad;
            sceneToLoad = null;
            Load(() => SceneManager.RaiseLoaded());
        }

        /// <summary>Sends Awake to the components of an object that has become active in the scene, and to its children.</summary>
        internal static void Awaken(GameObject o)
        {
            if (loading > 0 || o.destroyed || !o.activeInHierarchy || o.transform.root.gameObject.asset)
            {
                return;
            }
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    // Only Awake is sent; Unity also sends OnEnable to an enabled script right
                    // after its Awake.
                    Send(b, "Awake");
                }
            }
            foreach (Transform child in o.transform.children.ToList())
            {
                Awaken(child.gameObject);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Running().Where(b => b.awoken && !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Running().Where(b => b.started).ToList())
            {
                if (b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>The method of that name on the class itself first, then its bases, private ones included.</summary>
        internal static MethodInfo Message(Type type, string name, int parameters)
        {
            if (!messages.TryGetValue((type, name, parameters), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                messages[(type, name, parameters)] = method;
            }
            return method;
        }

        /// <summary>Calls the message on the script if it has one; an exception is logged, as the engine does, and the frame goes on.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            try
            {
                Message(b.GetType(), message, args.Length)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        /// <summary>Sends the message to every script on the object.</summary>
        internal static void SendToObject(GameObject o, string message, object arg)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, arg);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            coroutines.Where(which).ToList().ForEach(c => c.stopped = true);
        }

        static void Resume(Coroutine c)
        {
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.stopped = true;
                return;
            }
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.stopped = true;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                c.stopped = true;
            }
            // Any yielded value other than WaitForSeconds, including a nested coroutine or
            // IEnumerator, waits just one frame here. Unity waits for a yielded coroutine to
            // finish.
            c.resumeAt = Time.time + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
            c.resumeFrame = frame + 1;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject o)
            {
                o.doomed = true;
            }
            destroyQueue.Add(obj);
        }

        static void Remove(Object obj)
        {
            // Removed scripts get no OnDisable or OnDestroy message here, unlike Unity, which
            // calls OnDestroy on a destroyed script that has been awake.
            obj.destroyed = true;
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            else if (obj is GameObject o)
            {
                o.transform.children.ToList().ForEach(child => Remove(child.gameObject));
                o.transform.parent?.children.Remove(o.transform);
                o.components.ForEach(component => component.destroyed = true);
                objects.Remove(o);
            }
        }

        /// <summary>A running copy of a prefab or scene object, with its children; its scripts carry the original's fields.</summary>
        internal static GameObject Clone(GameObject original, Transform parent, Action<GameObject> place)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject copy;
            loading++;
            try
            {
                copy = CopyTree(original, copies);
                copy.transform.SetParent(parent, false);
                place?.Invoke(copy);
                foreach (KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
                {
                    CopyFields(pair.Key, pair.Value, copies);
                }
            }
            finally
            {
                loading--;
            }
            Awaken(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(copies.Count == 0 ? original.name + "(Clone)" : original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var componentCopy = (Component)Activator.CreateInstance(component.GetType());
                componentCopy.gameObject = copy;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyTree(child.gameObject, copies).transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        // Like the engine, copies the fields that it keeps for a prefab: public ones and those marked SerializeField.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> copies)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        object value = field.GetValue(from);
                        // Non-Unity references are shared: a list, array or plain serializable
                        // object in a field is the same instance in original and copy, whereas
                        // Unity's Instantiate gives the clone its own copy. Public fields Unity
                        // does not serialize, such as dictionaries or ones marked NonSerialized,
                        // are copied here too.
                        field.SetValue(to, value is Object o && copies.TryGetValue(o, out Object copied) ? copied : value);
                    }
                }
            }
        }
    }
}
