// Plays Unity's part: builds the scenes and prefabs that the editor would hold, loads MainMenu,
// hands each command read from standard input on to the game as its buttons and touches would,
// plays 5 s of game time and prints the game's state as one line of key=value.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static driver. Start must run once before Run, because Run reads Application.loadedLevel and the
/// Gameplay fields that are set when that scene is built.
/// </summary>
public static class Program
{
    /// <summary>
    /// State names the scene by indexing this array with Application.loadedLevel, so the order has
    /// to match the scene indices, with Gameplay at k_Gameplay = 3. Start registers the scenes in
    /// this same order.
    /// </summary>
    static readonly string[] s_Scenes = { "MainMenu", "GameModeSelector", "Loader", "Gameplay" };
    const int k_Gameplay = 3;
    /// <summary>
    /// Prefab templates made once by MakePrefabs and shared by every Gameplay build. s_Ball and
    /// s_Circle are also handed to the hole pusher prefab.
    /// </summary>
    static GameObject s_HolePusher, s_Ball, s_Circle, s_Flag;

    // The current Gameplay scene's objects that a player touches or reads.
    public static TouchInput s_Touch;
    public static ScoreBoard s_ScoreBoard;
    public static Mountain s_Mountain;
    /// <summary>
    /// The Text on GameScenario's highScore panel. State quotes it only while that panel is active.
    /// </summary>
    public static Text s_Panel;

    static void Main()
    {
        Start();
        // The first output line comes before any input: the state after one second of play once
        // MainMenu has loaded.
        Console.WriteLine(Run("wait 1"));
        string line;
        // Each input line gives one output line. The loop ends when standard input closes and
        // ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
            Console.WriteLine(Run(line));
    }

    public static void Start()
    {
        // Prefabs are made first because BuildGameplay hands s_HolePusher and s_Flag to the
        // mountain.
        MakePrefabs();
        Player.AddScene("MainMenu", BuildMainMenu);
        // Empty builder: this scene holds no objects, and the mode commands move on from it.
        Player.AddScene("GameModeSelector", () => { });
        Player.AddScene("Loader", () => new GameObject("Loader").AddComponent<Loader>());
        Player.AddScene("Gameplay", BuildGameplay);
        SceneManager.LoadScene("MainMenu");
    }

