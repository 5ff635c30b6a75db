// The host's side of the Unity engine stand-in, not Unity API: a program registers a builder for each
// build index, loads a first scene and runs frames with given keys held down. All state is static, and
// Start leaves nothing of an earlier game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Runs the scenes' scripts frame by frame: Awake, Start, Update and OnDestroy, found by name.</summary>
    public static class Host
    {
        /// <summary>Every object and component not yet destroyed, in creation order.</summary>
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        /// <summary>What Destroy was called on in this frame.</summary>
        internal static readonly List<Object> dying = new List<Object>();
        /// <summary>The keys held down in this frame.</summary>
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        /// <summary>The active scene's build index, and the one to load at the next frame.</summary>
        internal static int scene;
        internal static int? next;
        private static IList<Action> builders;

        /// <summary>Set by Application.Quit: the game asks to end.</summary>
        public static bool quitting { get; internal set; }

        /// <summary>Starts a game anew: builders[i] makes the objects of build index i, and first is loaded now. With playing false it is the editor.</summary>
        public static void Start(IList<Action> builders, int first, bool playing = true)
        {
            foreach (Object o in objects.Concat<Object>(components))
            {
                o.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            dying.Clear();
            keys.Clear();
            Resources.loaded.Clear();
            SceneManager.Forget();
            next = null;
            quitting = false;
            Application.isPlaying = playing;
            Host.builders = builders;
            Load(first);
        }

        /// <summary>Runs one frame with the given keys held down: a pending scene load, then Start, Update and the frame's destroys.</summary>
        public static void Frame(params KeyCode[] held)
        {
            if (next is int index)
            {
                next = null;
                Load(index);
            }
            keys.Clear();
            keys.UnionWith(held);
            Wake();
            foreach (MonoBehaviour script in Running().Where(s => !s.started))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in Running().Where(s => s.started))
            {
                Call(script, "Update");
            }
            foreach (Object o in dying.ToArray())
            {
                Kill(o);
            }
            dying.Clear();
        }

        /// <summary>Runs Awake on the scripts of active objects that have not woken yet.</summary>
        internal static void Wake()
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray().Where(s => !s.awoken && Runs(s)))
            {
                script.awoken = true;
                Call(script, "Awake");
            }
        }

        private static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => !Root(o).kept).ToArray())
            {
                Kill(o);
            }
            scene = index;
            builders[index]();
            Wake();
            SceneManager.Loaded();
        }

        private static GameObject Root(GameObject o) => o.transform.parent is null ? o : Root(o.transform.parent.gameObject);

        /// <summary>Whether a script may run now: on an active object that stays this frame, and in the editor only with [ExecuteInEditMode].</summary>
        private static bool Runs(MonoBehaviour script)
        {
            return !script.destroyed && !script.dying && script.gameObject.activeInHierarchy && !script.gameObject.doomed
                && (Application.isPlaying || script.GetType().IsDefined(typeof(ExecuteInEditMode), true));
        }

        /// <summary>The enabled scripts that may run, each checked when its turn comes.</summary>
        private static IEnumerable<MonoBehaviour> Running() => components.OfType<MonoBehaviour>().ToArray().Where(s => s.awoken && s.enabled && Runs(s));

        private static void Call(Component part, string method)
        {
            for (Type type = part.GetType(); part is MonoBehaviour && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (found != null)
                {
                    found.Invoke(part, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        /// <summary>Destroys now: OnDestroy first, then the components, then the children.</summary>
        private static void Kill(Object o)
        {
            if (!o)
            {
                return;
            }
            var gone = o as GameObject;
            Component[] parts = gone is null ? new[] { (Component)o } : gone.components.ToArray();
            foreach (Component part in parts)
            {
                Call(part, "OnDestroy");
            }
            foreach (Component part in parts)
            {
                part.destroyed = true;
                components.Remove(part);
                part.gameObject.components.Remove(part);
            }
            if (gone is null)
            {
                return;
            }
            gone.destroyed = true;
            objects.Remove(gone);
            foreach (Transform child in gone.transform.children.ToArray())
            {
                Kill(child.gameObject);
            }
            gone.transform.parent = null;
        }
    }
}
