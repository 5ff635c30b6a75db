using UnityEngine;

/// <summary>An Unity Tool Script which makes sure the block is always placed snapped to the base grid in the scene view.</summary>
[ExecuteInEditMode]
public class AlwaysSnapToGrid : MonoBehaviour
{
    private void Update()
    {
        // Edit-mode only, so play mode positions are never rewritten by this script.
        if (Application.isPlaying) return;
        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            // While left shift is held down this frame, the block snaps to cell centres offset by
            // half a unit, e.g. x 2.3 becomes 2.5.
            transform.position = new Vector3(Mathf.Round(transform.position.x) + 0.5f, Mathf.Round(transform.position.y) + 0.5f, transform.position.z);
        }
        else
        {
            // Otherwise x and y round to whole units; z is kept as it is.
            transform.position = new Vector3(Mathf.Round(transform.position.x), Mathf.Round(transform.position.y), transform.position.z);
        }
        
    }
}
