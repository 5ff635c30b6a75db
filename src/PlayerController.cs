using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Main worm player controller. It controls visibility and movement to a degree.</summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>Grid Coordinates that the worm thinks its on</summary>
    public Vector2 gridCoordinates = Vector2.zero;
    /// <summary>Sprite array of all the possible upgrades that need to be displayed for animation purposes</summary>
    public Sprite[] upgradeVisuals;
    /// <summary>Upgrade mapping in form of key value pairs.</summary>
    public Dictionary<UpgradeEnumType,UpgradeBase> upgradeBases;
    /// <summary>Vector representing the facing direction of the worm</summary>
    public Vector2 facing;
    /// <summary>Control amount value, not really used anymore.</summary>
    public float controlAmount = 10f;
    /// <summary>Screen shake flag</summary>
    public bool shakeScreen;
    /// <summary>Flag to represent the state machine for the engine. If a move/upgrade begins, this flag gets toggled on. Once it ends, toggle off purposefully.</summary>
    public bool busy;
    /// <summary>Main bullet prefab</summary>
    public GameObject projectile;
    private Animator animator;
    /// <summary>
    /// Z rotations for each facing; the sprite's rest pose faces down, so up is a 180 degree turn.
    /// </summary>
    private Vector3 UP    = new Vector3(0f, 0f, 180f);
    private Vector3 DOWN  = new Vector3(0f, 0f, 0f);
    private Vector3 LEFT  = new Vector3(0f, 0f, -90f);
    private Vector3 RIGHT = new Vector3(0f, 0f, 90f);
    private float timerValue;
    private bool looking;


    /// <summary>Awake is ran before the first frame hits the engine. This means all the properties are occupied before the player sees anything</summary>
    private void Awake()
    {
        // The start cell is the placed position, so the player must sit on a whole-unit cell.
        gridCoordinates = this.transform.position;

        // Upgrade Bases look like this
        //    base(UpgradeEnumType.(1), new KeyCode[] {    KeyCode.(2), KeyCode.(3), KeyCode.(4), KeyCode.(5)   })
        // 1. What upgrade does the UpgradeBase class belong to
        // 2. Key that's responsible for using the upgrade
        // 3 +, The more keys become key variations of 2.

        this.upgradeBases = new Dictionary<UpgradeEnumType, UpgradeBase>();
        // Every UpgradeEnumType must be added here; the other scripts index upgradeBases by type
        // and would throw on a missing key.
        addUpgrade(new MoveUpgrade());
        addUpgrade(new BoostUpgrade());
        addUpgrade(new JumpUpgrade());
        addUpgrade(new DrillUpgrade());
        addUpgrade(new GunUpgrade());
        // Only movement starts enabled; the others come from pickups.
        this.setUpgradeEnabled(UpgradeEnumType.Movement, true);
        this.setUpgradeEnabled(UpgradeEnumType.Boost, false);
        this.setUpgradeEnabled(UpgradeEnumType.Jump, false);
        this.setUpgradeEnabled(UpgradeEnumType.Drill, false);
        this.setUpgradeEnabled(UpgradeEnumType.Gun, false);
        this.animator = this.GetComponent<Animator>();
    }


    /// <summary>Engine Update function that runs per frame and does all the inputs from the user</summary>
    private void Update() {

        // Worm facing state
        handleTurning();
        // Turning runs first so a WASD press sets facing before MoveUpgrade.start reads it in the
        // same frame.
        handleUpgrades();
        // Interactions run after upgrades, but only once busy clears, so tiles are checked when
        // the player stands on a cell.
        handleInteractions();
        handleAnimations();

        if (Input.GetKeyDown(KeyCode.R)) {
            LevelController.Instance.RestartLevel();
        }
    }

    /// <summary>Helper function generalized to be used anywhere in the code. It returns whether two floats are within a given epsilon.</summary>
    /// <param name="a">Float A</param>
    /// <param name="b">Float B</param>
    /// <param name="epsilon">Defaults to 0.1f.</param>
    /// <returns>Whether two floats are almost equal within a given epsilon</returns>
    private bool AlmostEqual(float a, float b, float epsilon = 0.1f)
    {
        return Mathf.Abs(a - b) <= epsilon;
    }

    /// <summary>Helper function that deals with the animations of the worm. Most often it will be idle because busy=True always disables the idle animation controller</summary>
    private void handleAnimations()
    {
        if (this.busy)
        {
            // Zero while moving keeps the idle look animation off.
            this.animator.SetFloat("Timer", 0.0f);
            return;
        }
        // A timer near zero ends the current phase; looking flips and a new length of 5 to 10
        // seconds is drawn.
        if (AlmostEqual(this.timerValue, 0.0f, 0.05f))
        {
            this.looking = !looking;
            this.timerValue = Random.Range(5.0f, 10.0f);
            // The non-looking phase starts negative and counts up to zero, so the animator sees a
            // signed timer.
            if (!this.looking) this.timerValue *= -1.0f;
        }
        
        if (this.looking)
        {
            this.timerValue -= Time.deltaTime;
        } else
        {
            this.timerValue += Time.deltaTime;
        }

        this.animator.SetFloat("Timer", this.timerValue);
    }

    /// <summary>Helper function that updates the liquid amount. The main battery indicator is responsible for this.</summary>
    public void UpdateLiquidAmount()
    {
        float maxFluid = 70;
        float width    = 25;

        // Movement counts as one unit of charge alongside each enabled upgrade that has a pickup
        // in the level.
        int metric = hasUpgrade(UpgradeEnumType.Movement) ? 1 : 0;
        var collections = FindObjectsOfType<CollectionController>();
        var numCollections = collections.Length;
        // Pickups stay in the scene after use, so their count stays fixed and only enabled types
        // change.
        for (int i = 0; i < collections.Length; i++)
        {
            var upgrade = collections[i].upgrade;
            if (this.upgradeBases[upgrade].enabled) metric++;
        }
        // Height scales 0..70 with progress: with 3 pickups, movement plus 2 enabled upgrades
        // gives 70*3/4 = 52.5.
        LevelController.Instance.liquid.GetComponent<RectTransform>().sizeDelta = new Vector2(width, (maxFluid * metric) / (numCollections + 1));
    }

    /// <summary>Helper function that checks whether a given upgrade is active and calls the enabled functions</summary>
    private void handleUpgrades()
    {
        var keys = this.upgradeBases.Keys;
        foreach(var key in keys)
        {
            if (this.upgradeBases[key].enabled)
            {
                // All bound keys are scanned; with movement the same four keys also turn the
                // player.
                var values = this.upgradeBases[key].keys;
                for (int i = 0; i < values.Length; i++)
                {
                    KeyCode element = values[i];
                    // A start only happens when no upgrade is busy, so two upgrades never run at
                    // once.
                    if (Input.GetKeyDown(element) && !this.busy && !this.upgradeBases[key].active)
                    {
                        this.upgradeBases[key].start();
                    }
                }
                // loop runs every frame while active, even when no key is held.
                if (this.upgradeBases[key].active)
                {
                    this.upgradeBases[key].loop();
                }
            }
        }
    }

    /// <summary>Helper function that controls the facing of the worm.</summary>
    private void handleTurning()
    {
        if (!this.busy)
        {
            // Only one direction applies per frame; up wins over down, then left, then right.
            bool inputUp    = Input.GetKeyDown(KeyCode.W);
            bool inputLeft  = Input.GetKeyDown(KeyCode.A);
            bool inputDown  = Input.GetKeyDown(KeyCode.S);
            bool inputRight = Input.GetKeyDown(KeyCode.D);

            if (inputUp)
            {
                this.transform.eulerAngles = this.UP;
                this.facing = Vector2.up;
            }
            else if (inputDown)
            {
                this.transform.eulerAngles = this.DOWN;
                this.facing = Vector2.down;
            }
            else if (inputLeft)
            {
                this.transform.eulerAngles = this.LEFT;
                this.facing = Vector2.left;
            }
            else if (inputRight)
            {
                this.transform.eulerAngles = this.RIGHT;
                this.facing = Vector2.right;
            }
        }
    }

    /// <summary>Helper function that checks for player interactions with the world. Each type of interaction has a tag (ie water is responsible for losing, terminals take upgrades, upgrades grant them, the teleporter wins the level).</summary>
    private void handleInteractions()
    {
        if (!this.busy) {
            // Layer mask 1 limits this to the Default layer; only the cell the player stands on is
            // checked.
            Collider2D collider = Physics2D.OverlapBox(this.gridCoordinates, Vector2.one / 2, 0, 1);

            if (collider != null)
            {
                Debug.Log(collider.tag);
                if (collider.tag == "Terminal")
                {
                    collider.GetComponent<TerminalController>().InteractWithPlayer();
                }

                if (collider.tag == "Upgrade")
                {
                    collider.GetComponent<CollectionController>().GiveUpgrade();
                }

                if (collider.tag == "Water")
                {
                    // Disabling this component stops Update, so no more input, moves or
                    // interactions after losing.
                    this.enabled = false;
                    GetComponent<SpriteRenderer>().color = Color.grey;
                    LevelController.Instance.SetState(LevelState.Lost);
                }

                if (collider.tag == "Teleporter")
                {
                    this.enabled = false;
                    Camera.main.GetComponent<Animator>().SetBool("Shake Screen", false);
                    // On a win the gauge is shown empty.
                    LevelController.Instance.liquid.GetComponent<RectTransform>().sizeDelta = new Vector2(25, 0);
                    LevelController.Instance.SetState(LevelState.Won);
                    collider.GetComponent<AudioSource>().Play();
                    // Same last-level test as NextLevel, so the next button hides exactly when the
                    // next step would return to the menu.
                    if (LevelController.Instance.levelIndex + 1 > LevelController.Instance.levelCount)
                    {
                        LevelController.Instance.winScreen.transform.Find("Next Level Button").gameObject.SetActive(false);
                    }
                    else
                    {
                        LevelController.Instance.winScreen.transform.Find("Next Level Button").gameObject.SetActive(true);
                    }
                }
            }
        }

    }
    /// <summary>Adds an upgrade by UpgradeEnumType to the key value pairs. It also passes a player to the given upgrade type.</summary>
    /// <param name="ub">UpgradeBase that will be added.</param>
    public void addUpgrade(UpgradeBase ub)
    {
        // Keyed by type, so a second upgrade of the same type replaces the first.
        this.upgradeBases[ub.type] = ub;
        ub.setPlayer(this);
    }
    /// <summary>Checks if a workers state for a give UpgradeEnumtype</summary>
    /// <param name="type">Enum of the upgrade we're checking if we have.</param>
    /// <returns>Boolean value regarding whether player has an upgrade or not and thats dependent upon the enabled and not the type</returns>
    public bool hasUpgrade(UpgradeEnumType type)
    {
        // Throws if the type was never added in Awake.
        return this.upgradeBases[type].enabled;
    }
    /// <summary>Checks if a give worm upgrade is active by type</summary>
    /// <param name="type">Enum of the upgrade we're checking if its active</param>
    /// <returns>Whether the upgrade is currently active.</returns>
    public bool isUpgradeActive(UpgradeEnumType type)
    {
        return this.upgradeBases[type].active;
    }
    /// <summary>Enables or disables a given upgrade.</summary>
    /// <param name="type">Enum type for a upgrade</param>
    /// <param name="state">state of that type. Can be disabled or enabled.</param>
    public void setUpgradeEnabled(UpgradeEnumType type, bool state)
    {
        this.upgradeBases[type].enabled = state;
    }
}
