using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>Enum to represent the 4 possible states of the game</summary>
public enum LevelState { Lost, Playing, Won, MainMenu};
/// <summary>Singleton instance that was designed to run for the whole of the game. Simulates round based behavior where rounds are simply the levels. It handles scene switching and overseeing.</summary>
public class LevelController : Singleton<LevelController>
{
    /// <summary>Integer representation of the last level</summary>
    public int levelCount = 4;
    /// <summary>Scene build index that we are currently in.</summary>
    public int levelIndex;
    /// <summary>Current state of the game represented by an enum</summary>
    public LevelState levelState = LevelState.Playing;
    /// <summary>Array of UI elements that represent the controls of the player.</summary>
    public GameObject[] controls;
    /// <summary>Liquid UI element that represents a fluid decreasing throughout the level as the worm makes moves</summary>
    public GameObject liquid;
    /// <summary>Restart Screen that gets overlayed onto the game screen when the player falls into water. Asks the player if they want to restart.</summary>
    public GameObject restartScreen;
    /// <summary>Win screen that gets overlayed onto the game screen when a player reaches the teleporter at the end of the level.</summary>
    public GameObject winScreen;

    /// <summary>Event handler for when a scene has finished loading</summary>
    /// <param name="scene">Passed scene that has been loaded</param>
    /// <param name="mode">Mode of loading that was conducted.</param>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Scene Loaded");
        // Build index 0 is treated as the main menu; every other index is a level.
        int index = SceneManager.GetActiveScene().buildIndex;
        if (index != 0)
        {
            // Each level is expected to contain a PlayerController.
            FindObjectOfType<PlayerController>().UpdateLiquidAmount();
            SetState(LevelState.Playing);
            UpdateControlVisuals();
        } else
        {
            // Level music stops and the menu canvas plays its own track; a "Main Menu Canvas"
            // object is required in scene 0.
            GetComponent<AudioSource>().Stop();
            GameObject.Find("Main Menu Canvas").GetComponent<AudioSource>().Play();
            SetState(LevelState.MainMenu);
        }
    }

    /// <summary>Restarts the current level. Called really when the user has either lost or their playing.</summary>
    public void RestartLevel()
    {
        // Reloads levelIndex, which LoadLevel, NextLevel and Start keep in step with the active
        // scene.
        SceneManager.LoadScene(levelIndex);
    }

    /// <summary>Loads a new level with a passed in build index</summary>
    /// <param name="buildIndex">Scene build that we want to load.</param>
    public void LoadLevel(int buildIndex)
    {
        levelIndex = buildIndex;
        SceneManager.LoadScene(levelIndex);
    } 
    
    /// <summary>Will progress the level by one. Once the level gets to the end, it will load the main menu at index 0.</summary>
    public void NextLevel()
    {
        // levelCount is the last level's build index: with 4, finishing level 4 returns to the
        // menu at index 0.
        if (levelIndex + 1 > levelCount) {
            LoadLevel(0);
        } else
        {
            levelIndex++;
            SceneManager.LoadScene(levelIndex);
        }
    }

    /// <summary>Closes the application. Called when the player has finished the game or wants to quit to desktop.</summary>
    public void Quit()
    {
        Application.Quit();
    }

    /// <summary>Plays the music manually.</summary>
    public void PlayThemMusic()
    {
        GetComponent<AudioSource>().Play();
    }

    /// <summary>Attaches a event handler and check to see if you are in a scene or not to change the state and visual.</summary>
    private void Start()
    {
        // Taken from the scene this object first wakes in, so starting the game from a level
        // restarts that level.
        levelIndex = SceneManager.GetActiveScene().buildIndex;
        // Subscribed once here; without it later loaded scenes would not reset the state and UI.
        SceneManager.sceneLoaded += OnSceneLoaded;
        restartScreen   = GameObject.Find("Restart Screen");
        winScreen       = GameObject.Find("Win Screen");
        liquid          = GameObject.Find("Liquid");
        // Fixed at five slots, one for each UpgradeEnumType; more than five children under
        // "Controls" would overflow this array.
        controls        = new GameObject[5];
        // Child order under "Controls" must match the types order in UpdateControlVisuals.
        for (int i = 0; i < this.transform.Find("Controls").childCount; i++)
        {
            controls[i] = this.transform.Find("Controls").GetChild(i).gameObject;
        }
        if (SceneManager.GetActiveScene().buildIndex != 0)
        {
            FindObjectOfType<PlayerController>().UpdateLiquidAmount();
            SetState(LevelState.Playing);
            UpdateControlVisuals();
        } else
        {
            SetState(LevelState.MainMenu);
        }
    }

    /// <summary>Updates the visual of the controls of the player. It checks the visibility of the controls by looking at the PlayerController.upgradeBases and makes or disallows visibility.</summary>
    public void UpdateControlVisuals()
    {
        // Same order as UpgradeEnumType, so controls[i] shows the upgrade of that enum position.
        UpgradeEnumType[] types = new UpgradeEnumType[]
        {
            UpgradeEnumType.Movement,
            UpgradeEnumType.Boost,
            UpgradeEnumType.Jump,
            UpgradeEnumType.Drill,
            UpgradeEnumType.Gun,
        };
        for (int i = 0; i < controls.Length; i++)
        {
            var type = types[i];
            // Every slot must be filled, so "Controls" needs exactly five children.
            controls[i].SetActive(FindObjectOfType<PlayerController>().upgradeBases[type].enabled);
        }
    }
    /// <summary>Sets the the state of the game by enum with LevelState type</summary>
    /// <param name="state">State that we want to set the game.</param>
    public void SetState(LevelState state)
    {
        this.levelState = state;
        UpdateScreens();
    }

    /// <summary>Local helper function to get the right screen to be in the screen</summary>
    private void UpdateScreens()
    {
        // Screens are shown or hidden by moving them, not by deactivating them: world origin shows
        // one, ten units up hides it.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(new Vector3(0, 0));
        Vector3 hiddenPos = Camera.main.WorldToScreenPoint(new Vector3(0, 10));
        switch (levelState)
        {
            case LevelState.Lost:
                restartScreen.transform.position = screenPos;
                winScreen.transform.position     = hiddenPos;
                break;
            case LevelState.Playing:
                restartScreen.transform.position = hiddenPos;
                winScreen.transform.position     = hiddenPos;
                // Only Playing and MainMenu touch the HUD; Lost and Won leave it as it was.
                this.transform.Find("Controls").gameObject.SetActive(true);
                liquid.SetActive(true);
                this.transform.Find("Battery Image").gameObject.SetActive(true);
                break;
            case LevelState.Won:
                restartScreen.transform.position = hiddenPos;
                winScreen.transform.position     = screenPos;
                break;
            case LevelState.MainMenu:
                restartScreen.transform.position = hiddenPos;
                winScreen.transform.position     = hiddenPos;
                this.transform.Find("Controls").gameObject.SetActive(false);
                liquid.SetActive(false);
                this.transform.Find("Battery Image").gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>Engine Update function that checks for escape key</summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape from any scene goes back to the menu.
            this.LoadLevel(0);
        }
    }
}
