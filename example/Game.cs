// The game's host program: it does the engine's host part and no more. It builds the scenes from small
// text maps (build index 0 the menu, 1..N the maps), feeds the keys typed on standard input to the Unity
// engine stand-in and prints a text view. Run: dotnet run --project example [MAP...] or --edit MAP.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>One game run by the host: its scenes, the handling of an input line and the text view.</summary>
public class Game
{
    private const string Help = "type a key (W A S D LeftShift Space X C R Escape), click NAME, master V, effects V";
    private readonly IList<string> maps;
    private readonly bool editing;
    /// <summary>The current level's cells: each object made from the map with its character.</summary>
    private readonly List<(GameObject block, char shown)> cells = new List<(GameObject, char)>();
    private int width, height;

    private Game(IList<string> maps, bool editing)
    {
        this.maps = maps;
        this.editing = editing;
    }

    /// <summary>Whether the game asked to end.</summary>
    public bool Over => Host.quitting;

    /// <summary>Starts the game on these map texts at build index first (0 the menu) and runs its first frame.</summary>
    public static Game Play(IList<string> maps, int first = 0)
    {
        var game = new Game(maps, false);
        var scenes = new List<Action> { game.BuildMenu };
        scenes.AddRange(maps.Select(map => (Action)(() => game.BuildLevel(map))));
        Host.Start(scenes, first);
        Host.Frame();
        return game;
    }

    /// <summary>Opens one map in the editor, where only [ExecuteInEditMode] scripts run.</summary>
    public static Game Edit(string map)
    {
        var game = new Game(new[] { map }, true);
        Host.Start(new Action[] { () => game.BuildLevel(map) }, 0, false);
        return game;
    }

