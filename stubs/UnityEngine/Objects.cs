// A stand-in for the Unity engine: objects, components, behaviours and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;
public class Object {
    public string name;
    internal bool destroyed;

    public static GameObject Instantiate(GameObject original) {
        return Instantiate(original, original.transform.position, original.transform.rotation);
    }

    // copies the object, its transform and components, with no parent and the same active state
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        GameObject copy = new GameObject(original.name + "(Clone)");
        copy.tag = original.tag;
        copy.active = original.active;
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.transform.localScale = original.transform.localScale;
        // Only the object's own components are copied, shallowly, and no children, so a copied
        // Renderer shares its Material. Unity clones the whole hierarchy and calls Awake on the
        // copy, while here the copy's behaviours only get Start on the next frame.
        foreach (Component component in original.components.Skip(1)) {
            copy.Add((Component)component.MemberwiseClone());
        }
        return copy;
    }

    /// <summary>
    /// Takes effect at once and leaves children alive; Unity destroys at the end of the frame,
    /// children included.
    /// </summary>
    public static void Destroy(Object obj) {
        obj.destroyed = true;
        if (obj is GameObject gameObject) {
            Engine.Objects.Remove(gameObject);
            foreach (Component component in gameObject.components) {
                component.destroyed = true;
            }
        }
    }

    // as in Unity, a destroyed object equals null
    public static bool operator ==(Object a, Object b) {
        bool aGone = a is null || a.destroyed;
        bool bGone = b is null || b.destroyed;
        return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
}

public class GameObject : Object {
    internal List<Component> components = new List<Component>();
    internal bool active = true;
    public string tag = "Untagged";

    public GameObject(string name) {
        this.name = name;
        Add(new Transform());
        Engine.Objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public static GameObject Find(string name) {
        return Engine.Objects.Find(o => o.name == name && o.activeInHierarchy);
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() {
        T component = new T();
        Add(component);
        return component;
    }

    internal void Add(Component component) {
        component.gameObject = this;
        components.Add(component);
        if (component is MonoBehaviour behaviour) {
            behaviour.started = false;
            Engine.Behaviours.Add(behaviour);
        }
    }

    public void SetActive(bool value) { active = value; }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // itself first, then its children
    public T GetComponentInChildren<T>() {
        T found = GetComponent<T>();
        foreach (Transform child in transform.children) {
            if (found != null) {
                break;
            }
            found = child.GetComponentInChildren<T>();
        }
        return found;
    }
}

public class MonoBehaviour : Component {
    internal bool started;

    public void Invoke(string methodName, float time) {
        Engine.Invokes.Add((this, methodName, Time.time + time));
    }

    public static void print(object message) { Console.WriteLine(message); }

    // calls one of the behaviour's messages (Awake, Start, Update...), private ones too
    internal void Send(string methodName) {
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }
}

public class Transform : Component {
    private N.Vector3 localPosition;
    private N.Quaternion localRotation = N.Quaternion.Identity;
    private Transform parentTransform;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localScale = new Vector3(1, 1, 1);

    private N.Vector3 WorldPosition => parentTransform == null ? localPosition : parentTransform.WorldPosition + N.Vector3.Transform(localPosition, parentTransform.WorldRotation);
    private N.Quaternion WorldRotation => parentTransform == null ? localRotation : parentTransform.WorldRotation * localRotation;

    public Vector3 position {
        get { return new Vector3(WorldPosition); }
        set { localPosition = parentTransform == null ? value.N : N.Vector3.Transform(value.N - parentTransform.WorldPosition, N.Quaternion.Inverse(parentTransform.WorldRotation)); }
    }

    public Quaternion rotation {
        get { return new Quaternion(WorldRotation); }
        set { localRotation = parentTransform == null ? value.q : N.Quaternion.Inverse(parentTransform.WorldRotation) * value.q; }
    }

    // setting the parent keeps the world position and rotation
    public Transform parent {
        get { return parentTransform; }
        set {
            Vector3 keptPosition = position;
            Quaternion keptRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = keptPosition;
            rotation = keptRotation;
        }
    }

    public Vector3 forward => new Vector3(N.Vector3.Transform(N.Vector3.UnitZ, WorldRotation));

    // about the object's own axes
    public void Rotate(Vector3 axis, float angle) {
        localRotation *= Quaternion.AngleAxis(angle, axis).q;
    }

    // along the object's own axes, or the world's
    public void Translate(float x, float y, float z, Space relativeTo = Space.Self) {
        N.Vector3 move = new N.Vector3(x, y, z);
        if (relativeTo == Space.World) {
            position = new Vector3(WorldPosition + move);
        } else {
            localPosition += N.Vector3.Transform(move, localRotation);
        }
    }
}

public enum Space { World, Self }

public class HideInInspector : Attribute { }
