/*
 * End-to-end tests that drive the game only through Program.Start and text commands, then read its
 * console output and scene objects by name. Every test begins with Program.Start, because xUnit
 * builds a new class instance, and so runs the constructor, for each test. Play captures what one
 * batch of commands prints, and the small helpers turn object names into yaw, volume, text and
 * fade alpha. Most tests first wait out the intro with AfterIntro, since looking and tuning do
 * nothing before then. The engine's lists and Console are static, so the tests must run one at a
 * time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test for each thing the game does, each through the example's scenes and commands, then the rules they rest on.
public class GameTests {
    /// <summary>
    /// At 27.9 seconds the mouse and scroll still have no effect (see the intro test), and by 28.5
    /// they do, so tests that look or tune start from here.
    /// </summary>
    private const string AfterIntro = "wait 28.5";

    public GameTests() {
        Program.Start();
    }

    // runs the example's commands and returns what the game printed
    private static string Play(params string[] commands) {
        StringWriter output = new StringWriter();
        // Console output is redirected for the whole process, so each call returns only what its
        // own commands printed, not the output of earlier calls.
        Console.SetOut(output);
        foreach (string command in commands) {
            Program.Run(command);
        }
        return output.ToString();
    }

    /// <summary>
    /// Returns null when nothing has that name, which the Assert.Null checks rely on to show that a
    /// prompt or box was removed.
    /// </summary>
    private static GameObject Find(string name) => GameObject.Find(name);
    private static string Text(string name) => Find(name).GetComponent<Text>().text;
    private static float Volume(string name) => Find(name).GetComponent<AudioSource>().volume;
    /// <summary>
    /// Euler angles are reported in the range 0 to 360, so a turn of -89 degrees reads as 271.
    /// </summary>
    private static float Yaw(string name) => Find(name).transform.rotation.eulerAngles.y;
    /// <summary>
    /// 1 is a fully black screen and 0 is fully faded in.
    /// </summary>
    private static float Alpha => Find("BlackSquare").GetComponent<Image>().color.a;

    [Fact]
    public void IntroLocksLookingAndTuningThenFadesIn() {
        // The mouse and scroll are sent before the intro ends, so yaw stays 0 and the frequency
        // stays at its starting 110.
        string output = Play("wait 27.9", "mouse 45 0", "scroll 10");
        Assert.Contains("IntroObjects animator: Intro", output);
        Assert.Equal(0, Yaw("Player"), 1);
        Assert.Equal("110", Text("FrequencyText"));
        Assert.Equal(1, Alpha);
        Play("wait 1");
        Assert.InRange(Alpha, 0.1f, 0.9f);
        Play("wait 2");
        Assert.Equal(0, Alpha);
    }

    [Fact]
    public void MouseTurnsThePlayerAndTiltsTheCamera() {
        Play(AfterIntro, "mouse 30 -10");
        Assert.Equal(30, Yaw("Player"), 1);
        // A vertical input of -10 gives a pitch of +10, so the vertical axis is inverted.
        Assert.Equal(10, Find("Camera").transform.rotation.eulerAngles.x, 1);
    }

    [Fact]
    public void YawStaysWithinTheLimitOnBothSides() {
        Play(AfterIntro, "mouse 89 0", "mouse 5 0");
        Assert.Equal(89, Yaw("Player"), 1);
        // From the limit of 89, a turn of -178 reaches -89, which reads as 271, and the further -5
        // is clamped back to it.
        Play("mouse -178 0", "mouse -5 0");
        Assert.Equal(271, Yaw("Player"), 1);
    }

    [Fact]
    public void LookingAtTheRobotAndTheRadioShowsTheirPrompts() {
        string output = Play(AfterIntro, "mouse 45 0", "wait 1");
        Assert.NotNull(Find("RobotLookUI"));
        Assert.Contains("Robot plays HeadTurnTo", output);
        Assert.Equal(105, Yaw("Head"), 0);
        output = Play("mouse -45 -27", "wait 1");
        Assert.Null(Find("RobotLookUI"));
        Assert.NotNull(Find("RadioLookUI"));
        Assert.Contains("Robot plays HeadTurnAway", output);
        Assert.Equal(180, Yaw("Head"), 0);
    }

    [Fact]
    public void AskingTheRobotTypesItsAnswerAndClearsTheQuestions() {
        Assert.Contains("There is no question 0 shown", Play(AfterIntro, "answer 0"));
        // While the questions are shown the player cannot turn, so the -45 leaves the yaw at 45.
        Play("mouse 45 0", "click", "mouse -45 0");
        Assert.Equal(45, Yaw("Player"), 1);
        Assert.Equal("Who are you?", Text("Question0"));
        Assert.Null(Find("QuestionBox2"));
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Play("answer 0", "wait 0.5");
        Assert.Null(Find("QuestionBox0"));
        // The answer is typed out over time: after 0.5 seconds only its start is shown, and after
        // another second the whole answer is there.
        Assert.StartsWith("Yo", Text("Response"));
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Play("wait 1");
        Assert.Equal("Your co-pilot.", Text("Response"));
        Play("wait 2", "mouse -45 0", "mouse 45 0", "click");
        Assert.Null(Find("ResponseBox"));
        Assert.Null(Find("RobotLookUI"));
        Assert.Null(Find("QuestionBox0"));
    }

    [Fact]
    public void TuningSetsTheFrequencyAndTheVolumes() {
        // The frequency is 110 plus the scroll, so scrolling 12 gives 122.
        string output = Play(AfterIntro, "scroll 12");
        Assert.Equal("122", Text("FrequencyText"));
        Assert.Contains("StationSpeaker plays Night FM: lights over the highway 1/2", output);
        Assert.Equal(0.24, Volume("StaticSpeaker"), 2);
        Assert.Equal(0.6, Volume("StationSpeaker"), 2);
        Assert.Equal(1.43, Find("StaticLight").GetComponent<Light>().range, 2);
        Play("scroll 19");
        Assert.Equal(0.8, Volume("SecondarySpeaker"), 2);
    }

    [Fact]
    public void FrequencyIsClampedAtBothEndsAndRounded() {
        Play(AfterIntro, "scroll -100");
        Assert.Equal("100", Text("FrequencyText"));
        // 100 plus 0.26 gives 100.26, which is rounded to 100.3.
        Play("scroll 0.26");
        // The expected text is made with float.ToString, so it uses the current culture's decimal
        // separator.
        Assert.Equal(100.3f.ToString(), Text("FrequencyText"));
        Play("scroll 100");
        Assert.Equal("170", Text("FrequencyText"));
    }

    [Fact]
    public void TheStationsTellTheStoryEventByEvent() {
        Play(AfterIntro, "scroll 10");
        Assert.DoesNotContain("plays", Play("wait 4"));
        Assert.Contains("StationSpeaker plays Night FM: lights over the highway 2/2", Play("wait 2"));
        Assert.DoesNotContain("plays", Play("wait 3", "wait 5"));
        Play("mouse 45 0", "click");
        Assert.Equal("Did you hear that?", Text("Question0"));
        string output = Play("answer 0", "wait 4.5");
        Assert.StartsWith("They", Text("Response"));
        Assert.Contains("StationSpeaker plays Night FM: the road is closed", output);
        Play("wait 4", "scroll 30");
        Assert.Equal("120", Text("FrequencyText"));
    }

    [Fact]
    public void SwitchingStationDuringDeadAirPlaysAtOnce() {
        Play(AfterIntro, "scroll 10", "wait 3.1");
        Assert.Contains("StationSpeaker plays Road Radio: missing car", Play("scroll 30"));
    }

    [Fact]
    public void AskingAfterTheLastEventFadesToBlackAndLoadsTheCredits() {
        Play(AfterIntro, "scroll 10", "wait 9", "mouse 45 0", "click", "answer 0", "wait 9", "click", "answer 0", "wait 1");
        Assert.InRange(Alpha, 0.1f, 0.9f);
        Play("wait 5");
        Assert.NotNull(Find("Credits"));
    }

    [Fact]
    public void CreditsDriveAgainOrQuit() {
        // Loads the Credits scene directly instead of playing through the story to reach it.
        Engine.Load("Credits");
        Play("key Space");
        Assert.NotNull(Find("Player"));
        Engine.Load("Credits");
        Play("key Escape");
        Assert.True(Engine.Stopped);
    }

    [Fact]
    public void TreesAndSignsPassBesideTheRoad() {
        Play("wait 4.5");
        Assert.True(Find("Road").GetComponent<Renderer>().material.mainTextureOffset.y < 0);
        GameObject sign = Find("Sign(Clone)");
        Assert.Equal(-3, sign.transform.position.x);
        GameObject[] trees = Engine.Objects.Where(o => o.name.EndsWith("(Clone)") && o != sign && o.activeInHierarchy).ToArray();
        Assert.All(trees, tree => Assert.InRange(Math.Abs(tree.transform.position.x), 2, 10));
        Assert.Equal(3, Engine.Objects.Count(o => o.name == "Birch(Clone)"));
        GameObject nearest = trees.OrderBy(tree => tree.transform.position.z).First();
        // Invariant formatting keeps a point as the decimal separator in the command. The trees
        // move 10 units per second, so a tree at z 25 is passed after 2.6 seconds.
        Play(FormattableString.Invariant($"wait {nearest.transform.position.z / 10 + 0.1f}"));
        // Once passed, a tree is either switched off or moved back beyond z 40.
        Assert.True(!nearest.activeInHierarchy || nearest.transform.position.z > 40);
        Play("wait 4");
        Assert.True(sign == null);
        Assert.NotNull(Find("Sign(Clone)"));
        Assert.True(Engine.Objects.Count(o => o.name.EndsWith("(Clone)")) > 8);
    }

    [Fact]
    public void GizmosOutlineTheSpawnAreaTheRoadAndTheSigns() {
        string output = Play("gizmos");
        // The 20 by 50 spawn area and the 4-wide road are both centred at z 25.
        Assert.Contains("wire cube at (0, 0, 25), size (20, 10, 50)", output);
        Assert.Contains("wire cube at (0, 0, 25), size (4, 10, 50)", output);
        Assert.Contains("ray from (3, -6.5, 50)", output);
        Assert.Contains("ray from (-3, -6.5, 50)", output);
    }
}
