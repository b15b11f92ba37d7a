// Stand-in for the Unity engine: only what the game and the example call. Engine holds the scene
// and its frame step.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { LeftArrow, RightArrow }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Ceil(float f) => MathF.Ceiling(f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        // The int form leaves out max; the float form can return either end.
        public static int Range(int min, int max) => rng.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * rng.Next(16777217) / 16777216f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values; in Unity these give the current window size in pixels.
        /// </summary>
        public static int width = 1920, height = 1080;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    // Set for each frame by the example.
    public static class Input
    {
        public static KeyCode? held;
        public static bool click;
        public static bool GetKey(KeyCode key) => held == key;
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = original.transform.position;
            foreach (Component component in original.components)
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        /// <summary>
        /// Removes the object at once; Unity delays destruction until after the current Update
        /// loop.
        /// </summary>
        public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string other) => tag == other;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.live().FirstOrDefault(o => o.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.live().Where(o => o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform
    {
        public Vector3 position;
        public void Translate(Vector3 by) => position = new Vector3(position.x + by.x, position.y + by.y, position.z + by.z);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Unity calls these messages by name, private or not.
        internal void Call(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
        }
    }

    // An orthographic camera of Unity's default size 5: the screen is 10 world units high.
    public class Camera : Component
    {
        /// <summary>
        /// Throws when no active object has the MainCamera tag; Unity returns null instead.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")[0].GetComponent<Camera>();

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unit = 10f / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
    }

    // A blank placeholder sprite: one unit square centred on the object.
    public class SpriteRenderer : Component
    {
        public Bounds bounds => new Bounds { size = new Vector3(1, 1, 0) };
    }

    public class AudioClip : Object
    {
    }

    // Sound is a printed line.
    public class AudioSource : Component
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"(sound: {clip.name})");
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Engine
    {
        public static List<GameObject> scene = new List<GameObject>();

        internal static IEnumerable<GameObject> live() => scene.Where(o => o.activeSelf);

        // One frame: Start before a behaviour's first Update, then Update, then the touches.
        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray())
            {
                // Objects destroyed earlier in the frame get no more calls.
                if (scene.Contains(behaviour.gameObject))
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.Call("Start");
                    }
                    behaviour.Call("Update");
                }
            }

            // Physics: objects whose sprites (all of one size) overlap touch.
            GameObject[] bodies = live().Where(o => o.GetComponent<SpriteRenderer>() != null).ToArray();
            foreach (GameObject a in bodies)
            {
                foreach (GameObject b in bodies)
                {
                    Vector3 p = a.transform.position, q = b.transform.position, size = a.GetComponent<SpriteRenderer>().bounds.size;
                    // Unity sends OnCollisionEnter2D only in the first frame of contact and only
                    // between objects with 2D colliders; this stub sends it in every frame the
                    // squares overlap, to each object's behaviours in turn.
                    if (a != b && Math.Abs(p.x - q.x) < size.x && Math.Abs(p.y - q.y) < size.y && scene.Contains(a) && scene.Contains(b))
                    {
                        foreach (MonoBehaviour behaviour in a.components.OfType<MonoBehaviour>())
                        {
                            behaviour.Call("OnCollisionEnter2D", new Collision2D { gameObject = b });
                        }
                    }
                }
            }
        }
    }
}
