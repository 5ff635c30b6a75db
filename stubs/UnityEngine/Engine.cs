// Stand-in for the Unity engine's static services (not the engine): time, log, application, keyboard,
// 2D overlap checks, resources and script attributes, with only what the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in for frame time: a fixed 1/60 s frame.</summary>
    public static class Time
    {
        /// <summary>The seconds a frame lasts.</summary>
        public static float deltaTime => 1f / 60;
    }

    /// <summary>Stand-in for the engine's log, written to standard error like the player's log file.</summary>
    public static class Debug
    {
        /// <summary>Writes a line to the log.</summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>Stand-in for the running application.</summary>
    public static class Application
    {
        /// <summary>False in the editor, where only [ExecuteInEditMode] scripts run.</summary>
        public static bool isPlaying { get; internal set; } = true;

        /// <summary>Asks the host to end.</summary>
        public static void Quit()
        {
            Host.quitting = true;
        }
    }

    /// <summary>The keys that the game reads.</summary>
    public enum KeyCode { W, A, S, D, LeftShift, Space, X, C, R, Escape }

    /// <summary>Stand-in for the keyboard: the keys that the host holds down in the current frame.</summary>
    public static class Input
    {
        /// <summary>True when the key is down in this frame.</summary>
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
    }

    /// <summary>Stand-in for 2D physics: overlap checks against one-cell colliders.</summary>
    public static class Physics2D
    {
        /// <summary>The first collider, in creation order, on an active object in the mask's layers whose cell overlaps the box.</summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask = -1)
        {
            return Host.components.OfType<Collider2D>().FirstOrDefault(c => c.gameObject.activeInHierarchy
                && (layerMask & 1 << c.gameObject.layer) != 0
                && Mathf.Abs(c.transform.position.x - point.x) < (1 + size.x) / 2
                && Mathf.Abs(c.transform.position.y - point.y) < (1 + size.y) / 2);
        }
    }

    /// <summary>Stand-in for assets in a Resources folder, read from the Resources folder beside the build output.</summary>
    public static class Resources
    {
        /// <summary>The assets loaded so far, so that every load gives the same object.</summary>
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The asset of that name, made from its file's lines; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue(path, out Object asset))
            {
                string file = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").FirstOrDefault();
                asset = file == null ? null : (Object)Activator.CreateInstance(typeof(T), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { File.ReadAllLines(file) }, null);
                loaded[path] = asset;
            }
            return asset as T;
        }
    }

    /// <summary>Marks a private field that the inspector sets.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>Marks a script that runs in the editor too.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }
}
