// A stand-in for the Unity engine: vectors, rotations, colours and the math the scripts call.
using System;
using N = System.Numerics;

namespace UnityEngine;
public struct Vector2 {
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public override string ToString() => $"({x:0.##}, {y:0.##})";
}

public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal N.Vector3 N => new N.Vector3(x, y, z);
    public static Vector3 up => new Vector3(0, 1, 0);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 back => new Vector3(0, 0, -1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Quaternion {
    internal N.Quaternion q;
    internal Quaternion(N.Quaternion q) { this.q = q; }

    public static Quaternion AngleAxis(float angle, Vector3 axis) {
        return new Quaternion(N.Quaternion.CreateFromAxisAngle(N.Vector3.Normalize(axis.N), angle * MathF.PI / 180));
    }

    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
        N.Vector3 z = N.Vector3.Normalize(forward.N);
        N.Vector3 x = N.Vector3.Normalize(N.Vector3.Cross(upwards.N, z));
        N.Vector3 y = N.Vector3.Cross(z, x);
        return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
    }

    // Unity's order: roll about z, then pitch about x, then yaw about y; each in degrees 0 to 360
    public Vector3 eulerAngles {
        get {
            N.Vector3 f = N.Vector3.Transform(N.Vector3.UnitZ, q);
            N.Vector3 r = N.Vector3.Transform(N.Vector3.UnitX, q);
            N.Vector3 u = N.Vector3.Transform(N.Vector3.UnitY, q);
            return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.Y, -1, 1))), Degrees(MathF.Atan2(f.X, f.Z)), Degrees(MathF.Atan2(r.Y, u.Y)));
        }
    }

    private static float Degrees(float radians) {
        return (radians * 180 / MathF.PI + 360) % 360;
    }
}

public struct Color {
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color cyan => new Color(0, 1, 1, 1);
    public static Color red => new Color(1, 0, 0, 1);
    public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
}

public static class Mathf {
    public const float Infinity = float.PositiveInfinity;
    public static float Abs(float f) => Math.Abs(f);
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    public static float InverseLerp(float a, float b, float value) => a == b ? 0 : Clamp((value - a) / (b - a), 0, 1);
}

public static class Random {
    private static readonly System.Random rng = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
    /// <summary>
    /// NextDouble is below 1, so the maximum is never returned; Unity's float Range includes it.
    /// </summary>
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
}
