using UnityEngine;
using UnityEngine.UI;

/// <summary>A playbutton that allows user to control clicking from the main menu to scene 1 or level 1.</summary>
public class PlayButton : MonoBehaviour
{
    /// <summary>Attaches two event handlers. One invokes the level loader at index 1. The other to control the music.</summary>
    private void Start()
    {
        // Listeners run in add order, so the level load is requested before the music starts.
        GetComponent<Button>().onClick.AddListener(delegate () {
            LevelController.Instance.LoadLevel(1);
        });
        GetComponent<Button>().onClick.AddListener(delegate () {
            LevelController.Instance.PlayThemMusic();
        });
    }
    
    /// <summary>Engine Destroy Function. Removes all the event handlers that are attached.</summary>
    private void OnDestroy()
    {
        // Clears the listeners added in Start when this button goes away.
        GetComponent<Button>().onClick.RemoveAllListeners();
    }
}