    /// <summary>Reads the map files named, else the shipped levels, and plays a line at a time from standard input.</summary>
    public static void Main(string[] args)
    {
        bool edit = args.Length > 0 && args[0] == "--edit";
        IEnumerable<string> files = edit ? args.Skip(1).Take(1) : args.Length > 0 ? args : Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "levels")).Order();
        List<string> maps = files.Select(File.ReadAllText).ToList();
        Game game = edit ? Edit(maps[0]) : Play(maps);
        Console.Write(edit ? "editing: drag X Y TO_X TO_Y [shift]\n" : game.View());
        string line;
        while (!game.Over && (line = Console.ReadLine()) != null)
        {
            Console.Write(game.Handle(line));
        }
    }

    /// <summary>Handles one input line as the user types it and returns what to print.</summary>
    public string Handle(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (this.editing)
        {
            return this.Drag(words);
        }
        string said = "";
        if (words.Length == 1 && Enum.TryParse(words[0], out KeyCode key) && key.ToString() == words[0])
        {
            Host.Frame(key);
        }
        else if (words.Length > 1 && words[0] == "click")
        {
            said = Click(string.Join(" ", words.Skip(1)));
        }
        else if (words.Length == 2 && (words[0] == "master" || words[0] == "effects") && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float volume))
        {
            SettingsManager settings = Object.FindObjectOfType<SettingsManager>();
            if (settings == null)
            {
                return "the volume is set in the menu\n" + this.View();
            }
            if (words[0] == "master")
            {
                settings.SetMasterVolume(volume);
            }
            else
            {
                settings.SetEffectsVolume(volume);
            }
        }
        else
        {
            return Help + "\n" + this.View();
        }
        for (int frame = 0; frame < 60 && !this.Over; frame++)
        {
            Host.Frame();
        }
        return said + this.View();
    }

    /// <summary>Presses the active button of that name if it lies on screen.</summary>
    private static string Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            return $"no active button {name}\n";
        }
        if (!OnScreen(button.gameObject))
        {
            return $"{name} is not on screen\n";
        }
        button.onClick.Invoke();
        return "";
    }

    private static bool OnScreen(GameObject shown)
    {
        Vector3 at = shown.transform.position;
        return at.x >= 0 && at.y >= 0 && at.x <= Camera.main.pixelWidth && at.y <= Camera.main.pixelHeight;
    }

    /// <summary>Editor: moves the block at cell X Y to TO_X TO_Y, runs one editor frame and says where it ended.</summary>
    private string Drag(string[] words)
    {
        float[] at = words.Skip(1).Take(4).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        if (words.Length < 5 || words[0] != "drag" || at.Any(float.IsNaN))
        {
            return "type drag X Y TO_X TO_Y [shift]\n";
        }
        AlwaysSnapToGrid block = Object.FindObjectsOfType<AlwaysSnapToGrid>().FirstOrDefault(b => Mathf.Round(b.transform.position.x) == at[0] && Mathf.Round(b.transform.position.y) == at[1]);
        if (block == null)
        {
            return $"no block at {at[0]} {at[1]}\n";
        }
        block.transform.position = new Vector3(at[2], at[3]);
        Host.Frame(words.Length > 5 && words[5] == "shift" ? new[] { KeyCode.LeftShift } : new KeyCode[0]);
        return FormattableString.Invariant($"block at {block.transform.position.x} {block.transform.position.y}\n");
    }

    /// <summary>The map as it is now, then one status line.</summary>
    public string View()
    {
        LevelController level = LevelController.Instance;
        if (level.levelState == LevelState.MainMenu)
        {
            return $"menu: {level.levelState}, master {Volume("Master")} dB, effects {Volume("Effects")} dB\n";
        }
        char[][] rows = Enumerable.Range(0, this.height).Select(_ => new string('.', this.width).ToCharArray()).ToArray();
        foreach ((GameObject block, char shown) in this.cells.Where(c => c.block))
        {
            this.Put(rows, block.transform.position, shown switch
            {
                '=' or '-' => block.tag == "Wall" ? '=' : '-',
                'E' => block.GetComponent<TeleporterController>().doorOpen ? 'E' : 'e',
                _ => shown,
            });
        }
        foreach (Projectile shot in Object.FindObjectsOfType<Projectile>())
        {
            this.Put(rows, shot.transform.position, '*');
        }
        PlayerController player = Object.FindObjectOfType<PlayerController>();
        this.Put(rows, player.transform.position, '@');
        Vector2 cell = player.transform.position;
        string facing = (player.facing.x, player.facing.y) switch { (0, 1) => "up", (0, -1) => "down", (-1, 0) => "left", (1, 0) => "right", _ => "none" };
        IEnumerable<string> controls = level.controls.Where(c => c.activeInHierarchy).Select(c => c.name);
        IEnumerable<string> screens = new[] { level.restartScreen, level.winScreen }.Where(OnScreen).Select(s => s.name);
        return string.Join("\n", rows.Select(r => new string(r))) + FormattableString.Invariant(
            $"\nlevel {SceneManager.GetActiveScene().buildIndex}: {level.levelState}, player at {Mathf.Round(cell.x)} {Mathf.Round(cell.y)} facing {facing}, controls: {string.Join(" ", controls)}, liquid {level.liquid.GetComponent<RectTransform>().sizeDelta.y:0.##}, on screen: {string.Join(", ", screens.DefaultIfEmpty("nothing"))}\n");
    }

    private static string Volume(string mixer)
    {
        Resources.Load<UnityEngine.Audio.AudioMixer>(mixer).GetFloat("volume", out float volume);
        return volume.ToString("0.##", CultureInfo.InvariantCulture);
    }

    private void Put(char[][] rows, Vector3 at, char shown)
    {
        int x = (int)Mathf.Round(at.x), row = this.height - 1 - (int)Mathf.Round(at.y);
        if (row >= 0 && row < this.height && x >= 0 && x < this.width)
        {
            rows[row][x] = shown;
        }
    }

    /// <summary>What every scene has: the main camera and the HUD with its LevelController, as the inspector sets them.</summary>
    private void BuildCommon()
    {
        new GameObject("Main Camera", typeof(Camera), typeof(Animator)).tag = "MainCamera";
        var hud = new GameObject("HUD", typeof(AudioSource));
        var level = hud.AddComponent<LevelController>();
        level.levelCount = this.maps.Count;
        typeof(Singleton<LevelController>).GetField("dontDestroy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(level, true);
        GameObject controls = Child(hud, "Controls");
        foreach (string upgrade in Enum.GetNames<UpgradeEnumType>())
        {
            Child(controls, upgrade);
        }
        Child(hud, "Battery Image");
        Child(hud, "Liquid", typeof(RectTransform));
        Child(Child(hud, "Restart Screen"), "Restart Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(() => LevelController.Instance.RestartLevel());
        GameObject win = Child(hud, "Win Screen");
        Child(win, "Next Level Button", typeof(Button)).GetComponent<Button>().onClick.AddListener(() => LevelController.Instance.NextLevel());
        GameObject quit = Child(win, "Quit Game Button", typeof(Button));
        quit.transform.position = new Vector3(0, -60);
        quit.GetComponent<Button>().onClick.AddListener(() => LevelController.Instance.Quit());
    }

    /// <summary>Build index 0: the HUD and the main menu with its buttons on screen and the settings.</summary>
    private void BuildMenu()
    {
        this.BuildCommon();
        var canvas = new GameObject("Main Menu Canvas", typeof(AudioSource));
        Child(canvas, "Play Button", typeof(Button), typeof(PlayButton)).transform.position = new Vector3(400, 340);
        Child(canvas, "Quit Button", typeof(Button), typeof(QuitButton)).transform.position = new Vector3(400, 260);
        new GameObject("Settings", typeof(SettingsManager));
    }

    /// <summary>A level from a text map, row 0 at the top; lines under the grid such as "T Boost Jump" list each terminal's upgrades.</summary>
    private void BuildLevel(string map)
    {
        this.BuildCommon();
        string[] lines = map.Replace("\r", "").Split('\n');
        bool IsTerminal(string line) => line.StartsWith("T ") && line.Split(' ').Skip(1).All(w => Enum.TryParse(w, out UpgradeEnumType _));
        List<string> grid = lines.TakeWhile(l => !IsTerminal(l)).ToList();
        while (grid.Count > 0 && grid[^1].Trim() == "")
        {
            grid.RemoveAt(grid.Count - 1);
        }
        var terminals = new Queue<UpgradeEnumType[]>(lines.Where(IsTerminal).Select(l => l.Split(' ').Skip(1).Select(Enum.Parse<UpgradeEnumType>).ToArray()));
        this.cells.Clear();
        this.height = grid.Count;
        this.width = grid.Max(r => r.Length);
        for (int row = 0; row < grid.Count; row++)
        {
            for (int x = 0; x < grid[row].Length; x++)
            {
                GameObject made = Place(grid[row][x], new Vector3(x, this.height - 1 - row), terminals);
                if (made != null)
                {
                    this.cells.Add((made, grid[row][x]));
                }
            }
        }
    }

    /// <summary>Makes the object for one map character with the components that its scripts look up.</summary>
    private static GameObject Place(char shown, Vector3 at, Queue<UpgradeEnumType[]> terminals)
    {
        switch (shown)
        {
            case '#':
                return Block("Wall", at, "Wall", typeof(SpriteRenderer), typeof(AlwaysSnapToGrid));
            case '%':
                GameObject breakable = Block("Breakable", at, "Breakable", typeof(SpriteRenderer), typeof(AlwaysSnapToGrid));
                Child(breakable, "Particles", typeof(ParticleSystem));
                return breakable;
            case '~':
                return Block("Water", at, "Water");
            case 'B' or 'J' or 'D' or 'G':
                GameObject pickup = Block("Pickup", at, "Upgrade", typeof(CollectionController), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource));
                pickup.GetComponent<CollectionController>().upgrade = Enum.GetValues<UpgradeEnumType>().First(u => u.ToString()[0] == shown);
                return pickup;
            case 'T':
                GameObject terminal = Block("Terminal", at, "Terminal", typeof(TerminalController), typeof(Animator), typeof(SpriteRenderer), typeof(AudioSource));
                terminal.GetComponent<TerminalController>().upgradeEnumType = terminals.Dequeue();
                Child(terminal, "Upgrade", typeof(SpriteRenderer));
                return terminal;
            case 'E':
                return Block("Teleporter", at, "Teleporter", typeof(TeleporterController), typeof(Animator), typeof(AudioSource));
            case 'O':
                return Block("Target", at, "Target", typeof(AudioSource));
            case '=' or '-':
                var toggle = Block("Toggle Block", at, "Untagged", typeof(SpriteRenderer), typeof(ToggleBlock), typeof(AlwaysSnapToGrid)).GetComponent<ToggleBlock>();
                toggle.solid = shown == '=';
                toggle.solidSprite = new Sprite();
                toggle.emptySprite = new Sprite();
                return toggle.gameObject;
            case '@':
                Player(at);
                return null;
            default:
                return null;
        }
    }

    /// <summary>The player, facing down, with its six sounds, placeholder upgrade sprites and its projectile kept inactive.</summary>
    private static void Player(Vector3 at)
    {
        var player = new GameObject("Player", typeof(Animator), typeof(SpriteRenderer)) { tag = "Player" };
        player.transform.position = at;
        for (int i = 0; i < 6; i++)
        {
            player.AddComponent<AudioSource>();
        }
        var controller = player.AddComponent<PlayerController>();
        controller.facing = Vector2.down;
        controller.upgradeVisuals = Enum.GetNames<UpgradeEnumType>().Select(n => new Sprite { name = n }).ToArray();
        controller.projectile = new GameObject("Projectile", typeof(SpriteRenderer), typeof(Projectile));
        controller.projectile.SetActive(false);
        var projectile = controller.projectile.GetComponent<Projectile>();
        projectile.speed = 0.25f;
        projectile.maxLife = 120;
    }

    private static GameObject Block(string name, Vector3 at, string tag, params Type[] components)
    {
        var block = new GameObject(name, components.Append(typeof(Collider2D)).ToArray()) { tag = tag };
        block.transform.position = at;
        return block;
    }

    private static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        var child = new GameObject(name, components);
        child.transform.position = parent.transform.position;
        child.transform.parent = parent.transform;
        return child;
    }
}
