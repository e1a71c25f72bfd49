// The game's two scenes, built in code: engine scenes are not part of the project.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
    public static void Register() {
        // Builders are stored, not run; Engine.Load runs one after destroying the last scene's
        // objects, so each load, including driving again after the credits, builds a fresh scene.
        Engine.Scenes["DrivingScene"] = BuildDrivingScene;
        Engine.Scenes["Credits"] = BuildCredits;
    }

    public static void BuildDrivingScene() {
        // the canvas
        Transform canvas = Make("Canvas").transform;
        // Both look prompts start inactive and are handed to the PlayerController below.
        GameObject robotLookUI = Make("RobotLookUI", canvas, false);
        GameObject radioLookUI = Make("RadioLookUI", canvas, false);
        Text frequencyText = Make("FrequencyText", canvas).AddComponent<Text>();
        // The black square starts fully opaque (alpha 1); it goes to Cinematics, and "show" prints
        // its alpha.
        Image blackSquare = Make("BlackSquare", canvas).AddComponent<Image>();
        blackSquare.color = new Color(0, 0, 0, 1);
        // The Response text sits under an inactive ResponseBox, so it is not active in the
        // hierarchy until that box is switched on.
        Text response = Make("Response", Make("ResponseBox", canvas, false).transform).AddComponent<Text>();
        Text[] questionTexts = new Text[3];
        for (int i = 0; i < questionTexts.Length; i++) {
            // Each QuestionN text gets its own inactive QuestionBoxN as its parent. Program.Answer
            // checks text.transform.parent for the shown state, so the text must stay the box's
            // direct child.
            questionTexts[i] = Make("Question" + i, Make("QuestionBox" + i, canvas, false).transform).AddComponent<Text>();
        }

        // the story: two main stations of two events each, a prompt at the end of event 0
        GameObject gameController = Make("GameController");
        EventController events = gameController.AddComponent<EventController>();
        // Each Station takes a name, a frequency and its event series. Night FM's first series has
        // two clips, and only the second clip carries a question. Both frequencies, 120 and 150,
        // fall inside the radio's 100 to 170 range set below.
        events.Stations = new[] {
            Station("Night FM", 120,
                Series(Clip("Night FM: lights over the highway 1/2"), Clip("Night FM: lights over the highway 2/2", Ask("Did you hear that?", "Lights. I saw them too."))),
                Series(Clip("Night FM: the road is closed", Ask("What now?", "Keep driving.")))),
            Station("Road Radio", 150,
                Series(Clip("Road Radio: missing car", Ask("Is that us?", "Maybe it is."))),
                Series(Clip("Road Radio: last call", Ask("Who is calling?", "Someone who knows."))))
        };
        events.EventPrompts = new[] {
            new RobotPrompt { EventEndNumber = 0, PromptString = "They are talking about us.", ResponseAndAnswer = new[] { Ask("About us?", "About the trunk.") } }
        };
        Cinematics cinematics = gameController.AddComponent<Cinematics>();
        cinematics.BlackSquare = blackSquare;
        cinematics.FadeSpeed = 0.5f;

        // the robot beside the player, to the right
        GameObject robot = Make("Robot", position: new Vector3(1.5f, 0, 1.5f));
        // The command host looks the robot up by the name "Robot", so renaming the object breaks
        // the answer command even with this tag kept.
        robot.tag = "Robot";
        // A default sphere collider of radius 0.5 at the robot's position, which rays cast by
        // Physics.Raycast can hit.
        robot.AddComponent<SphereCollider>();
        robot.AddComponent<AudioSource>();
        RobotBrain robotBrain = robot.AddComponent<RobotBrain>();
        // The position given is in world space. After parenting, the head keeps (1.5, 0.5, 1.5),
        // which is a local offset of (0, 0.5, 0) from the robot.
        robotBrain.Head = Make("Head", robot.transform, position: new Vector3(1.5f, 0.5f, 1.5f)).transform;
        robotBrain.Response = response;
        robotBrain.QuestionTexts = questionTexts;
        // Starts as an empty array rather than null.
        robotBrain.CurrentQuestions = new RobotQuestion[0];
        robotBrain.StartingQuestions = new[] { Ask("Who are you?", "Your co-pilot."), Ask("Where are we going?", "North.") };
        robotBrain.TypeWriterSpeed = 0.05f;
        robotBrain.ResponseScreenTime = 2;
        // One-second silent clips: Sound makes 1 × 44100 samples at 44100 Hz.
        robotBrain.HeadTurnTo = Sound("HeadTurnTo", 1);
        robotBrain.HeadTurnAway = Sound("HeadTurnAway", 1);

        Make("IntroObjects").AddComponent<Animator>();
        Make("TreePool");

        GameObject player = Make("Player");
        // The camera is a child of Player and tagged MainCamera, so Camera.main finds it while it
        // is active.
        GameObject camera = Make("Camera", player.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.RobotLookUI = robotLookUI;
        playerController.RadioLookUI = radioLookUI;
        playerController.LookSpeed = 50;

        // the radio ahead and below; static and the secondary station play from the start, as on awake
        GameObject radio = Make("Radio", position: new Vector3(0, -1, 2));
        radio.tag = "Radio";
        // The radio's collider is smaller than the robot's, with a radius of 0.3 instead of the
        // default 0.5.
        radio.AddComponent<SphereCollider>().radius = 0.3f;
        RadioAdjusting radioAdjusting = radio.AddComponent<RadioAdjusting>();
        radioAdjusting.MinStationFrequency = 100;
        radioAdjusting.MaxStationFrequency = 170;
        radioAdjusting.AdjustmentSpeed = 50;
        radioAdjusting.FrequencyStationThreshold = 5;
        // The dial starts at 110, which is 10 from Night FM's 120, twice the threshold of 5.
        radioAdjusting.CurrentFrequency = 110;
        radioAdjusting.DeadAirTime = 2;
        radioAdjusting.FrequencyIndicationText = frequencyText;
        radioAdjusting.StationSounds = Make("StationSpeaker", radio.transform).AddComponent<AudioSource>();
        // Static starts at volume 0.6 on an hour-long clip (3600 s), so it keeps playing through
        // any session shorter than that.
        radioAdjusting.StaticSounds = Speaker("StaticSpeaker", radio.transform, "static", 0.6f);
        // The secondary station plays from the start, but at volume 0.
        radioAdjusting.SecondaryStations = new[] { new SecondaryStation { Frequency = 140, StationAudio = Speaker("SecondarySpeaker", radio.transform, "Jazz 140", 0) } };
        // A falling line from 1 at 0 to 0 at 1; the stub curve is linear, so evaluating 0.25 gives
        // 0.75. The light curve below rises from 1 to 2 instead.
        radioAdjusting.RadioVolumeCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
        radioAdjusting.RadioStaticLight = Make("StaticLight", radio.transform).AddComponent<Light>();
        radioAdjusting.StaticLightCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 2));

        // the road; the tree bases and the sign are templates under an inactive object
        GameObject road = Make("Road", position: new Vector3(0, -6.5f, 0));
        road.AddComponent<Renderer>();
        // Templates is inactive, so its children are not active in the hierarchy: they get no
        // Start or Update and GameObject.Find skips them. Instantiate copies only a template's own
        // active flag and gives no parent, so its copies come out active.
        Transform templates = Make("Templates", active: false).transform;
        RoadSpawner roadSpawner = road.AddComponent<RoadSpawner>();
        // The spawner's Road field points at its own object.
        roadSpawner.Road = road;
        // Two tree templates and one sign template, each made as a child of the inactive Templates
        // object.
        roadSpawner.TreeBases = new[] { Make("Pine", templates), Make("Birch", templates) };
        roadSpawner.Signs = new[] { Make("Sign", templates) };
        roadSpawner.treeSpawnIntensity = 9;
        roadSpawner.SpawnDistance = 50;
        roadSpawner.DrivingSpeed = 0.2f;
        roadSpawner.RoadZoneWidth = 4;
        roadSpawner.TreeSpawnAreaWidth = 20;
        roadSpawner.ScaleVariation = 20;
        roadSpawner.RotationVariation = 30;
        roadSpawner.StartingPoolNum = 6;
        roadSpawner.BaseScale = 120;
        roadSpawner.SignSpawnInterval = 3;
        roadSpawner.DistanceToRoadEdge = 3;
    }

    public static void BuildCredits() {
        GameObject credits = Make("Credits");
        credits.AddComponent<Text>().text = "Thanks for driving. Space: drive again, Escape: quit";
        credits.AddComponent<CreditsControl>();
    }

    private static GameObject Make(string name, Transform parent = null, bool active = true, Vector3 position = default) {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = position;
        // Position is set first and the parent setter keeps world position, so the position
        // argument is always a world position, with or without a parent.
        gameObject.transform.parent = parent;
        // An inactive object hides every child added under it later, through activeInHierarchy.
        gameObject.SetActive(active);
        return gameObject;
    }

    // silent placeholder clips
    private static AudioClip Sound(string name, int seconds) {
        // Mono at 44100 samples per second, so the clip length comes out as the given number of
        // seconds: 3600 gives 158,760,000 samples, which still fits in an int.
        return AudioClip.Create(name, seconds * 44100, 1, 44100, false);
    }

    private static AudioSource Speaker(string name, Transform parent, string clip, float volume) {
        AudioSource speaker = Make(name, parent).AddComponent<AudioSource>();
        speaker.clip = Sound(clip, 3600);
        speaker.volume = volume;
        // Play runs while the scene is built, so the clip's length is counted from the game time
        // at load.
        speaker.Play();
        return speaker;
    }

    private static RobotQuestion Ask(string question, string answer) {
        return new RobotQuestion { Question = question, Answer = answer };
    }

    private static RadioEventClip Clip(string name, params RobotQuestion[] questions) {
        // Every event clip is three seconds of silence.
        return new RadioEventClip { ClipToPlay = Sound(name, 3), Questions = questions };
    }

    private static EventClips Series(params RadioEventClip[] clips) {
        return new EventClips { EventClipSeries = clips };
    }

    private static RadioStation Station(string name, float frequency, params EventClips[] eventClips) {
        return new RadioStation { StationName = name, Frequency = frequency, EventClips = eventClips };
    }
}
