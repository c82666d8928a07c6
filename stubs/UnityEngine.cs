// Stand-in for the Unity engine: the members called, and RunFrame, which runs a frame.
using System.Collections;
using System.Reflection;
using Q = System.Numerics.Quaternion;
using V = System.Numerics.Vector3;

namespace UnityEngine;

public class Object
{
    public string name;
    public static void DontDestroyOnLoad(Object target) { }
    public static implicit operator bool(Object exists) => exists != null;
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    /// <summary>
    /// Inactive GameObjects are searched too; Unity's overload without includeInactive skips them.
    /// </summary>
    public T GetComponentInChildren<T>() =>
        gameObject.components.OfType<T>().Concat(transform.children.Select(c => c.GetComponentInChildren<T>())).FirstOrDefault(c => c != null);
}

public class GameObject : Object
{
    internal readonly List<Component> components = new();
    public readonly Transform transform;
    public bool activeSelf = true;
    public GameObject(string name) { this.name = name; transform = AddComponent<Transform>(); }
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component
    {
        var component = Activator.CreateInstance<T>();
        component.gameObject = this;
        component.name = name;
        components.Add(component);
        (component as MonoBehaviour)?.Register();
        return component;
    }
}

public class Transform : Component, IEnumerable
{
    internal readonly List<Transform> children = new();
    private Transform parentTransform;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public IEnumerator GetEnumerator() => children.GetEnumerator();
    /// <summary>
    /// Only an exact direct-child name matches; Unity also takes slash-separated paths.
    /// </summary>
    public Transform Find(string name) => children.Find(c => c.name == name);

    public Transform parent
    {
        get => parentTransform;
        // The local pose is kept, so the world pose follows the new parent; Unity's parent setter
        // keeps the world pose instead.
        set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
    }

    private Vector3 parentPosition => parent?.position ?? Vector3.zero;
    private Quaternion parentRotation => parent?.rotation ?? Quaternion.identity;

    public Vector3 position
    {
        get => parentPosition + parentRotation * localPosition;
        set => localPosition = Quaternion.Inverse(parentRotation) * (value - parentPosition);
    }

    public Quaternion rotation
    {
        get => parentRotation * localRotation;
        set => localRotation = Quaternion.Inverse(parentRotation) * value;
    }

    public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
}

public class MonoBehaviour : Component
{
    private static readonly List<MonoBehaviour> behaviours = new();
    private static readonly List<Stack<IEnumerator>> coroutines = new();

    internal void Register()
    {
        behaviours.Add(this);
        // Awake runs here even on an inactive GameObject, and Start never does, unlike Unity.
        Send("Awake");
    }

    public void StartCoroutine(IEnumerator routine)
    {
        var stack = new Stack<IEnumerator>(new[] { routine });
        if (Step(stack))
            coroutines.Add(stack);
    }

    public static void RunFrame()
    {
        SendToActive("FixedUpdate");
        SendToActive("Update");
        foreach (var routine in coroutines.ToList())
            if (!Step(routine))
                coroutines.Remove(routine);
        SendToActive("LateUpdate");
    }

    private static bool Step(Stack<IEnumerator> routine)
    {
        while (routine.Count > 0)
        {
            if (!routine.Peek().MoveNext())
                routine.Pop();
            else if (routine.Peek().Current is IEnumerator nested)
                routine.Push(nested);
            else
                return true;
        }
        return false;
    }

    /// <summary>
    /// Only activeSelf is checked; Unity also skips disabled behaviours and objects under an
    /// inactive parent.
    /// </summary>
    private static void SendToActive(string message) => behaviours.Where(b => b.gameObject.activeSelf).ToList().ForEach(b => b.Send(message));

    private void Send(string message)
    {
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        var type = GetType();
        while (type != typeof(MonoBehaviour) && type.GetMethod(message, flags) == null)
            type = type.BaseType;
        type.GetMethod(message, flags)?.Invoke(this, null);
    }
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public static implicit operator V(Vector3 v) => new V(v.x, v.y, v.z);
    public static implicit operator Vector3(V v) => new Vector3(v.X, v.Y, v.Z);
    public static Vector3 zero => V.Zero;
    public float magnitude => ((V)this).Length();
    /// <summary>
    /// A zero vector gives NaN here; Unity returns the zero vector.
    /// </summary>
    public Vector3 normalized => V.Normalize(this);
    public static float Dot(Vector3 a, Vector3 b) => V.Dot(a, b);
    public static Vector3 operator +(Vector3 a, Vector3 b) => (V)a + (V)b;
    public static Vector3 operator -(Vector3 a, Vector3 b) => (V)a - (V)b;
    public static Vector3 operator *(Vector3 a, float d) => (V)a * d;
}

public static class Mathf
{
    public const float Rad2Deg = 180 / MathF.PI;
    public static float Atan(float f) => MathF.Atan(f);
}

public struct Quaternion(float x, float y, float z, float w)
{
    public float x = x, y = y, z = z, w = w;
    public static implicit operator Q(Quaternion q) => new Q(q.x, q.y, q.z, q.w);
    public static implicit operator Quaternion(Q q) => new Quaternion(q.X, q.Y, q.Z, q.W);
    public static Quaternion identity => Q.Identity;
    public static Quaternion Inverse(Quaternion q) => Q.Conjugate(q);
    public static Quaternion AngleAxis(float angle, Vector3 axis) => Q.CreateFromAxisAngle(axis.normalized, angle / Mathf.Rad2Deg);
    public static Quaternion FromToRotation(Vector3 from, Vector3 to) =>
        Q.Normalize(new Q(V.Cross(from, to), from.magnitude * to.magnitude + V.Dot(from, to)));
    public static Quaternion operator *(Quaternion a, Quaternion b) => (Q)a * (Q)b;
    public static Vector3 operator *(Quaternion q, Vector3 v) => V.Transform(v, q);
}
