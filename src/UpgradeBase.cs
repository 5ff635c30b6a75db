using System.Collections.Generic;
using UnityEngine;

/// <summary>Defines an enumeration of valid controls that are controlled by the user/player.</summary>
public enum UpgradeEnumType { Movement, Boost, Jump, Drill, Gun };

/// <summary>Base class for the player's upgrades (movement, boost, jump, drill and gun). Each subclass handles its own key press in start and its continuous behaviour in loop.</summary>
[System.Serializable]
public abstract class UpgradeBase
{
    /// <summary>reference to a genral state with what the controls should be and what the upgrades should provide.</summary>
    public UpgradeEnumType type;
    /// <summary>List of keys that a player can use to control a certain upgrade, effecting the state the state via key presses.</summary>
    public KeyCode[] keys;
    /// <summary>Whether the upgrade is currently running its loop.</summary>
    public bool active;
    /// <summary>Per upgrade basis to see if the upgrade is available to the player or not</summary>
    public bool enabled;
    /// <summary>reference of the player/worm</summary>
    public PlayerController player;
    /// <summary> Generic counter that allows the lerping behavior and gets initialized by default value of 0. When we try to lerp two floats/vectors, it's important to internally keep track of the counter so we can reset it.</summary>
    public float t = 0;
    /// <summary>A float declaration to define how quickly the player snaps to the grid cell they think they're on</summary>
    public float settleSpeed = 50f;

    /// <summary>Creates a UpgradeBase object</summary>
    /// <param name="type">Upgrade enum type do denote which upgrade this UpgradeBase object is.</param>
    /// <param name="keys">List of keys that you would like to bind to the given UpgradeBase object via UpgradeEnumType.</param>
    public UpgradeBase(UpgradeEnumType type, KeyCode[] keys)
    {
        this.type = type;
        this.keys = keys;
        this.active = false;
        this.enabled = false;
    }

    /// <summary>Binds the worm to the upgrade object so we know which properties we want to edit along with which time of upgrade to consider with.</summary>
    /// <param name="player">PlayerController object to bind to an UpgradeBase object.</param>
    public void setPlayer(PlayerController player)
    {
        this.player = player;
    }

    /// <summary>Because we're using floats in our algorithm, positions are not exact. This function treats TransformPositions X or Y floats with an epsilon value.</summary>
    /// <param name="a">Float A</param>
    /// <param name="b">Float B</param>
    /// <param name="epsilon">How close is close enough for the two floats</param>
    /// <returns>True if two floats are within a given decimal value of each other, false otherwise.</returns>
    private bool AlmostEqual(float a, float b, float epsilon = 0.1f)
    {
        return Mathf.Abs(a - b) <= epsilon;
    }


    /// <summary>Checks the cell in the given direction with an overlap box. Any box with the tag "Terminal, Upgrade, Water, an open Teleporter or Floor" returns false. If we find some other object, we return true.</summary>
    /// <param name="directionToCheck">Flag as a vector marking which direction the worm should think it might collide...</param>
    /// <returns>Returns true if it finds a blocking collider else returns false. The collider is a box.</returns>
    public bool WillCollideInDirection(Vector2 directionToCheck)
    {
        // No layer mask here, unlike the player and projectile checks, so every layer can block.
        Collider2D collision = Physics2D.OverlapBox(player.gridCoordinates + directionToCheck, Vector2.one / 2, 0);

        if (collision == null)
            return false;

        // These tiles are walked onto so the player can interact with them.
        if (collision.tag == "Terminal" || collision.tag == "Upgrade" || collision.tag == "Water")
            return false;


        // A closed teleporter blocks; an open one can be entered.
        if (collision.tag == "Teleporter" && collision.GetComponent<TeleporterController>().doorOpen)
            return false;

        if (collision.tag == "Floor")
            return false;

        // Any other collider counts as blocking, so untagged objects are walls.
        return collision;

    }

    /// <summary>the main lerp function the worm uses to lerp towards a grid coordinate that it thinks it should be on.
    /// <para>"busy" indicates the game as a whole is in a state where for lack of better words the worm is moving a cell</para>
    /// <para>Once the worm's coordinates are almost equal it settles onto the cell and the upgrade stops being active</para>
    /// </summary>
    public void LerpToMyCoordinates()
    {
        // Lerp factor t grows by deltaTime each frame, so the step speeds up the longer the move
        // lasts.
        if (player.busy)
            player.transform.position = Vector3.Lerp(player.transform.position, player.gridCoordinates, t);
        if (AlmostEqual(player.transform.position.x, player.gridCoordinates.x,0.1f) && AlmostEqual(player.transform.position.y, player.gridCoordinates.y, 0.1f))
        {
            var pos = (Vector2)player.transform.position;
            // Within 0.1 of the target but not exact: busy clears and a larger factor snaps
            // closer; active stays true until exact.
            if (pos != player.gridCoordinates)
            {
                player.busy = false;

                // settleSpeed 50 times t above 0.02 reaches or passes 1, and Vector3.Lerp clamps
                // to 1, so the next frame lands exactly.
                player.transform.position = Vector3.Lerp(player.transform.position, player.gridCoordinates, t * this.settleSpeed);

            } else if (pos == player.gridCoordinates)
            {
                // t goes back to 0 so the next move starts slow again.
                this.t = 0;
                this.active = false;
                player.busy = false;
                player.transform.position = player.gridCoordinates;
                Camera.main.GetComponent<Animator>().SetBool("Shake Screen", false);
            }
        }

        // Capped near 2; Vector3.Lerp clamps factors above 1 anyway.
        if (t < 2) t += Time.deltaTime;
    }

    /// <summary>We defined two rules requiring any instance of UpgradeBase class requries two abstract methods to be defined.
    /// <para>One is the start method which dicates the state when a key press is detected</para>
    /// <para>The other is the loop method which dicates the state when the game is in a busy mode</para>
    /// </summary>
    public abstract void start();
    /// <summary>
    /// Called every frame while active; must eventually clear active or input stays locked.
    /// </summary>
    public abstract void loop();
}
