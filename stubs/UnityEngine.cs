// Stand-in for the Unity engine (UnityEngine), a host these machines lack: only what the scripts
// and the example call. Engine runs the frames the way the host does: Awake, Start, Update, box
// contacts, OnAnimatorIK, Invoke and coroutines, then a pending scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null test in this stub; Unity's bool conversion also gives false for an object
        /// that has been destroyed.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        public static GameObject Instantiate(GameObject original, Transform parent) => Copy(original, parent);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(original, parent, map);
            // Copies every instance field, private ones included, unless it is marked
            // NonSerialized, and points references inside the copied tree at their copies. Unity
            // copies only serialized fields, so there a private field without SerializeField
            // starts at its default.
            foreach (var pair in map)
                for (var type = pair.Key.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!field.IsDefined(typeof(NonSerializedAttribute)))
                        {
                            var value = field.GetValue(pair.Key);
                            field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var mapped) ? mapped : value);
                        }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.transform.parent = parent;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
                map[component] = copy.AddComponent(component.GetType());
            foreach (var child in source.transform.children.ToList())
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        [NonSerialized] public readonly Transform transform;
        [NonSerialized] internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only sets the flag in this stub: scripts first activated this way get Awake and Start on
        /// the next Engine.Frame, whereas Unity calls Awake and OnEnable at once.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// A component added here gets Awake only at the next Engine.Frame, unlike Unity, which
        /// runs Awake at once when the object is active.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(require.type.IsInstanceOfType))
                    AddComponent(require.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Compares whole names only, with none of Unity's lookup by slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        /// <summary>
        /// Whatever the routine yields is ignored, and it resumes once on each later frame, so a
        /// WaitForSeconds waits one frame here, unlike Unity. Unity also returns a Coroutine, where
        /// this returns nothing.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
                Engine.routines.Add((routine, Engine.frameCount));
        }

        public static void print(object message) => Console.WriteLine(message);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) => this.type = type;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public Vector3 position
        {
            // World position is the parents' positions added up, without their rotation or scale,
            // unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Rotate(float x, float y, float z) => rotation = rotation * Quaternion.Euler(x, y, z);
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees, applied about z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Axis(float degrees, float ax, float ay, float az)
            {
                var half = degrees * Math.PI / 360;
                var s = (float)Math.Sin(half);
                return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
            }
            return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            var length = forward.magnitude;
            if (length == 0) return identity;
            return Euler((float)(-Math.Asin(forward.y / length) * 180 / Math.PI), (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI), 0);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = q * new Quaternion(v.x, v.y, v.z, 0) * new Quaternion(-q.x, -q.y, -q.z, q.w);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        // A fixed seed, so a typed play-through gives the same points each run.
        static readonly System.Random generator = new System.Random(1);
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1;
        /// <summary>
        /// Each frame counts as exactly fixedDeltaTime scaled by timeScale, where Unity measures
        /// the real frame time.
        /// </summary>
        public static float deltaTime => fixedDeltaTime * timeScale;
        public static float time;
    }

    /// <summary>Kept as key=value lines in a file of the working folder: read at first use, written by Save.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(line => line.Split('=', 2)).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void Save() => File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() => Values.Clear();
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public struct AnimatorStateInfo { }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state behaviours of each state, as the host sets them up.</summary>
        [NonSerialized] public readonly Dictionary<string, StateMachineBehaviour[]> states = new Dictionary<string, StateMachineBehaviour[]>();
        [NonSerialized] string state;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] readonly float[] positionWeights = new float[4], rotationWeights = new float[4];
        [NonSerialized] readonly Vector3[] positions = new Vector3[4];
        [NonSerialized] readonly Quaternion[] rotations = new Quaternion[4];

        public float lookAtWeight { get; private set; }
        public Vector3 lookAtPosition { get; private set; }

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;

        /// <summary>
        /// Calls the exit and enter behaviours at once and plays no animation; Unity switches state
        /// at the animator's next update.
        /// </summary>
        public void Play(string stateName)
        {
            foreach (var behaviour in Behaviours(state)) behaviour.OnStateExit(this, default, 0);
            state = stateName;
            foreach (var behaviour in Behaviours(state)) behaviour.OnStateEnter(this, default, 0);
        }

        StateMachineBehaviour[] Behaviours(string name) => name != null && states.TryGetValue(name, out var list) ? list : new StateMachineBehaviour[0];

        public void SetLookAtWeight(float weight) => lookAtWeight = weight;
        public void SetLookAtPosition(Vector3 position) => lookAtPosition = position;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => positionWeights[(int)goal] = value;
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => rotationWeights[(int)goal] = value;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) => positions[(int)goal] = position;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) => rotations[(int)goal] = rotation;
        public float GetIKPositionWeight(AvatarIKGoal goal) => positionWeights[(int)goal];
        public float GetIKRotationWeight(AvatarIKGoal goal) => rotationWeights[(int)goal];
        public Vector3 GetIKPosition(AvatarIKGoal goal) => positions[(int)goal];
        public Quaternion GetIKRotation(AvatarIKGoal goal) => rotations[(int)goal];
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour { }

    public class AsyncOperation { }

    /// <summary>The host's side: the loaded scene's objects and the frame that runs them.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> build;
        internal static string pending;
        internal static int frameCount;
        internal static readonly List<(MonoBehaviour behaviour, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(IEnumerator routine, int frame)> routines = new List<(IEnumerator, int)>();
        static HashSet<(GameObject, GameObject)> contacts = new HashSet<(GameObject, GameObject)>();

        public static void Load(string name)
        {
            objects.Clear();
            invokes.Clear();
            routines.Clear();
            contacts.Clear();
            scene = name;
            build?.Invoke(name);
        }

        /// <summary>Takes a built object tree out of the scene, to serve as a prefab.</summary>
        public static GameObject Prefab(GameObject root)
        {
            objects.Remove(root);
            foreach (var child in root.transform.children) Prefab(child.gameObject);
            return root;
        }

        /// <summary>Runs one frame; true when it ended by loading a scene.</summary>
        public static bool Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            for (var fresh = Live().Where(b => !b.awoken).ToList(); fresh.Count > 0; fresh = Live().Where(b => !b.awoken).ToList())
                foreach (var behaviour in fresh)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            foreach (var behaviour in Live().Where(b => b.enabled && !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var behaviour in Live().Where(b => b.started))
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) Call(behaviour, "Update");

            var touching = new HashSet<(GameObject, GameObject)>();
            // Only non-kinematic bodies are tested, by their position against other objects'
            // boxes, and only the body's scripts get OnCollisionEnter. Unity also tells the other
            // object's scripts and sends OnCollisionStay and OnCollisionExit, which never come
            // here.
            foreach (var body in objects.Where(o => o.activeInHierarchy && o.GetComponent<Rigidbody>() is { isKinematic: false }).ToList())
                foreach (var other in objects.Where(o => o != body && o.activeInHierarchy && o.GetComponent<BoxCollider>() is { enabled: true } box && Inside(body.transform.position, o.transform.position, box.size)).ToList())
                    if (touching.Add((body, other)) && !contacts.Contains((body, other)))
                        foreach (var behaviour in body.components.OfType<MonoBehaviour>())
                            Call(behaviour, "OnCollisionEnter", new Collision { gameObject = other });
            contacts = touching;

            foreach (var animated in objects.Where(o => o.activeInHierarchy && o.GetComponent<Animator>() != null).ToList())
                foreach (var behaviour in animated.components.OfType<MonoBehaviour>().Where(b => b.enabled))
                    Call(behaviour, "OnAnimatorIK", 0);

            foreach (var due in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(due);
                Call(due.behaviour, due.method);
            }
            foreach (var running in routines.Where(r => r.frame < frameCount).ToList())
                if (!running.routine.MoveNext()) routines.Remove(running);

            if (pending == null) return false;
            var name = pending;
            pending = null;
            Load(name);
            return true;
        }

        static bool Inside(Vector3 point, Vector3 centre, Vector3 size) =>
            Math.Abs(point.x - centre.x) <= size.x / 2 && Math.Abs(point.y - centre.y) <= size.y / 2 && Math.Abs(point.z - centre.z) <= size.z / 2;

        static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            var found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            found?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, found.GetParameters().Length == 0 ? null : arguments, null);
        }
    }
}
