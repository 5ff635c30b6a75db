// The game's tests: each builds its scene with the example's scene building and drives it with the input
// lines a user types, then reads the objects. The engine stand-in's state is static, so they run one at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One short test for each job of the game, then the terminal rules.</summary>
public class GameTests
{
    private const string Small = "####\n#@E#\n####";

    private static PlayerController Player => Object.FindObjectOfType<PlayerController>();

    private static LevelController Level => LevelController.Instance;

    private static float Liquid => Level.liquid.GetComponent<RectTransform>().sizeDelta.y;

    /// <summary>
    /// Joins the grid rows with newlines into one level text and passes 1 to Game.Play;
    /// PlayButtonStartsTheFirstLevel reaches build index 1 only by clicking Play, while the tests
    /// built with Map start with a player already in the level.
    /// </summary>
    private static Game Map(params string[] lines) => Game.Play(new[] { string.Join("\n", lines) }, 1);

    private static AudioSource Sound(int index) => Player.GetComponents<AudioSource>()[index];

    private static void Moves(Game game, string line, float x, float y)
    {
        game.Handle(line);
        // Casting to Vector2 drops z, so only the cell compares; y counts up from the bottom row,
        // so in a five-row grid the @ on the middle row is at y 2 and W takes it to y 3.
        Assert.Equal(new Vector2(x, y), (Vector2)Player.transform.position);
    }

    private static void Refused(Game game, string line, float x, float y)
    {
        // Sound(5) is the player's sixth audio source; it must be silent before the input and
        // playing after it, while the position stays as given.
        Assert.False(Sound(5).isPlaying);
        Moves(game, line, x, y);
        Assert.True(Sound(5).isPlaying);
    }

    private static void Has(UpgradeEnumType upgrade, bool enabled) => Assert.Equal(enabled, Player.hasUpgrade(upgrade));

    [Fact]
    public void PlayButtonStartsTheFirstLevel()
    {
        Game game = Game.Play(new[] { "#####\n#@B.#\n#####" });
        game.Handle("click Play Button");
        Assert.Equal((1, LevelState.Playing), (SceneManager.GetActiveScene().buildIndex, Level.levelState));
        Assert.True(Level.GetComponent<AudioSource>().isPlaying);
        // Only the Movement control is shown at the start; PickupsGiveTheirUpgradeOnce sees Boost
        // added after a pickup.
        Assert.Equal(new[] { "Movement" }, Level.controls.Where(c => c.activeInHierarchy).Select(c => c.name));
        // The last argument is a precision in decimal places, not a tolerance.
        Assert.Equal(35, Liquid, 3);
        MethodInfo menu = typeof(Game).GetMethod("BuildMenu", BindingFlags.Instance | BindingFlags.NonPublic);
        // Host.Start gets one scene builder that makes a script reading LevelController.Instance
        // in its Awake before BuildMenu runs; after one frame the level state must still come out
        // as MainMenu.
        Host.Start(new Action[] { () => { new GameObject("Reader", typeof(ReadsLevelInAwake)); menu.Invoke(game, null); } }, 0);
        Host.Frame();
        Assert.Equal(LevelState.MainMenu, Level.levelState);
    }

    /// <summary>A script that reads the level controller in its Awake, before the controller's own Awake.</summary>
    private class ReadsLevelInAwake : MonoBehaviour
    {
        private void Awake() => _ = LevelController.Instance;
    }

    [Fact]
    public void QuitButtonsEndTheGame()
    {
        Game game = Game.Play(new[] { Small });
        game.Handle("click Quit Button");
        Assert.True(game.Over);
        // Map starts inside the level, so the quit button there is Quit Game Button, after a key
        // press that must not end the game.
        game = Map(Small);
        game.Handle("D");
        Assert.False(game.Over);
        game.Handle("click Quit Game Button");
        Assert.True(game.Over);
    }

    [Fact]
    public void VolumeSlidersSetTheirMixerInDecibels()
    {
        Game game = Game.Play(new[] { Small });
        game.Handle("master 0.5");
        game.Handle("effects 0.1");
        Resources.Load<AudioMixer>("Master").GetFloat("volume", out float master);
        Resources.Load<AudioMixer>("Effects").GetFloat("volume", out float effects);
        // 20 × log10(0.5) = -6.02 and 20 × log10(0.1) = -20, rounded to two places.
        Assert.Equal((-6.02, -20), (System.Math.Round(master, 2), System.Math.Round(effects, 2)));
    }

