using UnityEngine;

/// <summary>Teleporter that ends the level.</summary>
public class TeleporterController : MonoBehaviour
{
    /// <summary>If this is set to open upon scene loading</summary>
    public bool doorOpen;

    /// <summary>If there are no terminals, call function to set the teleporter to open.</summary>
    private void Start()
    {
        // Levels with no terminal open at once.
        if (GameObject.FindGameObjectWithTag("Terminal") == null)
        {
            this.Open();
        }
    }

    /// <summary>Set the doorOpen flag to true and update the animator parameters to represent the teleporter open door animation</summary>
    public void Open()
    {
        this.doorOpen = true;
        this.GetComponent<Animator>().SetBool("Terminals Reached", true);
    }
}
