using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A new start of the program on a fixed course; what it prints is returned.
    static StringWriter Start(bool keepSaves = false)
    {
        Player.Reset();
        if (!keepSaves)
        {
            // Saving the wiped prefs matters because Reset drops the loaded values, so a later
            // Start with keepSaves reads back what this test stored rather than an earlier test's
            // saves.
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        // Seed 7 makes the random course repeat, so cup positions and status lines compare equal
        // from run to run; Console is redirected before Program.Start so its prints land in the
        // returned writer too.
        UnityEngine.Random.InitState(7);
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
        // One second is 50 frames of 0.02 s, and scene loads only happen at a frame's end, so the
        // first scene is up before any command runs.
        Player.Play(1);
        return output;
    }

    static string StartMode(string mode)
    {
        Start();
        Program.Run("play");
        return Program.Run(mode);
    }

    static GameObject Ball() { return GameObject.FindGameObjectWithTag("Ball"); }

    // A touch dragged from the screen's centre by (dx, dy) pixels, through TouchInput.
    static void Drag(float dx, float dy)
    {
        Input.mousePosition = new Vector3(540, 960, 0);
        // Each call reads Input.mousePosition, so the pointer is set before BeginDrag and again
        // before Drag; EndDrag releases at the moved position.
        Program.s_Touch.BeginDrag();
        Input.mousePosition = new Vector3(540 + dx, 960 + dy, 0);
        Program.s_Touch.Drag();
        Program.s_Touch.EndDrag();
    }

    // Places the ball over a cup, or beside it, and lets it fall.
    static void Drop(int cup, float height = 2, float aside = 0)
    {
        Vector3 p = GameScenario.holes[cup].transform.position;
        Rigidbody2D body = Ball().GetComponent<Rigidbody2D>();
        body.transform.position = new Vector3(p.x + aside, p.y + height, -5);
        // The velocity is zeroed, then a zero impulse wakes the body: AddForce clears the sleeping
        // flag, and the physics step moves only bodies that are awake.
        body.velocity = new Vector2();
        body.AddForce(new Vector2(), ForceMode2D.Impulse);
    }

    // A stroke whose ball is placed over the given cup, then time for the camera to move on.
    static void Stroke(int cup)
    {
        // The drag counts as a stroke and sets the ball moving, but Drop then replaces both its
        // position and velocity, so where the shot would have gone does not matter.
        Drag(-100, -100);
        Drop(cup);
        Player.Play(3);
    }

    [Fact]
    public void MenusLoaderAndModes()
    {
        StringWriter output = Start();
        Assert.Equal("scene=MainMenu banner=shown", Program.Run("wait 1"));
        Assert.Equal("scene=GameModeSelector banner=shown", Program.Run("play"));
        string bestRun = Program.Run("bestrun");
        Assert.StartsWith("scene=Gameplay mode=BESTRUN hole=0 strokes=0 total=0 banner=hidden", bestRun);
        string printed = output.ToString();
        // IndexOf gives -1 when the text is missing, which fails the lower bound, so this proves
        // the interstitial was printed and that it came before "Game started".
        Assert.InRange(printed.IndexOf("Interstitial shown"), 0, printed.IndexOf("Game started"));
        Assert.Equal("scene=MainMenu banner=shown", Program.Run("menu"));
        Program.Run("play");
        string first = Program.Run("firstmistake");
        Assert.StartsWith("scene=Gameplay mode=FIRSTMISTAKE", first);
        string replay = Program.Run("replay");
        Assert.StartsWith("scene=Gameplay mode=FIRSTMISTAKE", replay);
        Assert.StartsWith("scene=Gameplay mode=FIRSTMISTAKE", Program.Run("restart"));
        Assert.NotEqual(first, replay);
        Assert.StartsWith("unknown command", Program.Run("fly"));
    }

    [Theory]
    [InlineData("bestrun", 14)]
    [InlineData("firstmistake", 36)]
    [InlineData("meditative", 200)]
    public void CourseForEachMode(string mode, int cups)
    {
        StartMode(mode);
        Assert.Equal(cups, GameScenario.holes.Count(h => h.GetComponent<HolePusher>() != null));
        Assert.Equal(cups, GameScenario.flags.Count(f => f.GetComponent<Flag>() != null));
        int n = Program.s_Mountain.GetComponent<EdgeCollider2D>().points.Length;
        Mesh mesh = Program.s_Mountain.GetComponent<MeshFilter>().mesh;
        // Two vertices per edge point and two triangles, six indices, per segment between
        // neighbouring points: for example 10 points give 20 vertices and 54 indices.
        Assert.Equal(2 * n, mesh.vertices.Length);
        Assert.Equal(6 * (n - 1), mesh.triangles.Length);
        Assert.Equal(-10f, mesh.vertices.Min(v => v.y));
    }

    [Fact]
    public void FirstHole()
    {
        Start();
        Program.Run("play");
        SceneController.LoadBestRunMode();
        // Steps one frame at a time until level index 3 is loaded and the course has cups, so the
        // checks run on the first frame where it is ready.
        while (Application.loadedLevel != 3 || GameScenario.holes.Count == 0)
            Player.Play(0.02f);
        GameObject first = GameScenario.holes[0];
        Vector3 spawn = first.transform.GetChild(0).position;
        Assert.Equal(spawn.x, Ball().transform.position.x);
        Assert.Equal(spawn.x, UnityEngine.Object.FindObjectOfType<Circle>().transform.position.x);

        string line = Program.Run("wait 1");
        Assert.Contains("strokes=0 total=0", line);
        Assert.Contains("resting", line);
        Assert.EndsWith("flag=1", line);
        Vector3 cup = first.transform.position;
        // A point of the ground line sits at the cup's x and 0.15 below its centre, within 1e-4.
        Assert.Contains(Program.s_Mountain.GetComponent<EdgeCollider2D>().points,
            p => Math.Abs(p.x - cup.x) < 1e-4 && Math.Abs(p.y - (cup.y - 0.15f)) < 1e-4);
        Assert.Equal(cup.x + 8, Camera.main.transform.position.x, 3);
        Assert.False(first.GetComponent<HolePusher>().ballCatcher.activeSelf);
        Assert.False(GameScenario.flags[0].activeSelf);
        Assert.Equal("5", GameScenario.flags[5].GetComponent<Flag>().myText.text);
    }

    [Fact]
    public void BannerAndInterstitialAds()
    {
        StringWriter output = Start();
        Assert.True(AdMob_Manager.IsBannerVisible());
        AdMob_Manager.HideBanner();
        Assert.False(AdMob_Manager.IsBannerVisible());

        Assert.True(AdMob_Manager.LoadInterstitial());
        // The first load was accepted at 1 s, one at 120 s is refused and one at 121.5 s is
        // accepted, so the gap needed between accepted loads lies between 119 and 120.5 s.
        Player.Play(119);
        Assert.False(AdMob_Manager.LoadInterstitial());
        Player.Play(1.5f);
        Assert.True(AdMob_Manager.LoadInterstitial());
        AdMob_Manager.ShowInterstitial();
        Assert.Contains("Interstitial Clicked", output.ToString());

        // A later accepted load brings a new interstitial that can be shown too.
        Player.Play(121);
        Assert.True(AdMob_Manager.LoadInterstitial());
        Assert.True(AdMob_Manager.IsInterstitialLoaded());
        AdMob_Manager.ShowInterstitial();
        Assert.DoesNotContain("Interstitial Load Failure", output.ToString());
    }

    [Fact]
    public void StoreLinks()
    {
        StringWriter output = Start();
        Program.Run("rate");
        Program.Run("moregames");
        string printed = output.ToString();
        Assert.Contains("Analytics screen RateUs\nOpenURL https://play.google.com/store/apps/details?id=", printed);
        Assert.Contains("Analytics screen MoreGames\nOpenURL https://play.google.com/store/apps/developer?id=", printed);
    }

    [Fact]
    public void LeaderboardsKeepEachModesBest()
    {
        StringWriter output = Start();
        // Best run keeps the lower score (31 over 44) and sudden death the higher (6 over 2); a
        // mode with no submission reports 0.
        GPGController.SubmitScoreBestRun(31);
        GPGController.SubmitScoreBestRun(44);
        GPGController.SubmitScoreFirstMistake(6);
        GPGController.SubmitScoreFirstMistake(2);
        Assert.Equal(31, GPGController.GetBestScore(GameScenario.GameMode.BESTRUN));
        Assert.Equal(6, GPGController.GetBestScore(GameScenario.GameMode.FIRSTMISTAKE));
        Assert.Equal(0, GPGController.GetBestScore(GameScenario.GameMode.MEDITATIVE));

        Program.Run("leaderboard bestrun");
        Program.Run("leaderboard firstmistake");
        // The two commands print their boards in order, so the first such line belongs to best run
        // and the second to sudden death.
        string[] boards = output.ToString().Split('\n').Where(l => l.StartsWith("Leaderboard")).ToArray();
        Assert.EndsWith("31", boards[0]);
        Assert.EndsWith("6", boards[1]);
    }

    [Fact]
    public void AimAndShoot()
    {
        StartMode("bestrun");
        TouchInput touch = Program.s_Touch;
        Input.mousePosition = new Vector3(540, 960, 0);
        touch.BeginDrag();
        // The pointer moves (-200, -200) from the press; the arrow, 3 units long, points the other
        // way, up and to the right.
        Input.mousePosition = new Vector3(340, 760, 0);
        touch.Drag();
        Vector3 aim = touch.arrow.GetPosition(1) - touch.arrow.GetPosition(0);
        Assert.Equal(3f, aim.magnitude, 3);
        Assert.True(aim.x > 0 && aim.y > 0);
        Assert.Equal(1f, touch.arrow.startColor.a);

        touch.EndDrag();
        Vector2 shot = Ball().GetComponent<Rigidbody2D>().velocity;
        // 3 × 2.6 gives 7.8, and equal x and y put the shot at 45 degrees, along the arrow.
        Assert.Equal(3 * 2.6f, shot.magnitude, 3);
        Assert.Equal(shot.x, shot.y, 3);
        Assert.Equal("1", Program.s_ScoreBoard.holeScoreText.text);
    }

    [Fact]
    public void BallAtRestInTheNextCup()
    {
        StartMode("bestrun");
        // A drag of (-100, -100) is stroke 1 here; the Drag before Drop makes stroke 2, so landing
        // in cup 1 leaves total=2 and zeroes the hole count.
        Assert.Contains("hole=0 strokes=1", Program.Run("drag 540 960 440 860"));
        GameObject cup = GameScenario.holes[1];
        float lowered = cup.transform.position.y;
        Drag(-100, -100);
        Drop(1);

        Assert.Contains("hole=1 strokes=0 total=2", Program.Run("wait 5"));
        Assert.Equal(cup.transform.position.x + 8, Camera.main.transform.position.x, 3);
        // After the ball rests in it, the cup stands 0.48 above where it was before the stroke.
        Assert.Equal(lowered + 0.48f, cup.transform.position.y, 3);
        Assert.False(GameScenario.flags[1].activeSelf);
        Assert.True(Camera.main.GetComponent<CameraScript>().firstBG.material.mainTextureOffset.x > 0);
    }

    [Fact]
    public void LostBallIsReplacedAtTheCurrentCup()
    {
        StartMode("bestrun");
        Vector3 spawn = GameScenario.holes[0].transform.GetChild(0).position;
        string resting = "ball=" + spawn.x.ToString("0.00") + "," + spawn.y.ToString("0.00") + " resting";
        GameObject first = Ball();
        // Dragging right and down shoots the ball the other way, and it is lost. A new ball object
        // then rests at the first cup's spawn point, in the 0.00 format of the status line.
        Assert.Contains(resting, Program.Run("drag 540 960 740 860"));
        Assert.NotSame(first, Ball());

        GameObject second = Ball();
        // 11 units below the cup the ball is under the ground line, so it falls away and is
        // replaced as well.
        Drop(0, -11);
        Assert.Contains(resting, Program.Run("wait 1"));
        Assert.NotSame(second, Ball());
    }

    [Fact]
    public void SuddenDeathEndsOnAStrokeOutsideTheCup()
    {
        StartMode("firstmistake");
        Stroke(1);
        Assert.DoesNotContain("panel=", Program.Run("wait 1"));
        // One stroke landed in cup 1, so the next stroke, which misses, ends the run with Score 1;
        // a restart keeping saves shows Score 0 against that stored Best of 1.
        Assert.EndsWith("panel=\"Score: 1  Best: 1\"", Program.Run("drag 540 960 440 860"));

        StringWriter output = Start(keepSaves: true);
        Program.Run("play");
        Program.Run("firstmistake");
        Assert.EndsWith("panel=\"Score: 0  Best: 1\"", Program.Run("drag 540 960 440 860"));
        Program.Run("leaderboard firstmistake");
        Assert.EndsWith(" 1", output.ToString().Trim());
    }

    [Fact]
    public void ChallengeEndsAfterTwelveHoles()
    {
        StartMode("bestrun");
        // Cups 1 to 11 give no end panel; the stroke into cup 12 ends the run with 12 strokes in
        // all, which becomes the best-run best.
        for (int cup = 1; cup <= 11; cup++)
            Stroke(cup);
        Assert.DoesNotContain("panel=", Program.Run("wait 1"));
        Stroke(12);
        string line = Program.Run("wait 1");
        Assert.Contains("hole=12 strokes=0 total=12", line);
        Assert.EndsWith("panel=\"Score: 12  Best: 12\"", line);
        Assert.True(GameScenario.movingToNewHole);
        Assert.Equal(12, GPGController.GetBestScore(GameScenario.GameMode.BESTRUN));
    }

    [Fact]
    public void EndlessProgressIsSavedAndTakenUp()
    {
        StartMode("meditative");
        Program.Run("drag 540 960 440 860");
        Stroke(1);
        // Landing in a cup saves the hole count as 0 and the total as 2; the later drag is stroke
        // 1 on the new hole, which the restart shows as strokes=1.
        Assert.Equal(0, PlayerPrefs.GetInt("HoleScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("TotalScore"));
        Program.Run("drag 540 960 440 860");

        StringWriter output = Start(keepSaves: true);
        Program.Run("play");
        Assert.Contains("hole=0 strokes=1 total=2 banner=hidden", Program.Run("meditative"));
        Assert.Equal("1", GameScenario.flags[0].GetComponent<Flag>().myText.text);

        // Waiting 120 s first lets an interstitial be accepted during the 12 strokes that follow.
        // Splitting on the phrase and subtracting one counts its prints: 2 in this run.
        Program.Run("wait 120");
        for (int cup = 1; cup <= 12; cup++)
            Stroke(cup);
        Assert.Equal(2, output.ToString().Split("Interstitial shown").Length - 1);
        // The total is the saved 2, plus the restarted stroke, plus 12 strokes: 15.
        Assert.Contains("hole=12 strokes=0 total=15", Program.Run("wait 1"));
    }

    [Fact]
    public void EachLandingPlaysTheSand()
    {
        StartMode("bestrun");
        // Dropped 5 above and 3 beside cup 1, the ball lands on the slope, not in the cup.
        Drop(1, 5, 3);
        Program.Run("wait 2");
        Sand sand = Program.s_Mountain.sand;
        Vector3 ball = Ball().transform.position;
        Assert.Equal(ball.x, sand.transform.position.x);
        Assert.Equal(ball.y, sand.transform.position.y);
        var particles = sand.GetComponent<ParticleSystem>();
        var audio = sand.GetComponent<AudioSource>();
        Assert.InRange(particles.particleCount, 9, 11);
        // The sound's volume follows the particle count: about 10 particles give 10/15 ≈ 0.67.
        Assert.Equal(particles.particleCount / 15f, audio.volume);
        Assert.InRange(audio.pitch, 0.9f, 1f);
        Assert.Equal(1.5f, particles.startSpeed);
        Assert.True(audio.isPlaying);
    }

    [Fact]
    public void SuddenDeathIsLostOnlyAfterAStroke()
    {
        StartMode("firstmistake");
        // The ball falls beside the cup without a stroke, which must not end sudden death; a
        // missed stroke in best run must not end that run either.
        Drop(0, 2, 3);
        Assert.DoesNotContain("panel=", Program.Run("wait 2"));
        StartMode("bestrun");
        Assert.DoesNotContain("panel=", Program.Run("drag 540 960 440 860"));
    }

    [Fact]
    public void ShotsAreRefusedWhileTheBallOrTheCameraMoves()
    {
        StartMode("bestrun");
        Drag(-100, -100);
        Player.Play(0.1f);
        // 0.1 s after the first shot the ball still moves, so this drag is refused and the arrow
        // stays dimmed at alpha 0.1.
        Drag(100, -100);
        Assert.Equal(0.1f, Program.s_Touch.arrow.startColor.a);
        Drop(1);
        Player.Play(1);
        // Once the ball lands in cup 1 the camera moves to the next hole, and this drag is refused
        // too. The hole count stays 0 and the total stays 1, from the first shot alone.
        Drag(-100, -100);
        Assert.True(GameScenario.movingToNewHole);
        Assert.Equal("0", Program.s_ScoreBoard.holeScoreText.text);
        Assert.Equal("1", Program.s_ScoreBoard.totalScoreText.text);
    }
}
