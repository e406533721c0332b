// A plain stand-in for the Unity engine's UnityEngine.dll, which is not rebuilt here. It holds only
// the members that src/Muvment.cs and the host in example/ call; there is no renderer or physics.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        // Makes a copy of the prefab (its tag) at the position, outside any parent
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unity clones every component and child of the original, but this stub copies only
            // the tag.
            GameObject copy = new GameObject { tag = original.tag };
            copy.transform.position = position;
            return copy;
        }

        // Takes the object out of the scene
        public static void Destroy(GameObject obj)
        {
            // Unity destroys the object after the current frame's updates. This stub only detaches
            // it from its parent at once, so it drops out of the host's scene walk but stays
            // usable.
            obj.transform.parent = null;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        public Transform transform { get; }

        public GameObject()
        {
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T>() where T : Component, new()
        {
            return new T { gameObject = this };
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Collider2D : Component
    {
    }

    // Enumerating a transform gives its children, so the host can walk the scene
    public class Transform : Component, IEnumerable<Transform>
    {
        public Vector3 position;
        /// <summary>
        /// Unity's eulerAngles reads back normalized to 0–360, so -90 is returned as 270. This
        /// plain field keeps whatever value is stored.
        /// </summary>
        public Vector3 eulerAngles;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator<Transform> GetEnumerator()
        {
            return children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        /// <summary>
        /// Unity counts vectors less than about 1e-5 apart as equal, but this stub compares
        /// exactly.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object other) => other is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();

        public static float Distance(Vector2 a, Vector2 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    // Rotations are kept as angles on the transform; only the identity is ever passed
    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        // Inclusive of both ends
        public static float Range(float minInclusive, float maxInclusive)
        {
            return (float)(minInclusive + (maxInclusive - minInclusive) * (random.Next(int.MaxValue) / (double)(int.MaxValue - 1)));
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float unscaledDeltaTime; // The frame's length, set by the host
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public enum KeyCode
    {
        Space = ' ',
        A = 'a',
        D = 'd',
        S = 's',
        W = 'w'
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(); // Pressed in this frame, set by the host

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }
}
