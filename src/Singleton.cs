using UnityEngine;

/// <summary>A generic singleton pattern essentially that allows us to have centralized data with easy access on the scene. Used for centralizing the level controller.</summary>
/// <typeparam name="T">Constrainted to types that can run as components in Unity, if they aren't set, they are not applicable...</typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>Generic and singularized variable that can only have withing the bounds of this class.</summary>
    private static T instance;

    /// <summary>Attemtps to get the advanced component of T type.
    /// <para>If the component is null, set it to the first instance of the T type.</para>
    /// <para>If the component is still null, set it to another T type as a subcomponent of a new GameObject.</para>
    /// <para>If not null, return the instance of type T</para>
    /// </summary>
    public static T Instance
    {
        get
        {
            // Lookup runs only until an instance is cached.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();

                if(instance == null)
                {
                    // With none in the scene a bare one is created, which lacks any children or
                    // settings set up in the scene.
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }

            return instance;
        }
    }

    /// <summary>A field that toggles the mode of operation for the Awake engine function. This is petty useful because some classes we may want to be always on and others not. Keeping all of them always on will impact the memory and run time of the game.</summary>
    [SerializeField] private bool dontDestroy;
    /// <summary>The Awake function is the first function to run when a scene is loaded by Unity. We have to check if its the first instance or a duplicate, and we act accordingly. If it is a duplicate, we destroy it. If it's the first time and we want to always run it, we set the parent to be null and keep it across scene loads.</summary>
    public virtual void Awake()
    {
        // The first instance to wake wins, also when a read of Instance cached it before this Awake;
        // later ones, such as copies in newly loaded scenes, are destroyed.
        if (instance == null || instance == this)
        {
            instance = this as T;
            if (dontDestroy)
            {
                // DontDestroyOnLoad only works on root objects, so the parent is cleared first.
                transform.parent = null;
                DontDestroyOnLoad(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
