// Stand-in for the Unity engine's scene management, user interface buttons and audio mixers (not the engine),
// with only the members that the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>Stand-in for a loaded scene.</summary>
    public struct Scene
    {
        /// <summary>The scene's index in the build.</summary>
        public int buildIndex { get; internal set; }
    }

    /// <summary>How a scene is loaded; only Single, which replaces the scene, is used.</summary>
    public enum LoadSceneMode { Single }

    /// <summary>Stand-in for scene loading: a load takes effect at the start of the next frame.</summary>
    public static class SceneManager
    {
        /// <summary>Raised after a scene's objects are made and awake, before they start.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Asks for the scene of that build index at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Host.next = sceneBuildIndex;
        }

        /// <summary>The scene loaded last.</summary>
        public static Scene GetActiveScene() => new Scene { buildIndex = Host.scene };

        /// <summary>Raises sceneLoaded for the active scene.</summary>
        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);

        /// <summary>Drops every handler, for a new game.</summary>
        internal static void Forget() => sceneLoaded = null;
    }
}

namespace UnityEngine.UI
{
    /// <summary>Stand-in for a button; the host presses it with onClick.Invoke.</summary>
    public class Button : Behaviour
    {
        /// <summary>What a click calls.</summary>
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The calls that a click makes, in the order added.</summary>
        public class ButtonClickedEvent
        {
            private readonly List<Action> calls = new List<Action>();

            /// <summary>Adds a call.</summary>
            public void AddListener(Action call) => this.calls.Add(call);

            /// <summary>Removes every call.</summary>
            public void RemoveAllListeners() => this.calls.Clear();

            /// <summary>Makes every call.</summary>
            public void Invoke()
            {
                foreach (Action call in this.calls.ToArray())
                {
                    call();
                }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Stand-in for an audio mixer: the exposed parameters that its asset file names, one a line, each at 0 dB at first.</summary>
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed;

        /// <summary>Reads a mixer asset: lines starting with # are comments.</summary>
        internal AudioMixer(string[] lines)
        {
            this.exposed = lines.Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")).ToDictionary(l => l, l => 0f);
        }

        /// <summary>Sets an exposed parameter; false, with nothing changed, for a name the mixer does not expose.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!this.exposed.ContainsKey(name))
            {
                return false;
            }
            this.exposed[name] = value;
            return true;
        }

        /// <summary>Reads an exposed parameter.</summary>
        public bool GetFloat(string name, out float value) => this.exposed.TryGetValue(name, out value);
    }
}
