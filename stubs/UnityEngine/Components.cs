// Stand-in for the Unity engine's built-in components (not the engine): transform, collider, camera,
// animator, audio, sprites and particles, with only the members that the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Stand-in for an object's place: world position, rotation, parent and children.</summary>
    public class Transform : Component
    {
        /// <summary>The children in the order they were attached.</summary>
        internal readonly List<Transform> children = new List<Transform>();
        private Transform up;
        private Vector3 world;

        /// <summary>The position in the world; children follow the move.</summary>
        public Vector3 position
        {
            get => this.world;
            set
            {
                Vector3 move = value - this.world;
                this.world = value;
                foreach (Transform child in this.children)
                {
                    child.position += move;
                }
            }
        }

        /// <summary>The rotation in degrees about each axis.</summary>
        public Vector3 eulerAngles { get; set; }

        /// <summary>The rotation.</summary>
        public Quaternion rotation => new Quaternion { euler = this.eulerAngles };

        /// <summary>The parent; null makes this a root. The world position stays.</summary>
        public Transform parent
        {
            get => this.up;
            set
            {
                this.up?.children.Remove(this);
                this.up = value;
                value?.children.Add(this);
            }
        }

        /// <summary>How many children there are.</summary>
        public int childCount => this.children.Count;

        /// <summary>The child at that index.</summary>
        public Transform GetChild(int index) => this.children[index];

        /// <summary>The direct child of that name, active or not.</summary>
        public Transform Find(string name) => this.children.FirstOrDefault(c => c.gameObject.name == name);
    }

    /// <summary>Stand-in for a user interface element's transform.</summary>
    public class RectTransform : Transform
    {
        /// <summary>The element's width and height.</summary>
        public Vector2 sizeDelta;
    }

    /// <summary>Stand-in for a 2D collider: a one-cell box centred on its object.</summary>
    public class Collider2D : Component
    {
    }

    /// <summary>Stand-in for a camera with an orthographic view of 800 by 600 pixels, five units high from the centre.</summary>
    public class Camera : Behaviour
    {
        private const float OrthographicSize = 5;

        /// <summary>The camera on the object tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        /// <summary>The view's width in pixels.</summary>
        public int pixelWidth => 800;

        /// <summary>The view's height in pixels.</summary>
        public int pixelHeight => 600;

        /// <summary>Where a world point shows on screen, in pixels from the bottom left.</summary>
        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            float scale = this.pixelHeight / (2 * OrthographicSize);
            Vector3 offset = point - this.transform.position;
            return new Vector3(this.pixelWidth / 2f + offset.x * scale, this.pixelHeight / 2f + offset.y * scale, offset.z);
        }
    }

    /// <summary>Stand-in for an animator: it keeps the parameters that scripts set.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>Sets a true or false parameter.</summary>
        public void SetBool(string name, bool value) => this.parameters[name] = value;

        /// <summary>Sets a whole number parameter.</summary>
        public void SetInteger(string name, int value) => this.parameters[name] = value;

        /// <summary>Sets a number parameter.</summary>
        public void SetFloat(string name, float value) => this.parameters[name] = value;
    }

    /// <summary>Stand-in for a sound source: Play writes a line naming its object and index, the stand-in's speaker.</summary>
    public class AudioSource : Behaviour
    {
        /// <summary>The playback speed and pitch.</summary>
        public float pitch = 1;

        /// <summary>Whether the source was played and not stopped.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Plays the sound.</summary>
        public void Play()
        {
            this.isPlaying = true;
            Console.WriteLine($"(sound) {this.gameObject.name} {Array.IndexOf(this.GetComponents<AudioSource>(), this)}");
        }

        /// <summary>Stops the sound.</summary>
        public void Stop()
        {
            this.isPlaying = false;
        }
    }

    /// <summary>Stand-in for a blank sprite, the placeholder for missing art.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>Stand-in for a sprite's renderer.</summary>
    public class SpriteRenderer : Component
    {
        /// <summary>The sprite shown.</summary>
        public Sprite sprite;
        /// <summary>The tint.</summary>
        public Color color = new Color(1, 1, 1, 1);
    }

    /// <summary>Stand-in for a particle effect.</summary>
    public class ParticleSystem : Component
    {
        /// <summary>Whether the effect was started.</summary>
        public bool isPlaying { get; private set; }

        /// <summary>Starts the effect.</summary>
        public void Play()
        {
            this.isPlaying = true;
        }
    }
}