    [Fact]
    public void KeysTurnAndMoveOneCellAndWallsStopTheMove()
    {
        Game game = Map("#####", "#...#", "#.@.#", "#...#", "#####");
        Moves(game, "W", 2, 3);
        Assert.Equal(Vector2.up, Player.facing);
        Moves(game, "A", 1, 3);
        Assert.Equal(Vector2.left, Player.facing);
        Moves(game, "S", 1, 2);
        Moves(game, "D", 2, 2);
        Moves(game, "S", 2, 1);
        // From (2,1), S would enter the bottom wall, so the player stays put and the refusal sound
        // plays.
        Refused(game, "S", 2, 1);
    }

    [Fact]
    public void PickupsGiveTheirUpgradeOnce()
    {
        Game game = Map("#######", "#@B.TE#", "#######", "T Boost");
        Moves(game, "D", 2, 1);
        Has(UpgradeEnumType.Boost, true);
        Assert.Equal(new[] { "Movement", "Boost" }, Level.controls.Where(c => c.activeInHierarchy).Select(c => c.name));
        Assert.Equal(70, Liquid, 3);
        Moves(game, "D", 3, 1);
        Moves(game, "D", 4, 1);
        // Stepping onto the terminal at x 4 takes Boost away, and walking back over the pickup
        // cell at x 2 does not give it again.
        Has(UpgradeEnumType.Boost, false);
        Moves(game, "A", 3, 1);
        Moves(game, "A", 2, 1);
        Has(UpgradeEnumType.Boost, false);
    }

    [Fact]
    public void BoostSlidesToTheLastFreeCell()
    {
        Game game = Map("#######", "#@B...#", "#######");
        Moves(game, "D", 2, 1);
        // From x 2 facing right, the slide stops at x 5, the last free cell before the wall at x
        // 6; the second boost has a wall right ahead and is refused.
        Moves(game, "LeftShift", 5, 1);
        Refused(game, "LeftShift", 5, 1);
    }

    [Fact]
    public void JumpLandsTwoCellsOnOverAWall()
    {
        Game game = Map("#######", "#@J#.##", "#######");
        Moves(game, "D", 2, 1);
        // The wall at x 3 is passed over and the player lands on x 4; a second jump would land on
        // the wall at x 6.
        Moves(game, "Space", 4, 1);
        Refused(game, "Space", 4, 1);
    }

