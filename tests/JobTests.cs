// One test for each job of shared/JOBS.md, played through the example's scenes and typed words,
// then the rules that the jobs rest on, beside their job.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance for each test, so each gets its own data folder; the static engine
/// state is reset by Program.Start instead.
/// </summary>
public class JobTests
{
    readonly string data = Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// The record file Dati2.txt lives under persistentDataPath, so each test reads and writes only
    /// its own copy.
    /// </summary>
    public JobTests() => Application.persistentDataPath = data;

    /// <summary>
    /// Trimmed so the newline written by Start, or one the game writes, does not affect
    /// comparisons.
    /// </summary>
    string Record => File.ReadAllText(Path.Combine(data, "Dati2.txt")).Trim();

    // A fresh start at build index 0, with the record file holding record unless that is null.
    string Start(string record, params string[] lines)
    {
        // With null the folder stays empty and the game meets a missing file.
        if (record != null)
        {
            File.WriteAllText(Path.Combine(data, "Dati2.txt"), record + "\n");
        }
        Program.Start();
        return Type(lines);
    }

    static string Type(params string[] lines)
    {
        foreach (var line in lines)
        {
            // The line is the failure message, so a rejected line names itself.
            Assert.True(Program.Step(line), line);
        }
        return Program.Status();
    }

    static StringWriter Capture()
    {
        var console = new StringWriter();
        // Console.Out is not restored; the tests search it for the "sound: " lines printed by
        // AudioSource.
        Console.SetOut(console);
        return console;
    }

    [Fact]
    public void MenuShowsTheRecordAndCreatesAMissingFile()
    {
        // With no file the record reads 0 and the file is created holding "0".
        Assert.StartsWith("scene 0 | Punti: 0 | Level: | Record: 0 |", Start(null));
        Assert.Equal("0", Record);
    }

    [Fact]
    public void PlayLoadsLevelOne() =>
        Assert.StartsWith("scene 2 | Punti: 0 | Level:1 |", Start(null, "button LoadNextSceneNew"));

    [Fact]
    public void PaddleFollowsTheMouseBetweenTheWalls()
    {
        // Half of Screen.width, 960 pixels, puts the paddle at 8; 3000 and -100 lie off screen and
        // stop it at 16.5 and -0.5.
        Assert.Contains("| paddle 8 |", Start(null, "button LoadNextSceneNew", "mouse 960"));
        Assert.Contains("| paddle 16.5 |", Type("mouse 3000"));
        Assert.Contains("| paddle -0.5 |", Type("mouse -100"));
    }

    [Fact]
    public void BallKeepsItsOffsetUntilTheClickLaunchesIt()
    {
        // The ball keeps its half-unit offset above the paddle at 4.
        Assert.Contains("| paddle 4 | ball 4,1 v 0,0 |", Start(null, "button LoadNextSceneNew", "mouse 480"));
        Assert.Contains("| ball 4,1 v 2,15 |", Type("click"));
        // Nothing moves a body, so after the launch the ball stays at 4,1 while the paddle goes to
        // 8, and a second click leaves the velocity at 2,15.
        Assert.Contains("| paddle 8 | ball 4,1 v 2,15 |", Type("mouse 960", "click"));
    }

    [Fact]
    public void ContactsAfterLaunchPlayAClipAndTweakTheVelocity()
    {
        var console = Capture();
        // Before the launch a hit neither plays a bounce nor changes the velocity.
        Assert.Contains("v 0,0 |", Start(null, "button LoadNextSceneNew", "hit Block3"));
        Assert.DoesNotContain("sound: bounce", console.ToString());
        Type("click", "hit Block3");
        Assert.Matches("sound: bounce[12]", console.ToString());
        Vector2 velocity = GameObject.Find("Ball").GetComponent<Rigidbody2D>().velocity;
        Assert.InRange(velocity.x, 2f, 2.8f);
        Assert.InRange(velocity.y, 15f, 15.8f);
        // The launch velocity 2,15 sums to 17, so a different sum shows the hit added up to 0.8 on
        // some axis.
        Assert.NotEqual(17f, velocity.x + velocity.y);
    }

    [Fact]
    public void BreakableBlockShowsItsDamageThenBreaksWithSoundAndSparkles()
    {
        var console = Capture();
        Assert.EndsWith("| Block1 brick, Block2 brick, Block3 brick", Start(null, "button LoadNextSceneNew", "hit Block3"));
        Assert.EndsWith("| Block1 damaged1, Block2 brick, Block3 brick", Type("hit Block1"));
        Assert.EndsWith("| Block1 damaged2, Block2 brick, Block3 brick", Type("hit Block1"));
        // The third hit breaks Block1: 10 points at speed 1, and it leaves the list.
        var status = Type("hit Block1");
        Assert.Contains("| Punti: 10 |", status);
        Assert.EndsWith("| Block2 brick, Block3 brick", status);
        Assert.Contains("sound: break", console.ToString());
        // The sparkles copy sits at the broken block's x.
        Assert.Equal(4f, GameObject.Find("Sparkles(Clone)").transform.position.x);
        // The break frame plus 58 empty ones make 59 frames, 59/60 s, and the copy remains; the
        // next frame reaches one second and removes it.
        Type(Enumerable.Repeat("", 58).ToArray());
        Assert.NotNull(GameObject.Find("Sparkles(Clone)"));
        Type("");
        Assert.Null(GameObject.Find("Sparkles(Clone)"));
    }

