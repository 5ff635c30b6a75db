using UnityEngine;
using UnityEngine.UI;

/// <summary>A button that is implemented to quit the game when clicked on. Useful for build apk's or standalone runners.</summary>
public class QuitButton : MonoBehaviour
{
    /// <summary>Runtime engine method which attaches a event listener to the quitting function.</summary>
    private void Start()
    {
        GetComponent<Button>().onClick.AddListener(delegate () {
            // Has no effect inside the editor; only player builds close.
            Application.Quit();
        });
    }
}
