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
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }
        UnityEngine.Random.InitState(7);
        var output = new StringWriter();
        Console.SetOut(output);
        Program.Start();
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

    [Fact]
    public void Job01_MenusLoaderAndModes()
    {
        StringWriter output = Start();
        Assert.Equal("scene=MainMenu banner=shown", Program.Run("wait 1"));
        Assert.Equal("scene=GameModeSelector banner=shown", Program.Run("play"));
        string bestRun = Program.Run("bestrun");
        Assert.StartsWith("scene=Gameplay mode=BESTRUN hole=0 strokes=0 total=0 banner=hidden", bestRun);
        string printed = output.ToString();
        Assert.True(printed.IndexOf("Interstitial shown") < printed.IndexOf("Game started"));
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
    public void Job02_CourseForEachMode(string mode, int cups)
    {
        StartMode(mode);
        Assert.Equal(cups, GameScenario.holes.Count(h => h.GetComponent<HolePusher>() != null));
        Assert.Equal(cups, GameScenario.flags.Count(f => f.GetComponent<Flag>() != null));
        int n = Program.s_Mountain.GetComponent<EdgeCollider2D>().points.Length;
        Mesh mesh = Program.s_Mountain.GetComponent<MeshFilter>().mesh;
        Assert.Equal(2 * n, mesh.vertices.Length);
        Assert.Equal(6 * (n - 1), mesh.triangles.Length);
        Assert.Equal(-10f, mesh.vertices.Min(v => v.y));
    }

    [Fact]
    public void Job03_FirstHole()
    {
        Start();
        Program.Run("play");
        SceneController.LoadBestRunMode();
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
        Assert.Contains(Program.s_Mountain.GetComponent<EdgeCollider2D>().points,
            p => Math.Abs(p.x - cup.x) < 1e-4 && Math.Abs(p.y - (cup.y - 0.15f)) < 1e-4);
        Assert.Equal(cup.x + 8, Camera.main.transform.position.x, 3);
        Assert.False(first.GetComponent<HolePusher>().ballCatcher.activeSelf);
        Assert.False(GameScenario.flags[0].activeSelf);
        Assert.Equal("5", GameScenario.flags[5].GetComponent<Flag>().myText.text);
    }

    [Fact]
    public void Job11_BannerAndInterstitialAds()
    {
        StringWriter output = Start();
        Assert.True(AdMob_Manager.IsBannerVisible());
        AdMob_Manager.HideBanner();
        Assert.False(AdMob_Manager.IsBannerVisible());

        Assert.True(AdMob_Manager.LoadInterstitial());
        Player.Play(119);
        Assert.False(AdMob_Manager.LoadInterstitial());
        Player.Play(1.5f);
        Assert.True(AdMob_Manager.LoadInterstitial());
        AdMob_Manager.ShowInterstitial();
        Assert.Contains("Interstitial Clicked", output.ToString());
    }

    [Fact]
    public void Job12_StoreLinks()
    {
        StringWriter output = Start();
        Program.Run("rate");
        Program.Run("moregames");
        string printed = output.ToString();
        Assert.Contains("Analytics screen RateUs\nOpenURL https://play.google.com/store/apps/details?id=", printed);
        Assert.Contains("Analytics screen MoreGames\nOpenURL https://play.google.com/store/apps/developer?id=", printed);
    }

    [Fact]
    public void Job13_LeaderboardsKeepEachModesBest()
    {
        StringWriter output = Start();
        GPGController.SubmitScoreBestRun(31);
        GPGController.SubmitScoreBestRun(44);
        GPGController.SubmitScoreFirstMistake(6);
        GPGController.SubmitScoreFirstMistake(2);
        Assert.Equal(31, GPGController.GetBestScore(GameScenario.GameMode.BESTRUN));
        Assert.Equal(6, GPGController.GetBestScore(GameScenario.GameMode.FIRSTMISTAKE));
        Assert.Equal(0, GPGController.GetBestScore(GameScenario.GameMode.MEDITATIVE));

        Program.Run("leaderboard bestrun");
        Program.Run("leaderboard firstmistake");
        string[] boards = output.ToString().Split('\n').Where(l => l.StartsWith("Leaderboard")).ToArray();
        Assert.EndsWith("31", boards[0]);
        Assert.EndsWith("6", boards[1]);
    }
}
