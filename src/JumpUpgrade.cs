using UnityEngine;

/// <summary>Jump Upgrade that the player can acquire.
/// <para>
/// The upgrade made for this game is that the Blob can decide to jump two cells in any direction. The downside is that the player in toggle busy mode controls will not work and the blob will lerp to my cell coords in an "accelerating" manner. This is the same exact mechanic as Boost.
/// </para>
/// </summary>
public class JumpUpgrade : UpgradeBase
{
    /// <summary>Creates a Jump Objects with the given key binding values</summary>
    public JumpUpgrade() : base(UpgradeEnumType.Jump, new KeyCode[] { KeyCode.Space })
    {
    }

    /// <summary>Moves the target two cells ahead if nothing blocks it and marks the beginning of the upgrade's cycle, otherwise plays the blocked sound.</summary>
    public override void start()
    {
        // Only the landing cell two ahead is checked; the cell in between may be blocked and is
        // jumped over.
        if (!WillCollideInDirection(2 * player.facing))
        {
            // Busy and active are set together so LerpToMyCoordinates runs and input is locked
            // until landing.
            this.player.gridCoordinates += 2 * this.player.facing;
            this.active = true;
            this.player.busy = true;
            this.player.GetComponents<AudioSource>()[3].Play();
        }
        else
        {
            this.player.GetComponents<AudioSource>()[5].Play();
        }
        
    }

    /// <summary>Meat of the state machine where the function makes sure you stop at the right cell and not continue.</summary>
    public override void loop()
    {
        // Rounded every frame so the target stays on whole cells and the lerp can settle exactly.
        this.player.gridCoordinates = new Vector2(Mathf.Round(this.player.gridCoordinates.x), Mathf.Round(this.player.gridCoordinates.y));
        LerpToMyCoordinates();
    }
}
