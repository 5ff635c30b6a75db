using UnityEngine;

/// <summary>Movement upgrade that's given to the player. Allows for a state machine controlled, continous worm movement.</summary>
public class MoveUpgrade : UpgradeBase
{
    /// <summary>Constructor</summary>
    public MoveUpgrade() : base(UpgradeEnumType.Movement, new KeyCode[] { KeyCode.W, KeyCode.A, KeyCode.D, KeyCode.S })
    {
    }

    /// <summary>Check to see if we're colliding before we move. If we don't collide, the worm coordinates gets incremented in the direction its facing and makes a move.</summary>
    public override void start()
    {
        // Facing has just been set by handleTurning from the same key, so the move goes where the
        // key points.
        if (!WillCollideInDirection(this.player.facing))
        {
            this.player.gridCoordinates += this.player.facing;
            this.player.busy = true;
            this.active = true;
            // Step sound pitch varies by ±20% between steps.
            player.GetComponents<AudioSource>()[0].pitch = Random.Range(0.8f, 1.2f);
            player.GetComponents<AudioSource>()[0].Play();
        } else
        {
            // Source 5 is the shared blocked sound, also used by boost and jump.
            this.player.GetComponents<AudioSource>()[5].Play();
        }
    }

    /// <summary>state machine that rounds the worm's coordinates to the nearest grid unit. It then calls inheritance function LerpToMyCoordinates.</summary>
    public override void loop()
    {
        // Keeps the target on whole cells so the settle test can reach exact equality.
        this.player.gridCoordinates = new Vector2(Mathf.Round(this.player.gridCoordinates.x), Mathf.Round(this.player.gridCoordinates.y));
        LerpToMyCoordinates();
    }
}
