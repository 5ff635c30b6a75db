using UnityEngine;

/// <summary>Drill upgrade that's given to the player</summary>
public class DrillUpgrade : UpgradeBase
{
    /// <summary>Constructor</summary>
    public DrillUpgrade() : base(UpgradeEnumType.Drill, new KeyCode[] { KeyCode.X })
    {
    }

    /// <summary>
    /// Destroys the breakable block that the player is facing, plays its particles and the drill sound with a random pitch.
    /// </summary>
    public override void start()
    {
        // Looks at the one cell in front of the player with a half-unit box, so a neighbouring
        // cell is not hit.
        Collider2D collision = Physics2D.OverlapBox(this.player.gridCoordinates + this.player.facing, Vector2.one / 2, 0);
        if (collision == null)
        {
            return;
        }
        if (collision.tag == "Breakable") {
            // The first child must hold a ParticleSystem.
            collision.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
            // The particle child is detached before the block is destroyed so its effect can keep
            // playing.
            collision.gameObject.transform.GetChild(0).parent = null;
            GameObject.Destroy(collision.gameObject);
            // Pitch varies by ±10% so repeated drilling does not sound identical.
            this.player.GetComponents<AudioSource>()[2].pitch = Random.Range(0.9f, 1.1f);
            this.player.GetComponents<AudioSource>()[2].Play();
        }
    }

    /// <summary>Empty loop function because nothing continuous will run</summary>
    public override void loop()
    {
    }
}
