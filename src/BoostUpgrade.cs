using UnityEngine;

/// <summary>Boost Upgrade that the player can acquire.
/// <para>
/// The upgrade made for this game is that the Blob can decide to boost one cell in a direction. The downside is that the player in toggle busy mode controls will not work and the blob will lerp to my cell coords in an "accelerating" manner.
/// </para>
/// </summary>
public class BoostUpgrade : UpgradeBase
{
    /// <summary>Creates a Boost Objects with the given key binding values</summary>
    public BoostUpgrade() : base(UpgradeEnumType.Boost, new KeyCode[] { KeyCode.LeftShift })
    {
    }

    /// <summary>Memory function to store the previous grid coordinates while the player tests boosting in a direction. If the test yields a newer result, the boost will be officially registered. Otherwise the we skip the boost.</summary>
    public override void start()
    {
        // Copy of the start cell; the loop below moves gridCoordinates in place, so this is the
        // only way to tell whether the boost went anywhere.
        Vector2 startCoordinates = this.player.gridCoordinates;
        // Steps one cell at a time until the next cell blocks, so a boost slides the whole free
        // run, not a single cell. It ends only if something blocking lies ahead.
        while(!WillCollideInDirection(this.player.facing))
        {
            this.player.gridCoordinates += this.player.facing;
        }
        // Only a real move marks the upgrade active and the player busy; a zero-length boost plays
        // the blocked sound instead.
        if(startCoordinates != this.player.gridCoordinates)
        {
            this.active = true;
            this.player.busy = true;
            // Audio sources are picked by index on the player, so the order of its AudioSource
            // components must match these numbers.
            this.player.GetComponents<AudioSource>()[1].Play();
            Camera.main.GetComponent<Animator>().SetBool("Shake Screen", true);
        }
        else
        {
            this.player.GetComponents<AudioSource>()[5].Play();
        }
        
    }

    /// <summary>Rounds the target coordinates to the grid and lerps the blob towards them.</summary>
    public override void loop()
    {
        // Rounding clears any float drift before lerping, so the exact-equality settle check in
        // LerpToMyCoordinates can succeed.
        this.player.gridCoordinates = new Vector2(Mathf.Round(this.player.gridCoordinates.x), Mathf.Round(this.player.gridCoordinates.y));
        LerpToMyCoordinates();
    }
}
