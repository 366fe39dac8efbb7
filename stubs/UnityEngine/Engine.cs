// Stand-in for the Unity engine's player loop: the host's part calls Engine.Frame to run one frame
// (fixed steps, Start, Update, invokes, coroutines, end-of-frame destroys, a scene load asked for).
// See README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const float FixedStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool loading;
        internal static int pendingScene = -1;
        static float fixedTime;
        static int frameCount;

        /// <summary>Set by Application.Quit: the run is over and frames no longer run.</summary>
        public static bool quit { get; internal set; }

        /// <summary>A fresh start: no objects, time 0 at scale 1, scene 0, no prefs.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            pendingScene = -1;
            SceneManager.activeScene = 0;
            Time.time = fixedTime = 0;
            Time.timeScale = 1;
            AudioListener.pause = quit = false;
            PlayerPrefs.DeleteAll();
        }

        /// <summary>Runs one frame of 1/60 s times Time.timeScale.</summary>
        public static void Frame()
        {
            if (quit) return;
            frameCount++;
            // Each frame advances time by exactly 1/60 s times Time.timeScale; in Unity a frame's
            // deltaTime is the real time it took.
            float frameTime = Time.time + Time.timeScale / 60f;
            StartAll();
            while (fixedTime + FixedStep <= frameTime)
            {
                Time.time = fixedTime += FixedStep;
                Time.deltaTime = FixedStep;
                Each(b => Send(b, "FixedUpdate"));
            }
            Time.time = frameTime;
            Time.deltaTime = Time.timeScale / 60f;
            StartAll();
            Each(b => Send(b, "Update"));
            foreach (MonoBehaviour b in Live())
                foreach (var call in b.invocations.ToArray())
                {
                    if (!b.invocations.Contains(call) || call.due > Time.time) continue;
                    if (call.rate < 0) b.invocations.Remove(call);
                    else call.due += call.rate;
                    Send(b, call.method);
                }
            foreach (MonoBehaviour b in Live())
                foreach (var r in b.routines.ToArray())
                    if (b.routines.Contains(r) && r.frame < frameCount && r.resume <= Time.time && !Step(r)) b.routines.Remove(r);
            foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
            destroyQueue.Clear();
            if (pendingScene >= 0) LoadScene();
        }

        static void LoadScene()
        {
            foreach (GameObject o in objects.ToArray()) DestroyNow(o);
            SceneManager.activeScene = pendingScene;
            pendingScene = -1;
            // The host builds the scene's objects here; they wake once all are built.
            loading = true;
            SceneManager.RaiseLoaded();
            loading = false;
            // Scene objects wake here, after sceneLoaded has been raised; Unity runs Awake and
            // OnEnable of a loaded scene's objects before it raises sceneLoaded.
            foreach (GameObject o in objects.ToArray())
                if (o.activeInHierarchy) foreach (Component c in o.components.ToArray()) Wake(c);
        }

        internal static bool Step(MonoBehaviour.Routine r)
        {
            if (!r.body.MoveNext()) return false;
            r.resume = Time.time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = frameCount;
            return true;
        }

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>().Where(b => !b.destroyed);

        static void StartAll() => Each(b => { b.started = true; Send(b, "Start"); }, false);

        static void Each(Action<MonoBehaviour> message, bool started = true)
        {
            foreach (MonoBehaviour b in Live())
                if (b.enabled && b.awoken && b.started == started && b.gameObject.activeInHierarchy) message(b);
        }

        internal static IEnumerable<Component> ActiveComponents() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(c => !c.destroyed);

        internal static IEnumerable<GameObject> Tree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
        }

        /// <summary>Awake and OnEnable, or OnDisable, down the hierarchy as it turns on or off.</summary>
        internal static void Activation(GameObject o, bool on)
        {
            if (loading) return;
            foreach (Component c in o.components.ToArray())
            {
                if (on) Wake(c);
                else if (c is Behaviour b && b.enabled && b.awoken)
                {
                    Send(c, "OnDisable");
                    (c as MonoBehaviour)?.routines.Clear();
                }
            }
            foreach (Transform child in o.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activation(child.gameObject, on);
        }

        /// <summary>
        /// Sends neither OnDisable nor OnDestroy, which Unity calls on an object's scripts as it is
        /// destroyed.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>Calls a message method by name, private or public, if the component has it.</summary>
        internal static void Send(Component c, string method, object arg = null)
        {
            MethodInfo m = c.GetType().GetMethod(method, Any);
            if (m == null || c.destroyed) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
