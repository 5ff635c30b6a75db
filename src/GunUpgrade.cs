using UnityEngine;

/// <summary>A gun upgrade that given to player.</summary>
public class GunUpgrade : UpgradeBase
{
    /// <summary>Constructor</summary>
    public GunUpgrade() : base(UpgradeEnumType.Gun, new KeyCode[] { KeyCode.C })
    {
    }

    /// <summary>Vanilla Start function that creates a bullet and makes the bullet move in a "projectile" manner. It then also updates the player's audio.</summary>
    public override void start()
    {
        // Spawns at the player's real transform, which can differ from gridCoordinates while
        // moving; the prefab needs a Projectile component.
        var bullet = GameObject.Instantiate(this.player.projectile, this.player.transform.position, this.player.transform.rotation).GetComponent<Projectile>();
        // Speed is applied inside setMotion, so facing only gives the direction.
        bullet.setMotion(this.player.facing);
        this.player.GetComponents<AudioSource>()[4].Play();
    }

    /// <summary>Vanilla loop function where nothing is updated continuously.</summary>
    public override void loop()
    {
    }
}
