// Stand-in for Unity's engine (UnityEngine): the player loop (life cycle, coroutines, invokes, messages, destroys, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal class PendingDestroy
        {
            public Object obj;
            public double time;
        }

        internal class PendingInvoke
        {
            public MonoBehaviour owner;
            public string name;
            public double time;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        internal static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        internal static string pendingLevel;
        internal static double time;
        internal static int frame;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static void Clear()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.alive = false;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            levels.Clear();
            pendingLevel = null;
            time = 0;
            frame = 0;
        }

        internal static List<GameObject> Roots()
        {
            return objects.Where(go => !go.destroyed && ReferenceEquals(go.transform.parent, null)).ToList();
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children)
            {
                list.AddRange(Tree(child.gameObject));
            }
            return list;
        }

        // Puts a built hierarchy into the scene; the components of its active objects get Awake.
        internal static void MakeAlive(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                go.alive = true;
                objects.Add(go);
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb)
                    {
                        behaviours.Add(mb);
                    }
                }
            }
            AwakeTree(root);
        }

        // A component added to a live object.
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (c.gameObject.activeInHierarchy)
                {
                    Awake(mb);
                }
            }
        }

        // After SetActive or a new parent: Awake what became active, stop the coroutines of what became inactive.
        internal static void HierarchyChanged(GameObject go)
        {
            if (!go.alive)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                AwakeTree(go);
                return;
            }
            foreach (Coroutine c in coroutines)
            {
                if (!c.owner.gameObject.activeInHierarchy)
                {
                    c.finished = true;
                }
            }
        }

        static void AwakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && go.activeInHierarchy)
                {
                    Awake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    AwakeTree(child.gameObject);
                }
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            // Unity sends OnEnable right after Awake to an enabled behaviour; this stub sends no
            // OnEnable or OnDisable at any point.
            Call(mb, "Awake");
        }

        internal static void RunFrame(float dt)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.destroyed && mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            // Only Update and OnGUI are sent here, and OnGUI once a frame; Unity also calls
            // FixedUpdate and LateUpdate, and may call OnGUI several times a frame, once per GUI
            // event.
            CallStarted("Update");
            ResumeCoroutines();
            RunInvokes();
            CallStarted("OnGUI");
            AudioSource.CheckEnds();
            // Objects given to Destroy go here, at the end of the frame after OnGUI; Unity removes
            // them after the Update loop, before rendering.
            RunDestroys();
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadLevel(level);
            }
        }

        static void CallStarted(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy)
                {
                    Call(mb, message);
                }
            }
        }

        // ---- messages ----

        static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m;
            if (!messages.TryGetValue((mb.GetType(), message), out m))
            {
                m = FindMethod(mb.GetType(), message, 0, null, false);
                messages[(mb.GetType(), message)] = m;
            }
            if (m != null)
            {
                Run(mb, m, 0, null);
            }
        }

        // The method of that name (private and inherited too) taking `given` arguments (0, or 1 that accepts arg); others optional.
        static MethodInfo FindMethod(Type type, string name, int given, object arg, bool coroutine)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && (!coroutine || m.ReturnType == typeof(IEnumerator)) && Takes(m.GetParameters(), given, arg))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        static bool Takes(ParameterInfo[] ps, int given, object arg)
        {
            if (ps.Length < given)
            {
                return false;
            }
            for (int i = given; i < ps.Length; i++)
            {
                if (!ps[i].IsOptional)
                {
                    return false;
                }
            }
            if (given == 0)
            {
                return true;
            }
            Type p = ps[0].ParameterType;
            return arg == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(arg);
        }

        // Calls the method; one that returns IEnumerator is started as a coroutine on that behaviour.
        static void Run(MonoBehaviour mb, MethodInfo m, int given, object arg)
        {
            try
            {
                if (m.Invoke(mb, Args(m, given, arg)) is IEnumerator routine)
                {
                    StartCoroutine(mb, routine, null);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(mb, m.Name, e.InnerException);
            }
        }

        // The given argument, then Type.Missing for the optional parameters (their default values).
        static object[] Args(MethodInfo m, int given, object arg)
        {
            object[] args = new object[m.GetParameters().Length];
            for (int i = 0; i < args.Length; i++)
            {
                args[i] = i < given ? arg : Type.Missing;
            }
            return args;
        }

        // As in Unity, a script's exception is printed and the frame goes on.
        static void Report(MonoBehaviour mb, string method, Exception e)
        {
            Host.Log.WriteLine("Exception in " + mb.GetType().Name + "." + method + ": " + e);
        }

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || mb.destroyed)
                    {
                        continue;
                    }
                    int given = hasArg ? 1 : 0;
                    MethodInfo m = FindMethod(mb.GetType(), name, given, arg, false);
                    if (m == null && hasArg)
                    {
                        given = 0;
                        m = FindMethod(mb.GetType(), name, 0, null, false);
                    }
                    if (m != null)
                    {
                        received = true;
                        Run(mb, m, given, arg);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Host.Log.WriteLine("SendMessage " + name + " has no receiver");
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            int given = hasArg ? 1 : 0;
            MethodInfo m = FindMethod(mb.GetType(), name, given, arg, true);
            if (m == null)
            {
                Host.Log.WriteLine("Coroutine '" + name + "' couldn't be started!");
                return null;
            }
            return StartCoroutine(mb, (IEnumerator)m.Invoke(mb, Args(m, given, arg)), name);
        }

        // Runs the body at once up to its first yield.
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Host.Log.WriteLine("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb, name = name, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(c.owner, c.name ?? "coroutine", e);
                more = false;
            }
            if (c.finished)
            {
                return;
            }
            if (!more)
            {
                c.finished = true;
                foreach (Coroutine waiting in coroutines.ToArray())
                {
                    if (waiting.waitFor == c && !waiting.finished && !waiting.owner.destroyed && waiting.owner.gameObject.activeInHierarchy)
                    {
                        waiting.waitFor = null;
                        Step(waiting);
                    }
                }
                return;
            }
            object yielded = c.routine.Current;
            c.readyFrame = frame + 1;
            // Any yielded value other than WaitForSeconds or a Coroutine waits one frame here;
            // Unity resumes after WaitForEndOfFrame within the same frame, and after
            // WaitForFixedUpdate at the next physics step.
            c.readyTime = yielded is WaitForSeconds wait ? time + wait.seconds : 0;
            c.waitFor = yielded as Coroutine;
        }

        static void ResumeCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished)
                {
                    continue;
                }
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.finished = true;
                }
                else if (frame >= c.readyFrame && time >= c.readyTime && (c.waitFor == null || c.waitFor.finished))
                {
                    Step(c);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // ---- invokes, destroys, levels ----

        static void RunInvokes()
        {
            List<PendingInvoke> due = invokes.Where(i => i.time <= time && i.frame < frame).OrderBy(i => i.time).ToList();
            foreach (PendingInvoke i in due)
            {
                if (!invokes.Remove(i) || i.owner.destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(i.owner.GetType(), i.name, 0, null, false);
                if (m == null)
                {
                    Host.Log.WriteLine("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
                }
                else
                {
                    Run(i.owner, m, 0, null);
                }
            }
        }

        static void RunDestroys()
        {
            int index;
            while ((index = destroys.FindIndex(d => d.time <= time)) >= 0)
            {
                Object obj = destroys[index].obj;
                destroys.RemoveAt(index);
                DestroyNow(obj);
            }
            Sweep();
        }

        static void Sweep()
        {
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(mb => mb.destroyed);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        // A GameObject goes with its children (OnDestroy for every component that had Awake); a component goes alone.
        static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject owner = obj is Component part ? part.gameObject : obj as GameObject;
            if (owner != null && !owner.alive)
            {
                Host.Log.WriteLine("Destroying assets is not permitted to avoid data loss (" + obj.name + ")");
                return;
            }
            // A Transform passed alone is ignored here without a message; Unity logs an error and
            // keeps the Transform.
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                        {
                            Call(mb, "OnDestroy");
                        }
                    }
                }
                Transform parent = go.transform.parent;
                if (!ReferenceEquals(parent, null))
                {
                    parent.children.Remove(go.transform);
                }
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.alive = false;
                    foreach (Component c in g.components)
                    {
                        c.destroyed = true;
                    }
                }
            }
            else if (obj is Component component && !(component is Transform))
            {
                if (component is MonoBehaviour mb && mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }

        // Removes every root not kept by DontDestroyOnLoad, then builds the scene registered under that name.
        internal static void LoadLevel(string name)
        {
            Action build;
            if (!levels.TryGetValue(name, out build))
            {
                Host.Log.WriteLine("Level '" + name + "' couldn't be loaded");
                return;
            }
            foreach (GameObject root in Roots())
            {
                if (!root.keepOnLoad)
                {
                    DestroyNow(root);
                }
            }
            Sweep();
            // No OnLevelWasLoaded message follows the build; Unity sends it to the scripts of the
            // newly loaded level.
            build();
        }
    }
}