    [Fact]
    public void DrillRemovesTheBreakableBlockInFront()
    {
        Game game = Map("######", "#@D.%#", "######");
        Moves(game, "D", 2, 1);
        game.Handle("X");
        // At x 2 the cell ahead is floor, so X neither drills nor plays Sound(2); only at x 3,
        // facing the % block, does it drill.
        Assert.False(Sound(2).isPlaying);
        Moves(game, "D", 3, 1);
        game.Handle("X");
        Assert.Null(GameObject.FindGameObjectWithTag("Breakable"));
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);
        Assert.True(Sound(2).isPlaying);
        Moves(game, "D", 4, 1);
    }

    [Fact]
    public void AShotAtTheTargetFlipsEveryToggleBlock()
    {
        Game game = Map("#######", "#@G..O#", "#=-####", "#######");
        Moves(game, "D", 2, 2);
        game.Handle("C");
        // After the shot, the two toggle blocks report Floor and Wall in the order
        // FindObjectsOfType returns them, and no projectile is left once Handle returns.
        Assert.Equal(new[] { "Floor", "Wall" }, Object.FindObjectsOfType<ToggleBlock>().Select(b => b.tag));
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
        // S from (2,2) is blocked and the player stays, while S from (1,2) enters (1,1), which
        // fits the shot having turned one toggle cell into wall and the other into floor.
        Moves(game, "S", 2, 2);
        Moves(game, "A", 1, 2);
        Moves(game, "S", 1, 1);
        game.Handle("C");
        Assert.Empty(Object.FindObjectsOfType<Projectile>());
    }

    [Fact]
    public void ATerminalTakesItsUpgradesAndOpensTheTeleporter()
    {
        Game game = Map("######", "#@TBE#", "######", "T Boost");
        var teleporter = Object.FindObjectOfType<TeleporterController>();
        Moves(game, "D", 2, 1);
        // Passing the terminal with nothing to give leaves the door shut; coming back with Boost
        // opens it.
        Assert.False(teleporter.doorOpen);
        Moves(game, "D", 3, 1);
        Moves(game, "A", 2, 1);
        Has(UpgradeEnumType.Boost, false);
        Assert.True(teleporter.doorOpen);
    }

    [Fact]
    public void TheOpenTeleporterWinsAndLeadsOn()
    {
        // The second argument 1 starts in Small, where one D reaches E; the second level lies the
        // other way, so A is the winning step there.
        Game game = Game.Play(new[] { Small, "####\n#E@#\n####" }, 1);
        Assert.Contains("on screen: Win Screen", game.Handle("D"));
        Assert.Equal(LevelState.Won, Level.levelState);
        game.Handle("click Next Level Button");
        Assert.Equal((2, LevelState.Playing), (SceneManager.GetActiveScene().buildIndex, Level.levelState));
        game.Handle("A");
        // After winning the last level there is no active Next Level Button, and Escape returns to
        // the menu, moving the music from the level to the menu canvas.
        Assert.StartsWith("no active button", game.Handle("click Next Level Button"));
        game.Handle("Escape");
        Assert.Equal(LevelState.MainMenu, Level.levelState);
        Assert.True(GameObject.Find("Main Menu Canvas").GetComponent<AudioSource>().isPlaying);
        Assert.False(Level.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void WaterLosesAndTheLevelRestarts()
    {
        Game game = Map("######", "#@.~.#", "######");
        Moves(game, "D", 2, 1);
        Moves(game, "R", 1, 1);
        Moves(game, "D", 2, 1);
        // The fourth D steps into the water from x 2, and while lost a further D still leaves the
        // player at x 3.
        Assert.Contains("on screen: Restart Screen", game.Handle("D"));
        Assert.Equal(LevelState.Lost, Level.levelState);
        Moves(game, "D", 3, 1);
        game.Handle("click Restart Button");
        Assert.Equal(LevelState.Playing, Level.levelState);
        // After the restart a single D lands on x 2 again, so the player is back at the start
        // cell.
        Moves(game, "D", 2, 1);
    }

    [Fact]
    public void TheEditorSnapsDraggedBlocksToTheGrid()
    {
        Game game = Game.Edit("###\n#@#\n###");
        Assert.Equal("block at 2 2\n", game.Handle("drag 0 0 2.3 1.7"));
        // The same drag snaps to 2 2 without shift and to 2.5 2.5 with it.
        Assert.Equal("block at 2.5 2.5\n", game.Handle("drag 2 2 2.3 1.7 shift"));
        game = Map("###", "#@#", "###");
        Transform block = Object.FindObjectOfType<AlwaysSnapToGrid>().transform;
        block.position = new Vector3(2.3f, 1.7f);
        game.Handle("W");
        // In play the off-grid block keeps its position after a frame.
        Assert.Equal(new Vector2(2.3f, 1.7f), (Vector2)block.position);
    }

    [Fact]
    public void TerminalsCycleTheirSpritesLowerTheLiquidAndOpenTheTeleporterWhenAllAreTaken()
    {
        Game game = Map("##########", "#@BJDGTTE#", "##########", "T Boost Jump Drill", "T Gun");
        SpriteRenderer shown = GameObject.Find("Terminal").transform.Find("Upgrade").GetComponent<SpriteRenderer>();
        var seen = new HashSet<string> { shown.sprite.name };
        for (int x = 2; x <= 5; x++)
        {
            Moves(game, "D", x, 1);
            seen.Add(shown.sprite.name);
        }
        // Order() sorts the names, so only which sprites the terminal cycles through is checked,
        // not their order.
        Assert.Equal(new[] { "Boost", "Drill", "Jump" }, seen.Order());
        Assert.Equal(70, Liquid, 3);
        var teleporter = Object.FindObjectOfType<TeleporterController>();
        Moves(game, "D", 6, 1);
        // After the four pickups the liquid is 70; the first terminal takes three of them and
        // brings it to 28 with the door still shut, and the second takes Gun, leaving 14 and
        // opening the door.
        Assert.Equal((28f, false), (Liquid, teleporter.doorOpen));
        Moves(game, "D", 7, 1);
        Assert.Equal((14f, true), (Liquid, teleporter.doorOpen));
    }
}
