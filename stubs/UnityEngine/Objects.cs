// Stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>The first component of type T on an active object, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
            return null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = Attach(new Transform());
            transform.SetParent(parent);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public bool CompareTag(string t) => tag == t;

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds a component; a RectTransform takes the place of the plain transform.</summary>
        public Component AddComponent(Type type)
        {
            Component c = Attach((Component)Activator.CreateInstance(type));
            if (c is Transform t)
            {
                t.SetParent(transform.parent);
                transform.SetParent(null);
                components.Remove(transform);
                transform = t;
            }
            return c;
        }

        T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string t) =>
            Engine.objects.Where(o => o.activeInHierarchy && o.tag == t).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);

        /// <summary>Calls the named method of this script after the delay, in scaled time.</summary>
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: moving a parent leaves its children where they are, unlike
        /// Unity, where a child's position follows its parent.
        /// </summary>
        public Vector3 position;
        /// <summary>Euler angles in degrees; Rotate adds to them.</summary>
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// Angles are added as given, with no wrapping, unlike Unity, whose eulerAngles read back
        /// between 0 and 360.
        /// </summary>
        public void Rotate(Vector3 axis, float angle) => eulerAngles += axis * angle;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        /// <summary>
        /// Only the height is filled, straight from sizeDelta.y; Unity works the whole rect out
        /// from the anchors as well, so width and position are not always zero there.
        /// </summary>
        public Rect rect => new Rect { height = sizeDelta.y };
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material { get; } = new Material();
    }

    /// <summary>An axis-aligned box around transform.position, a unit cube unless sized.</summary>
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public enum ForceMode { Impulse }

    /// <summary>No gravity: MovePosition sets the position, AddForce only records a velocity.</summary>
    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public Vector3 velocity;

        public void MovePosition(Vector3 p) => transform.position = p;

        /// <summary>
        /// The mode is ignored and the force is added to velocity whole, which matches Unity's
        /// Impulse only for a mass of 1.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
        internal Collision(GameObject other) => gameObject = other;
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    /// <summary>A device stand-in: a sound that plays is one line naming its clip.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Sound(clip);
        }

        public void Pause() => isPlaying = false;

        public void PlayOneShot(AudioClip c) => Sound(c);

        void Sound(AudioClip c)
        {
            if (!mute) Engine.output.WriteLine("sound: " + c?.name);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.output.WriteLine("log: " + message);
    }

    public static class Application
    {
        public static bool quitRequested { get; internal set; }
        public static void Quit() => quitRequested = true;
    }

    /// <summary>A fixed 1/60 s frame, times timeScale; time adds it up.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
