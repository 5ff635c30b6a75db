using System.Collections.Generic;
using UnityEngine;

/// <summary>Terminal Controller for the terminals</summary>
public class TerminalController : MonoBehaviour
{
    /// <summary>List of Upgrades to display in a cyclic order. ie Boost -> Jump -> Drill -> Gun -> Boost -> and repeats</summary>
    public UpgradeEnumType[] upgradeEnumType;
    /// <summary>Reference to the main teleporter controller</summary>
    public TeleporterController teleporterController;
    /// <summary>Reference to the worm/player</summary>
    private PlayerController player;
    /// <summary>Flag to indicate if the terminal has been contacted by the player</summary>
    private bool takenFromPlayer;
    /// <summary>Index to the upgradeEnumType</summary>
    private int currentUpgradeToShow;
    /// <summary>Time counter for swapping between upgrade sprites.</summary>
    private float timer;
    /// <summary>How much time should pass before we check to see if we need to cycles upgrade sprites</summary>
    private float switchTime = 0.5f;

    /// <summary>Sets the references to the player and the teleporter and updates the visual.</summary>
    private void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
        // Each level with a terminal needs an object tagged "Teleporter".
        teleporterController = GameObject.FindGameObjectWithTag("Teleporter").GetComponent<TeleporterController>();
        UpdateVisual();
    }

    /// <summary>Updates the upgrade sprite from the player reference using currentUpgradeToShow as an index into the list of upgradeEnumType given for this instance</summary>
    public void UpdateVisual()
    {
        // upgradeVisuals is indexed by enum value, so it must hold one sprite per UpgradeEnumType
        // in enum order.
        this.transform.Find("Upgrade").GetComponent<SpriteRenderer>().sprite = player.upgradeVisuals[(int)upgradeEnumType[currentUpgradeToShow]];
    }

    /// <summary>Checks whether all the predefined upgrades in the upgradeEnumType are enabled on the player.</summary>
    /// <returns>True if every listed upgrade is enabled, false otherwise.</returns>
    private bool CheckWhetherUpgradesIsEnabled()
    {
        // Empty list returns true, so a terminal with no upgrades accepts the player at once.
        for (int i = 0; i < upgradeEnumType.Length; i++)
        {
            var upgrade = player.upgradeBases[this.upgradeEnumType[i]];
            if (!upgrade.enabled)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>Loop through the structure with preconfigured upgrades and call the disable function on them since this code runs only when the worm wilingly steps on the terminal.</summary>
    private void DisableUpgradeEnumSpecified()
    {
        for (int i = 0; i < this.upgradeEnumType.Length; i++)
        {
            Debug.Log(player.upgradeBases[this.upgradeEnumType[i]].type);
            player.upgradeBases[this.upgradeEnumType[i]].enabled = false;
        }
        // Clears busy so input works again after the upgrades are taken.
        player.busy = false;
        this.GetComponent<SpriteRenderer>().color = Color.gray;
        this.transform.Find("Upgrade").GetComponent<SpriteRenderer>().color = Color.grey;


    }
    /// <summary>Checks that the player has not triggered the terminal yet and whether the player has the required upgrades. The code disables the upgrades, sets the touch flag, calls the visual controls update, updates the battery, and handles the ability to open the teleporter.</summary>
    public void InteractWithPlayer()
    {
        // Interactions run every idle frame while standing here, so this flag makes the take
        // happen once.
        if (this.takenFromPlayer) return;

        if (CheckWhetherUpgradesIsEnabled())
        {
            DisableUpgradeEnumSpecified();
            this.takenFromPlayer = true;
            LevelController.Instance.UpdateControlVisuals();
            player.UpdateLiquidAmount();
            GetComponent<AudioSource>().Play();
            Destroy(this.GetComponent<Animator>());
            // Both branches open the teleporter when this is the only terminal; with several, it
            // opens only once all are taken.
            if (GameObject.FindGameObjectsWithTag("Terminal").Length > 1)
            {
                foreach(var terminal in GameObject.FindGameObjectsWithTag("Terminal"))
                {
                    if (!terminal.GetComponent<TerminalController>().takenFromPlayer)
                    {
                        return;
                    }
                }
                teleporterController.Open();
            } else
            {
                teleporterController.Open();
            }
           
        }
        
    }

    /// <summary>Updates the visual if the amount of visuals is greater than one.</summary>
    private void Update()
    {
        // One listed upgrade is never cycled; its sprite was set in Start.
        if (this.upgradeEnumType.Length > 1) {
            timer += Time.deltaTime;
            if (timer >= switchTime)
            {
                // Wraps to 0 after the last entry, e.g. three entries show 0, 1, 2, 0.
                if (currentUpgradeToShow >= (this.upgradeEnumType.Length - 1))
                {
                    currentUpgradeToShow = 0;
                }
                else
                {
                    currentUpgradeToShow++;
                }
                timer = 0;
            }
            this.transform.Find("Upgrade").GetComponent<SpriteRenderer>().sprite = player.upgradeVisuals[(int)upgradeEnumType[currentUpgradeToShow]];
        }
    }
}
