// The host's part, which Unity does for the game: registers the two scenes, loads DrivingScene and
// steps frames of 0.02 s from commands typed one a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A frame is always stepped as 0.02 s of game time, so time only moves in these steps; for
/// example, "wait 1" runs 1 / 0.02 = 50 frames.
/// </summary>
public static class Program {
    public const float FrameTime = 0.02f;
    private const string Commands = "Commands: wait S | mouse X Y | scroll V | click | key Space|Escape | answer N | show | gizmos";

    public static void Main() {
        Start();
        string line;
        // The loop ends when the input runs out, because ReadLine gives null, or when a frame
        // quits the game by setting Engine.Stopped.
        while (!Engine.Stopped && (line = Console.ReadLine()) != null) {
            Run(line);
        }
    }

    public static void Start() {
        // Stopped is cleared before the scene is built, so a host that quits and then calls Start
        // again gets a running game.
        Engine.Stopped = false;
        Scenes.Register();
        Engine.Load("DrivingScene");
    }

    public static void Run(string line) {
        // Runs of spaces collapse, so an empty or blank line gives no words; FirstOrDefault then
        // gives null, and the help text is printed.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try {
            switch (words.FirstOrDefault()) {
                case "wait":
                    // The seconds become a rounded frame count: "wait 0.5" gives 25 frames, while
                    // anything under half a frame, such as 0.005 s, rounds to 0 and steps nothing.
                    Frames((int)MathF.Round(Number(words[1]) / FrameTime));
                    break;
                case "mouse":
                    // Engine.Step clears every axis, button and key after each frame, so input
                    // lasts for exactly the one frame stepped below it.
                    Input.Axes["Mouse X"] = Number(words[1]);
                    Input.Axes["Mouse Y"] = Number(words[2]);
                    Frames(1);
                    break;
                case "scroll":
                    Input.Axes["Mouse ScrollWheel"] = Number(words[1]);
                    Frames(1);
                    break;
                case "click":
                    Input.Buttons.Add("Fire1");
                    Frames(1);
                    break;
                case "key":
                    Input.Keys.Add(Enum.Parse<KeyCode>(words[1]));
                    Frames(1);
                    break;
                case "answer":
                    Answer(int.Parse(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                case "gizmos":
                    // Only sends the message to active behaviours; no frame is stepped, so game
                    // time and input stay as they were.
                    Engine.Send("OnDrawGizmos");
                    break;
                default:
                    Console.WriteLine(Commands);
                    break;
            }
        } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
            Console.WriteLine(Commands);
        }
    }

    private static void Frames(int count) {
        // Stops early if one of the frames quits the game, so no frames run after
        // Application.Quit.
        for (int i = 0; i < count && !Engine.Stopped; i++) {
            Engine.Step(FrameTime);
        }
    }

    private static float Number(string word) {
        // The invariant culture makes "0.5" parse the same on every machine, whatever its locale's
        // decimal separator.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // clicks question box N, as the scene's buttons do, only while it is shown
    private static void Answer(int number) {
        RobotBrain robotBrain = GameObject.Find("Robot")?.GetComponent<RobotBrain>();
        // The robot is found by its object name, not its tag. Question N counts as shown only
        // while its parent QuestionBox object is active in the hierarchy, which is the layout
        // Scenes builds.
        if (robotBrain == null || number < 0 || number >= robotBrain.QuestionTexts.Length || !robotBrain.QuestionTexts[number].transform.parent.gameObject.activeInHierarchy) {
            Console.WriteLine($"There is no question {number} shown.");
            return;
        }
        // The question is asked directly, then one frame is stepped, as the other input commands
        // do.
        robotBrain.AskQuestion(number);
        Frames(1);
    }

    private static void Show() {
        // Objects come in creation order; inactive ones, and any under an inactive parent, are
        // left out.
        foreach (GameObject gameObject in Engine.Objects.Where(o => o.activeInHierarchy)) {
            // Yaw is the y Euler angle, from 0 to 360 degrees, printed with at most one decimal.
            string line = $"{gameObject.name} at {gameObject.transform.position} yaw {gameObject.transform.rotation.eulerAngles.y:0.#}";
            if (gameObject.GetComponent<Text>() is Text text) {
                line += $" text \"{text.text}\"";
            }
            if (gameObject.GetComponent<Image>() is Image image) {
                line += $" alpha {image.color.a:0.##}";
            }
            if (gameObject.GetComponent<AudioSource>() is AudioSource audio) {
                // The clip name appears only while the source is playing, that is, until its clip
                // length of game time has passed since Play.
                line += $" volume {audio.volume:0.##}" + (audio.isPlaying ? $" playing {audio.clip.name}" : "");
            }
            if (gameObject.GetComponent<Light>() is Light light) {
                line += $" range {light.range:0.##}";
            }
            if (gameObject.GetComponent<Renderer>() is Renderer renderer) {
                line += $" offset {renderer.material.mainTextureOffset}";
            }
            Console.WriteLine(line);
        }
    }
}