    public static string Run(string command)
    {
        // RemoveEmptyEntries makes repeated spaces harmless. A blank line gives no words, so the
        // key is "" and the line is reported as an unknown command.
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Taken before the command runs, so the guards below check the scene as it was when the
        // command arrived.
        bool inGameplay = Application.loadedLevel == k_Gameplay;
        float seconds = 5;
        // The key is the first word, except that leaderboard also takes its second word. So
        // "leaderboard bestrun" is one case, while a bare "leaderboard" matches nothing. A case
        // whose when guard fails falls to default, so "restart" outside Gameplay, or "wait"
        // without exactly one number, is reported unknown.
        switch (w.Length == 0 ? "" : w[0] + (w.Length > 1 && w[0] == "leaderboard" ? " " + w[1] : ""))
        {
            case "play": SceneController.LoadModeSelector(); break;
            case "menu": SceneController.LoadMainMenu(); break;
            case "meditative": SceneController.LoadMeditationMode(); break;
            case "firstmistake": SceneController.LoadFirstMistakeMode(); break;
            case "bestrun": SceneController.LoadBestRunMode(); break;
            case "replay": SceneController.Replay(); break;
            case "restart" when inGameplay: GameScenario.instance.RestartLevel(); break;
            case "rate": SceneController.RateUs(); break;
            case "moregames": SceneController.LoadMoreGames(); break;
            case "leaderboard bestrun": GPGController.LoadBestRunLeaderboard(); break;
            case "leaderboard firstmistake": GPGController.LoadFirstMistakeLeaderboard(); break;
            // Input.mousePosition is in pixels of the 1080x1920 screen. The whole swipe happens
            // within this call, before any game time passes: a press at the first point, one move
            // to the second, then release. For example, "drag 540 960 540 700" drags 260 pixels
            // straight down.
            case "drag" when inGameplay && w.Length == 5:
                Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
                s_Touch.BeginDrag();
                Input.mousePosition = new Vector3(Number(w[3]), Number(w[4]), 0);
                s_Touch.Drag();
                s_Touch.EndDrag();
                break;
            // Only plays time. Number throws FormatException on text that is not a number, and
            // nothing here catches it.
            case "wait" when w.Length == 2: seconds = Number(w[1]); break;
            default: return "unknown command: " + command;
        }
        // Every accepted command ends by playing game time, 5 s unless wait chose otherwise, and
        // returning the resulting state.
        Player.Play(seconds);
        return State();
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Two decimals each, in invariant culture, and z is dropped: (1.234, -0.5, 2) prints as
    /// "1.23,-0.50".
    /// </summary>
    static string XY(Vector3 v) { return v.x.ToString("0.00", CultureInfo.InvariantCulture) + "," + v.y.ToString("0.00", CultureInfo.InvariantCulture); }

    /// <summary>
    /// Outside Gameplay, only the scene name and the banner state are given. In Gameplay, strokes
    /// and total are the ScoreBoard's texts, so they show what it last wrote. The ball, next and
    /// panel parts are added only when their object exists or is shown.
    /// </summary>
    static string State()
    {
        string banner = " banner=" + (AdMob_Manager.IsBannerVisible() ? "shown" : "hidden");
        if (Application.loadedLevel != k_Gameplay)
            return "scene=" + s_Scenes[Application.loadedLevel] + banner;
        string s = "scene=Gameplay mode=" + SceneController.s_CurrentMode + " hole=" + GameScenario.currentHole
            + " strokes=" + s_ScoreBoard.holeScoreText.text + " total=" + s_ScoreBoard.totalScoreText.text + banner;
        // Gives null when no active object has the tag. The bool test is also false for a
        // destroyed ball.
        GameObject ball = GameObject.FindGameObjectWithTag("Ball");
        if (ball)
            s += " ball=" + XY(ball.transform.position) + (ball.GetComponent<Rigidbody2D>().IsSleeping() ? " resting" : " moving");
        // When currentHole + 1 reaches holes.Count, the next= and flag= parts are left out.
        int next = GameScenario.currentHole + 1;
        if (next < GameScenario.holes.Count)
            s += " next=" + XY(GameScenario.holes[next].transform.position) + " flag=" + GameScenario.flags[next].GetComponent<Flag>().myText.text;
        if (GameScenario.instance.highScore.activeSelf)
            s += " panel=\"" + s_Panel.text + "\"";
        return s;
    }

    /// <summary>
    /// The child keeps a zero localPosition until it is set, so it sits at its parent's position.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    static void MakePrefabs()
    {
        s_Ball = Player.Prefab(() =>
        {
            var ball = new GameObject("Ball") { tag = "Ball" };
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<Collider2D>();
            ball.AddComponent<AudioSource>();
            ball.AddComponent<Ball>();
            return ball;
        });
        s_Circle = Player.Prefab(() =>
        {
            var circle = new GameObject("Circle");
            circle.AddComponent<SpriteRenderer>();
            circle.AddComponent<Circle>();
            return circle;
        });
        s_Flag = Player.Prefab(() =>
        {
            var flag = new GameObject("Flag");
            // The flag's label Text lives on the flag object itself.
            flag.AddComponent<Flag>().myText = flag.AddComponent<Text>();
            return flag;
        });
        s_HolePusher = Player.Prefab(() =>
        {
            var pusher = new GameObject("HolePusher");
            pusher.AddComponent<AudioSource>();
            HolePusher hole = pusher.AddComponent<HolePusher>();
            // The pusher's top, 0.31 above it, fills the cup up to its lip once risen; the ball
            // spawns on it.
            Child(pusher, "SpawnPoint").transform.localPosition = new Vector3(0, 0.35f, 0);
            pusher.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-0.18f, 0.31f), new Vector2(0.18f, 0.31f) };
            // The catcher covers the cup above the lowered pusher: its floor is 0.33 up, its lip 0.79.
            hole.ballCatcher = Child(pusher, "BallCatcher");
            // The trigger is 0.36 wide, as wide as the pusher's top edge from -0.18 to 0.18.
            var box = hole.ballCatcher.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.offset = new Vector2(0, 0.6f);
            box.size = new Vector2(0.36f, 0.62f);
            hole.ballCatcher.AddComponent<BallCatcher>();
            // Points the pusher at the Ball and Circle prefab templates.
            hole.ball = s_Ball;
            hole.circle = s_Circle;
            return pusher;
        });
    }

    static void BuildMainMenu()
    {
        new GameObject("SceneController").AddComponent<SceneController>();
        var ads = new GameObject("AdMob_Manager");
        ads.AddComponent<AdMob_Manager>();
        ads.AddComponent<AdmobAA>();
        new GameObject("GPGController").AddComponent<GPGController>();
    }

    static void BuildGameplay()
    {
        // Tagged MainCamera so Camera.main can find it. At z = -10 it sits in front of the z = 0
        // plane, looking along +z.
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        CameraScript cameraScript = camera.AddComponent<CameraScript>();
        cameraScript.firstBG = Child(camera, "FirstBG").AddComponent<Renderer>();
        cameraScript.secondBG = Child(camera, "SecondBG").AddComponent<Renderer>();

        var scenario = new GameObject("GameScenario");
        scenario.AddComponent<AudioSource>();
        GameScenario gameScenario = scenario.AddComponent<GameScenario>();
        // GameUI is a non-public instance field of GameScenario, so it is set by reflection. If no
        // such field exists, GetField returns null and SetValue throws NullReferenceException.
        typeof(GameScenario).GetField("GameUI", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(gameScenario, scenario.AddComponent<GameUIController>());
        gameScenario.highScore = Child(scenario, "HighScore");
        // The panel starts inactive, and State reports panel= only once it has been activated.
        gameScenario.highScore.SetActive(false);
        s_Panel = gameScenario.highScore.AddComponent<Text>();
        gameScenario.highScore.AddComponent<HighScore>().scoreText = s_Panel;

        var mountain = new GameObject("Mountain");
        mountain.AddComponent<MeshFilter>();
        mountain.AddComponent<EdgeCollider2D>();
        s_Mountain = mountain.AddComponent<Mountain>();
        // The mountain gets the hole pusher and flag prefab templates.
        s_Mountain.holePusher = s_HolePusher;
        s_Mountain.flag = s_Flag;
        GameObject sand = Child(mountain, "Sand");
        sand.AddComponent<AudioSource>();
        sand.AddComponent<ParticleSystem>();
        s_Mountain.sand = sand.AddComponent<Sand>();

        var touch = new GameObject("TouchInput");
        s_Touch = touch.AddComponent<TouchInput>();
        s_Touch.arrowHolder = Child(touch, "ArrowHolder");
        s_Touch.arrow = Child(s_Touch.arrowHolder, "Arrow").AddComponent<LineRenderer>();
        s_Touch.dotted = Child(s_Touch.arrowHolder, "Dotted").AddComponent<LineRenderer>();

        // Tagged ScoreBoard so it can be found by tag. Its Strokes and Total texts are what State
        // prints as strokes= and total=.
        var board = new GameObject("ScoreBoard") { tag = "ScoreBoard" };
        s_ScoreBoard = board.AddComponent<ScoreBoard>();
        s_ScoreBoard.holeScoreText = Child(board, "Strokes").AddComponent<Text>();
        s_ScoreBoard.totalScoreText = Child(board, "Total").AddComponent<Text>();
    }
}
