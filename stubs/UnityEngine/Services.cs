// Stand-in for the Unity engine: time, input, log, screen, quality, quit, saved prefs, scenes and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public enum KeyCode { Space, Escape, Mouse1 }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log: " + message);
    }

    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 here, while Unity reports the display's current mode.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
        /// <summary>
        /// Only prints the request: unlike in Unity, nothing about the screen changes.
        /// </summary>
        public static void SetResolution(int width, int height, FullScreenMode mode) => Console.WriteLine($"screen: {width}x{height} {mode}");
    }

    public static class QualitySettings
    {
        /// <summary>
        /// Only prints the index; no quality level is set.
        /// </summary>
        public static void SetQualityLevel(int index) => Console.WriteLine("quality: " + index);
    }

    public static class Application
    {
        public static void Quit()
        {
            Console.WriteLine("quit");
            Engine.QuitRequested = true;
        }
    }

    // Kept in PlayerPrefs.txt in the working directory, one "key=value" line each.
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;
        static string loadedFrom;

        static Dictionary<string, int> Values()
        {
            string path = Path.GetFullPath(FileName);
            if (path != loadedFrom)
            {
                loadedFrom = path;
                values = File.Exists(path)
                    ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                    : new Dictionary<string, int>();
            }
            return values;
        }

        public static int GetInt(string key) => Values().TryGetValue(key, out int v) ? v : 0;
        public static void SetInt(string key, int value) => Values()[key] = value;
        public static void Save() => File.WriteAllLines(FileName, Values().Select(p => p.Key + "=" + p.Value));
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }
        public Material(Material source) { name = source.name; floats = new Dictionary<string, float>(source.floats); }

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    // Nothing is drawn: a renderer only holds the material it would draw with.
    public class Renderer : Component
    {
        public Material material;
    }

    public class ParticleSystem : Component
    {
        bool playing;

        public bool isPlaying => playing;
        public void Play() => playing = true;
        public void Stop() => playing = false;
    }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component { }

    // No physics runs here, so no collision is ever reported.
    public class Collision
    {
        public Collider collider;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class TextAreaAttribute : Attribute { }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.SceneName };
    }
}
