// A stand-in for the Unity engine, not the engine itself: the objects of a scene, their
// components, and their lifetime, written from what the game's scripts and the example host call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        // Every GameObject that is alive, oldest first, and the destroys that wait for their time.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject target, double time)> destroys = new List<(GameObject, double)>();

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();

        // Takes effect at the end of the frame in which t seconds of game time have passed. The
        // scripts destroy whole GameObjects only.
        public static void Destroy(GameObject obj, float t = 0f) => destroys.Add((obj, Host.time + t));

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
            clone.SetActive(original.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.components.AddRange(original.components.Select(c => c.CopyTo(clone)));
            return clone;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        // Set by DontDestroyOnLoad: a scene load keeps this object and its children.
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        // An object is active only while its parents are.
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject root => transform.parent == null ? this : transform.parent.gameObject.root;

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        // Calls the method of that name on each component that has one, private ones included.
        public void SendMessage(string methodName, object value)
        {
            foreach (var component in components.ToArray())
            {
                Host.Call(component, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal bool started;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject target)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = target;
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;
    }
}
