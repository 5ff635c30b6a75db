using UnityEngine;
/// <summary>A enity that gives upgrades to the player</summary>
public class CollectionController : MonoBehaviour
{
    /// <summary>Upgrade type</summary>
    public UpgradeEnumType upgrade = UpgradeEnumType.Boost;
    private PlayerController player;

    /// <summary>Finds the player and call UpdateVisual to update the animation to the proper upgrade</summary>
    private void Start()
    {
        // Needs an object tagged "Player" with a PlayerController, otherwise this throws at start.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        UpdateVisual();
    }

    /// <summary>Updates the animation to the proper upgrade.</summary>
    public void UpdateVisual()
    {
        Debug.Log("Updated");
        // The animator's "Animation" integer follows the enum order: Movement 0, Boost 1, Jump 2,
        // Drill 3, Gun 4.
        this.GetComponent<Animator>().SetInteger("Animation", (int)upgrade);
    }

    /// <summary>Gives the upgrade. Destorys the animator so it can remain as a sprite. Updates the control visuals. And updates the liquid.</summary>
    public void GiveUpgrade()
    {
        // Disabled after the first grant, so standing on the pickup again does nothing.
        if (!this.enabled) return;
        this.player.setUpgradeEnabled(this.upgrade, true);
        GetComponent<SpriteRenderer>().color = Color.grey;
        GetComponent<AudioSource>().Play();
        // The animator is removed so it cannot overwrite the grey tint with animated frames.
        Destroy(this.GetComponent<Animator>());
        LevelController.Instance.UpdateControlVisuals();
        // Liquid is recomputed after the upgrade is enabled, so the new upgrade counts toward the
        // gauge.
        player.UpdateLiquidAmount();
        this.enabled = false;
    }
}