    [Fact]
    public void MissingDamageSpriteIsLoggedAndTheBlockStays()
    {
        Start(null, "button LoadNextSceneNew");
        // The first entry of the very array the block holds is nulled, so the first hit finds no
        // sprite.
        var block = GameObject.Find("Block1").GetComponent<Block>();
        ((Sprite[])typeof(Block).GetField("hitSprites", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(block))[0] = null;
        var errors = new StringWriter();
        Console.SetError(errors);
        Assert.EndsWith("| Block1 brick, Block2 brick, Block3 brick", Type("hit Block1"));
        Assert.Contains("Block sprite is missing from arrayBlock1", errors.ToString());
    }

    [Fact]
    public void ScoreCarriesFromLevelToLevelOnTheOneGameStatus()
    {
        // Block2 gives 10 in scene 2, the fall loads scene 3, and Block2 there brings 20, all on
        // one GameStatus.
        Assert.StartsWith("scene 3 | Punti: 20 |", Start(null, "button LoadNextSceneNew", "hit Block2", "fall", "hit Block2"));
        Assert.Single(Object.FindObjectsOfType<GameStatus>());
    }

    [Fact]
    public void ClearingTheBreakableBlocksLoadsTheNextLevel()
    {
        Start(null, "button LoadNextSceneNew");
        // Each pass breaks Block2 once and Block1 in three hits, adds 20 and loads the next index;
        // after level 4 comes scene 6, whose Level label is empty.
        foreach (var next in new[] { "3 | Punti: 20 | Level:2 |", "4 | Punti: 40 | Level:3 |", "5 | Punti: 60 | Level:4 |", "6 | Punti: 80 | Level: |" })
        {
            Assert.StartsWith("scene " + next, Type("hit Block2", "hit Block1", "hit Block1", "hit Block1"));
        }
    }

    /// <summary>
    /// A fall moves from build index 2 to 3 without changing the score.
    /// </summary>
    [Fact]
    public void LosingTheBallLoadsTheNextBuildIndex() =>
        Assert.StartsWith("scene 3 | Punti: 0 | Level:2 |", Start(null, "button LoadNextSceneNew", "fall"));

    [Theory]
    [InlineData("5", "10")]
    [InlineData("50", "50")]
    public void AtTheEndARecordBeatenIsSavedAndOneNotBeatenStays(string saved, string record)
    {
        // Four falls go from scene 2 through 3, 4 and 5 to 6 with Block2's 10 points: 10 beats 5
        // and is saved, 50 stays.
        Assert.StartsWith($"scene 6 | Punti: 10 | Level: | Record: {record} |", Start(saved, "button LoadNextSceneNew", "hit Block2", "fall", "fall", "fall", "fall"));
        Assert.Equal(record, Record);
    }

    // At 0 nothing is written, so "00" stays as it is.
    [Theory]
    [InlineData("50", "0")]
    [InlineData("00", "00")]
    public void ResetRecordWritesZeroOnlyAboveZero(string saved, string record)
    {
        Assert.Contains($"| Record: {record} |", Start(saved, "button ResetRecord"));
        Assert.Equal(record, Record);
    }

    [Fact]
    public void SpeedSetsTimeScaleAndBlockWorthAndEachNewGameStartsAtOne()
    {
        // Speed 1.5 set on the menu scales time by 1.5 and makes Block2 worth 15 in the game that
        // follows.
        Assert.Contains("| Punti: 15 | Level:1 | Record: 0 | speed 1.5 |", Start(null, "speed 1.5", "button LoadNextSceneNew", "hit Block2"));
        // The button's load happens at the end of its frame, so the empty line runs the menu's
        // Start and Update before the speed is read.
        Assert.EndsWith("| speed 1", Type("button LoadStartScene", ""));
    }

    /// <summary>
    /// The empty line lets the demo scene run its Start and Update before the status is read.
    /// </summary>
    [Fact]
    public void DemoGameStatusCopyPutsTheSpeedBackToOne() =>
        Assert.Contains("| speed 1 |", Start(null, "speed 1.5", "button DemoOn", ""));

    [Fact]
    public void DemoPaddleFollowsTheBallAndTheLastBlockEndsIt()
    {
        Start(null, "button DemoOn", "click");
        // Moved by hand, since nothing moves a body; with the mouse at 960, which gives 8 in a
        // normal game, the paddle goes to the ball's 5.
        GameObject.Find("Ball").transform.position = new Vector3(5f, 3f, 0f);
        Assert.StartsWith("scene 1 |", Type("mouse 960"));
        Assert.Contains("| paddle 5 |", Program.Status());
        // Clearing the demo's blocks leads to scene 6.
        Assert.StartsWith("scene 6 |", Type("hit Block2", "hit Block1", "hit Block1", "hit Block1"));
    }

    [Fact]
    public void BackToTheMenuStartsFromZeroWithoutDemo()
    {
        // Block2 scores 10 in the demo, yet the menu shows 0.
        Assert.StartsWith("scene 0 | Punti: 0 |", Start(null, "button DemoOn", "hit Block2", "button LoadStartScene", ""));
        Assert.Contains("| paddle 0 |", Type("button LoadNextSceneNew", "mouse 0"));
    }

    [Fact]
    public void QuitButtonAndEscapeQuit()
    {
        int quits = 0;
        Action count = () => quits++;
        // Main's handler is not installed here, so only this counter sees the event; removing it
        // keeps later tests uncounted.
        Application.quitting += count;
        Start(null, "button QuitGame", "button LoadNextSceneNew", "escape");
        Application.quitting -= count;
        // QuitGame and escape quit once each; the play button between them does not.
        Assert.Equal(2, quits);
    }
}
