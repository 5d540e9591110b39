// A stand-in for the Unity engine: the player's side of it. Unity's player loads the scenes of the
// build and runs the frames; here a host program gives the scenes as code and calls Step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // The scenes of the build by build index, each a piece of code that creates its objects.
        public static readonly List<Action> scenes = new List<Action>();
        static readonly List<Action> queued = new List<Action>();
        // Game time in seconds: each frame is 1/60 s times Time.timeScale.
        internal static double time;

        // Collision, trigger and UI messages for the next frame, delivered after Start and before
        // Update, where Unity runs its physics step.
        public static void Queue(Action message) => queued.Add(message);

        // A fresh start of the game at that build index.
        public static void Start(int buildIndex)
        {
            Object.objects.Clear();
            Object.destroys.Clear();
            queued.Clear();
            time = 0;
            Time.timeScale = 1f;
            Input.mousePosition = default;
            Load(buildIndex);
        }

        public static void Step()
        {
            foreach (var component in Components().Where(c => !c.started))
            {
                if (component.gameObject.activeInHierarchy)
                {
                    component.started = true;
                    Call(component, "Start");
                }
            }
            var messages = queued.ToArray();
            queued.Clear();
            foreach (var message in messages)
            {
                message();
            }
            foreach (var component in Components())
            {
                if (component.gameObject.activeInHierarchy)
                {
                    Call(component, "Update");
                }
            }
            time += Time.timeScale / 60.0;
            var due = Object.destroys.Where(d => d.time <= time + 1e-6).ToArray();
            Object.destroys.RemoveAll(due.Contains);
            Object.objects.RemoveAll(o => due.Any(d => Under(o, d.target)));
            if (SceneManager.pending is int buildIndex)
            {
                Load(buildIndex);
            }
            Input.buttonDown = null;
            Input.keyDown = null;
        }

        static Component[] Components() =>
            Object.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();

        static bool Under(GameObject o, GameObject top) =>
            o == top || (o.transform.parent != null && Under(o.transform.parent.gameObject, top));

        // Every object not kept by DontDestroyOnLoad goes, the scene is built, then Awake runs.
        static void Load(int buildIndex)
        {
            SceneManager.pending = null;
            SceneManager.active = buildIndex;
            Object.objects.RemoveAll(o => !o.root.kept);
            int first = Object.objects.Count;
            scenes[buildIndex]();
            foreach (var component in Object.objects.Skip(first).SelectMany(o => o.components).ToArray())
            {
                if (component.gameObject.activeInHierarchy)
                {
                    Call(component, "Awake");
                }
            }
        }

        internal static void Call(Component component, string method, object argument = null)
        {
            var m = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { argument }, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int active;
        internal static int? pending;

        // The load takes effect at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };
    }
}
