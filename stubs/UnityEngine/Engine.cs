// A stand-in for the Unity engine: the frame loop, scenes, time, input and the cursor.
// The host registers a builder for each scene, loads one and steps frames; there is no window.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;
public static class Engine {
    public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
    public static readonly List<GameObject> Objects = new List<GameObject>();
    public static bool Stopped;
    internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
    internal static readonly List<(MonoBehaviour behaviour, string method, float due)> Invokes = new List<(MonoBehaviour, string, float)>();
    internal static string sceneToLoad;

    // the current scene's objects go, the named one is built, then Awake on each behaviour
    public static void Load(string sceneName) {
        sceneToLoad = null;
        foreach (GameObject gameObject in Objects.ToList()) {
            Object.Destroy(gameObject);
        }
        Behaviours.Clear();
        Invokes.Clear();
        Scenes[sceneName]();
        foreach (MonoBehaviour behaviour in Behaviours.ToList()) {
            behaviour.Send("Awake");
        }
    }

    // one frame: Start where not yet started, Update, the Invokes that fell due, then the input is cleared
    public static void Step(float deltaTime) {
        Time.deltaTime = deltaTime;
        Time.time += deltaTime;
        foreach (MonoBehaviour behaviour in Active().Where(b => !b.started)) {
            behaviour.started = true;
            behaviour.Send("Start");
        }
        Send("Update");
        foreach (var invoke in Invokes.Where(i => i.due <= Time.time).ToList()) {
            Invokes.Remove(invoke);
            if (!invoke.behaviour.destroyed) {
                invoke.behaviour.Send(invoke.method);
            }
        }
        Input.Axes.Clear();
        Input.Buttons.Clear();
        Input.Keys.Clear();
        if (sceneToLoad != null) {
            Load(sceneToLoad);
        }
    }

    // calls a message on every active behaviour, in the order they were added
    public static void Send(string methodName) {
        foreach (MonoBehaviour behaviour in Active()) {
            behaviour.Send(methodName);
        }
    }

    private static List<MonoBehaviour> Active() {
        return Behaviours.Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToList();
    }
}

public static class Time {
    public static float deltaTime { get; internal set; }
    internal static float time;
}

// values the host sets for one frame
public static class Input {
    public static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
    public static readonly HashSet<string> Buttons = new HashSet<string>();
    public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
    public static float GetAxis(string axisName) => Axes.GetValueOrDefault(axisName);
    public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    public static bool GetButtonDown(string buttonName) => Buttons.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => Keys.Contains(key);
}

public enum KeyCode { Space, Escape }

public enum CursorLockMode { None, Locked }

public static class Cursor {
    public static CursorLockMode lockState;
    public static bool visible = true;
}

public static class Application {
    public static void Quit() { Engine.Stopped = true; }
}

public static class Debug {
    public static void Log(object message) { Console.WriteLine(message); }
}
