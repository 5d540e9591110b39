// A stand-in for the Unity engine, not the engine itself: the plain types, the input, the time
// and the placeholders that the game's scripts call. There is no physics, nothing is drawn, and
// the sound device prints the name of each clip that it plays.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0f);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    // Nothing turns: a rotation is only carried from one object to another.
    public struct Quaternion { }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public enum KeyCode { Escape }

    // The host sets the mouse's place, and for one frame the button and the key that go down.
    public static class Input
    {
        public static Vector3 mousePosition;
        public static int? buttonDown;
        public static KeyCode? keyDown;

        public static bool GetMouseButtonDown(int button) => buttonDown == button;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
    }

    public static class Screen
    {
        public static int width => 1920;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrickBreaker");

        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();

        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }
    }

    // Velocity is stored only: nothing moves a body.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collision2D { }

    public class Collider2D : Behaviour { }

    // Placeholders with a name and no art.
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) => Play(clip);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Play(clip);

        static void Play(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}

namespace UnityEditor
{
    // Nothing of the editor is called; this only gives the namespace that the scripts name.
    internal class Editor { }
}
