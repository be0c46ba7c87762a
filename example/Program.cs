// The engine's part for the scripts in src/, on the stand-ins in stubs/: builds the Menu and Game
// scenes in code (only the parts that the scripts look up or are handed, with no art), runs the
// frames and passes on the taps and button presses typed on standard input, one command a line.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Screen size in pixels. With orthographicSize 5, ScreenToWorldPoint makes one pixel 10/1080
    /// units, so a tap at x 1920 lands about 8.89 units right of the camera.
    /// </summary>
    const int Width = 1920, Height = 1080;
    /// <summary>
    /// Reassigned by BuildGame each time Game loads; it is read only in the game's status and after
    /// btnPause, which only BuildGame makes, is found.
    /// </summary>
    static GameController game;

    /// <summary>
    /// One status reply per input line, until ReadLine returns null.
    /// </summary>
    public static void Main()
    {
        Start();
        Console.WriteLine(Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Execute(line));
        }
    }

    // Registers the two scenes and opens the menu.
    public static void Start()
    {
        SceneManager.builders["Menu"] = BuildMenu;
        SceneManager.builders["Game"] = BuildGame;
        SceneManager.LoadScene("Menu");
        // LoadScene has already run Awake; this frame runs Start and the updates before the first
        // status.
        Engine.Frame();
    }

    // Runs one command, then its frames (one, or that many seconds of them), and returns the status line.
    public static string Execute(string command)
    {
        // A blank line gives no words, falls to default and gets the help text without running a
        // frame.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        switch (words.Length == 0 ? "" : words[0])
        {
            // A tap with one coordinate matches neither tap case and ends in the help text from
            // default.
            case "tap" when words.Length == 1:
                Input.Touch(new Vector3(Width / 2, Height / 2, 0));
                break;
            case "tap" when words.Length == 3:
                Input.Touch(new Vector3(Number(words[1]), Number(words[2]), 0));
                break;
            case "pause" when words.Length == 1:
                // The pause button at the top of the screen: a touch there, and its click.
                Input.Touch(new Vector3(Width / 2, Height * 0.95f, 0));
                // Only the game has btnPause. PauseGame runs before the frame, and Input reports a
                // queued touch only during the next frame, so the touch comes after the pause.
                if (GameObject.Find("btnPause") != null)
                {
                    game.PauseGame();
                }
                break;
            case "go" when words.Length == 2:
                // Both scene builders add a SceneController, so this finds one in either scene.
                GameObject.Find("SceneController").GetComponent<SceneController>().GoTo(words[1]);
                break;
            default:
                if (words.Length != 1 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                {
                    return "Commands: tap, tap X Y, pause, go NAME, or a number of seconds.";
                }
                // Sixty frames a second, as Time.deltaTime assumes: 0.4 gives 24 frames, and zero
                // or less gives none.
                frames = (int)Math.Round(seconds * 60);
                break;
        }
        for (int frame = 0; frame < frames; frame++)
        {
            Engine.Frame();
        }
        return Status();
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// In the game, every active object whose name is a whole number counts as a lift, listed in
    /// the order made: lift 3 at (2.5, -1) with its coin showing adds 3(2.50, -1.00)$.
    /// </summary>
    static string Status()
    {
        if (SceneManager.GetActiveScene().name == "Menu")
        {
            GameManager menu = GameObject.Find("GameManager").GetComponent<GameManager>();
            return "Menu: coins " + menu.NumberOfCoins + ", characters " + menu.OpennedCharacters;
        }
        var status = new StringBuilder(string.Format(CultureInfo.InvariantCulture, "Game: score {0}, time scale {1}, character {2}, lifts",
            game.scoreText.text, Time.timeScale, Position(game.gg)));
        foreach (GameObject lift in GameObject.scene)
        {
            if (lift.activeInHierarchy && int.TryParse(lift.name, out _))
            {
                // $ marks a lift whose coin shows.
                status.Append(" " + lift.name + Position(lift.transform) + (lift.GetComponent<LiftController>().coin.gameObject.activeSelf ? "$" : ""));
            }
        }
        return status.Append(game.RestartUI.activeSelf ? ", restart screen" : "").ToString();
    }

    static string Position(Transform transform)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", transform.position.x, transform.position.y);
    }

    static void BuildMenu()
    {
        var manager = new GameObject("GameManager");
        manager.AddComponent<GameManager>().ost = manager.AddComponent<AudioSource>();
        new GameObject("SceneController").AddComponent<SceneController>();
    }

    /// <summary>
    /// LoadScene calls this builder before Awake on any component, so every field set here is ready
    /// for GameController's Awake and Start.
    /// </summary>
    static void BuildGame()
    {
        Transform start = new GameObject("StartPoint").transform;
        start.position = new Vector3(-7, 0, 0);
        var cameraObject = new GameObject("Main Camera");
        cameraObject.transform.position = new Vector3(start.position.x, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.orthographicSize = 5;
        camera.pixelWidth = Width;
        camera.pixelHeight = Height;
        // Camera.main returns the first active object with a Camera, which is this one; a test
        // reaches the ads script that way.
        cameraObject.AddComponent<GoogleMobileAdsDemoScript2>();
        cameraObject.AddComponent<CameraFollowing>();

        game = new GameObject("GameController").AddComponent<GameController>();
        game.camera = camera;
        game.startTransform = start;

        // Prefabs wait under an inactive holder. Their objects' names hold no number, since lifts
        // are found by number.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);
        // One inactive CharacterN per ggArray entry, each with a SantaRig child holding an
        // Animator; Instantiate's copy of it is active at the root.
        for (int i = 0; i < game.ggArray.Length; i++)
        {
            game.ggArray[i] = Child(prefabs, "Character" + i);
            Child(game.ggArray[i], "SantaRig").gameObject.AddComponent<Animator>();
        }
        // Instantiate repoints a copied field into the copy, so each new lift's coin is its own
        // Coin.
        Transform lift = game.liftArray[0] = Child(prefabs, "Lift");
        LiftController liftController = lift.gameObject.AddComponent<LiftController>();
        liftController.coin = Child(lift, "Coin");
        liftController.coin.gameObject.SetActive(false);
        Transform snow = Child(lift, "Snow");
        for (int i = 0; i < 3; i++)
        {
            Child(snow, "Snowflake").gameObject.SetActive(false);
        }

        game.firstLift = new GameObject("FirstLift").transform;
        game.firstLift.position = new Vector3(-5, -1, 0);
        new GameObject("btnPause");
        game.RestartUI = new GameObject("RestartUI");
        game.RestartUI.SetActive(false);
        game.PauseUI = new GameObject("PauseUI");
        game.scoreObj = new GameObject("Score").transform;
        game.scoreText = game.scoreObj.gameObject.AddComponent<Text>();
        game.scoreObj.gameObject.AddComponent<Animator>();
        game.jumpS = game.gameObject.AddComponent<AudioSource>();
        game.coinS = game.gameObject.AddComponent<AudioSource>();
        game.fail = game.gameObject.AddComponent<AudioSource>();
        game.ost = game.gameObject.AddComponent<AudioSource>();
        new GameObject("SceneController").AddComponent<SceneController>();

        // A test expects lifts 2.5 apart in x, starting from -5, with these values.
        game.liftSize = new Vector2(1, 1);
        game.distBtwLifts = 1.5f;
        game.liftVel = 1;
        game.maxLiftVel = 5;
        game.timeWithoutDifficultShit = 10;
    }

    /// <summary>
    /// The child's position stays at zero; a Transform never follows its parent.
    /// </summary>
    static Transform Child(Transform parent, string name)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent;
        return child;
    }
}
