// A stand-in for the Unity engine: the components the scripts use. There is no renderer, sound or
// animation device: what would be drawn, heard or animated is printed.
using System;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;
public class Camera : Component {
    public static Camera main => Engine.Objects.Find(o => o.tag == "MainCamera" && o.activeInHierarchy)?.GetComponent<Camera>();
}

public class Light : Component {
    public float range = 10;
}

public class Material {
    public Vector2 mainTextureOffset;
}

public class Renderer : Component {
    public Material material = new Material();
}

public class Animator : Component {
    public void SetTrigger(string name) { Console.WriteLine($"{gameObject.name} animator: {name}"); }
}

// a silent placeholder with a name and a length
public class AudioClip : Object {
    public float length { get; private set; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
        return new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
}

// plays for its clip's length of game time
public class AudioSource : Component {
    public AudioClip clip;
    public float volume = 1;
    private bool playing;
    private float startTime;

    /// <summary>
    /// This stub has no loop setting: a source stops counting as playing once its clip's length of
    /// game time has passed, where Unity can loop.
    /// </summary>
    public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;

    public void Play() {
        playing = true;
        startTime = Time.time;
        Console.WriteLine($"{gameObject.name} plays {clip?.name}");
    }

    public void Pause() {
        playing = false;
        Console.WriteLine($"{gameObject.name} pauses {clip?.name}");
    }
}

public class AnimationCurve {
    private readonly Keyframe[] keys;
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    // straight lines between the keys, held flat past the ends
    public float Evaluate(float time) {
        for (int i = 1; i < keys.Length; i++) {
            if (time <= keys[i].time) {
                return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
            }
        }
        return keys[keys.Length - 1].value;
    }
}

public struct Keyframe {
    public float time, value;
    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

// a sphere at its object's position
public class SphereCollider : Component {
    public float radius = 0.5f;
}

public struct RaycastHit {
    public SphereCollider collider;
}

public static class Physics {
    // the nearest active collider on the ray
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
        hitInfo = new RaycastHit();
        float nearest = maxDistance;
        N.Vector3 along = N.Vector3.Normalize(direction.N);
        foreach (SphereCollider collider in Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<SphereCollider>()).Where(c => c != null)) {
            N.Vector3 toCentre = collider.transform.position.N - origin.N;
            float centreAlong = N.Vector3.Dot(toCentre, along);
            float offRaySquared = toCentre.LengthSquared() - centreAlong * centreAlong;
            float radiusSquared = collider.radius * collider.radius;
            if (centreAlong < 0 || offRaySquared > radiusSquared) {
                continue;
            }
            float distance = centreAlong - MathF.Sqrt(radiusSquared - offRaySquared);
            if (distance < nearest) {
                nearest = distance;
                hitInfo.collider = collider;
            }
        }
        return hitInfo.collider != null;
    }
}

public static class Gizmos {
    public static Color color;
    public static void DrawWireCube(Vector3 center, Vector3 size) { Console.WriteLine($"Gizmo {color}: wire cube at {center}, size {size}"); }
    public static void DrawRay(Vector3 from, Vector3 direction) { Console.WriteLine($"Gizmo {color}: ray from {from} along {direction}"); }
}
