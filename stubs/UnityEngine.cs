// Stand-in for the Unity engine (namespace UnityEngine): not the engine, only the API that src/ calls,
// written from its callers so that the project's code runs outside Unity. EngineLoop is the frame loop
// that the host calls once a frame. Nothing renders: cameras and textures only hold their data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    /// <summary>
    /// As in Unity, a destroyed object compares equal to null.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        /// <summary>
        /// Naming RectTransform among the components gives the object a RectTransform as its transform.
        /// </summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)Activator.CreateInstance(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true);
            transform.gameObject = this;
            this.components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only the flag changes and Awake is checked: no OnEnable or OnDisable is sent here,
            // unlike Unity, which sends them when an object is shown or hidden.
            active = value;
            EngineLoop.Wake();
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            EngineLoop.Wake();
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Positions have no rotation or scale: a child's position is its parent's plus its local one.
    /// </summary>
    public class Transform : Component
    {
        private readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// Keeps the world position, as Unity's SetParent does by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            if (parent != null)
            {
                parent.children.Remove(this);
            }
            parent = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            position = world;
        }

        public Transform Find(string childName)
        {
            // Matches direct children by exact name only, so a path such as "a/b" finds nothing
            // here, unlike Unity, which follows it down the hierarchy.
            return children.FirstOrDefault(child => child.name == childName);
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine up to its first yield at once; the frame loop resumes it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Run(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return Run((IEnumerator)method.Invoke(this, null), methodName);
        }

        /// <summary>
        /// Stops only the routines started by this name.
        /// </summary>
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine routine in routines.Where(r => r.name == methodName))
            {
                routine.done = true;
            }
        }

        private Coroutine Run(IEnumerator body, string name)
        {
            var routine = new Coroutine { body = body, name = name };
            routines.Add(routine);
            routine.Step();
            return routine;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator body;
        internal string name;
        internal bool done;
        private object wait;
        private int frame;
        private float resumeAt;

        /// <summary>
        /// Resumes no sooner than the next frame: after a WaitForSeconds once its time has come, after
        /// an AsyncOperation once it is done.
        /// </summary>
        internal bool Ready
        {
            get
            {
                if (done || frame == EngineLoop.frameCount)
                {
                    return false;
                }
                if (wait is WaitForSeconds)
                {
                    return Time.time >= resumeAt;
                }
                var operation = wait as AsyncOperation;
                // Any other yielded value, a nested Coroutine included, resumes on the next frame
                // here, whereas Unity waits for a yielded Coroutine to finish.
                return operation == null || operation.isDone;
            }
        }

        internal void Step()
        {
            if (!body.MoveNext())
            {
                done = true;
                return;
            }
            wait = body.Current;
            frame = EngineLoop.frameCount;
            var seconds = wait as WaitForSeconds;
            if (seconds != null)
            {
                resumeAt = Time.time + seconds.seconds;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Loads here finish at once, so an operation is done when it is made.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone
        {
            get { return true; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>
    /// The host's frame loop. Each frame: Awake for components newly active, Start before a component's
    /// first frame, the coroutines, LateUpdate, then a level that Application.LoadLevel asked for. Only
    /// enabled components of active objects take part.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int frameCount;
        internal static string pendingLevel;

        /// <summary>
        /// Builds the scene of the given name when Application.LoadLevel loads it; set by the host.
        /// </summary>
        public static Action<string> SceneBuilder;

        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Wake();
            foreach (MonoBehaviour behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // Coroutines step only on enabled components of active objects. Disabling a component
            // pauses them here, while in Unity they keep running. Hiding the object keeps them for
            // later, while Unity stops them.
            foreach (MonoBehaviour behaviour in Live())
            {
                foreach (Coroutine routine in behaviour.routines.ToList().Where(r => r.Ready))
                {
                    routine.Step();
                }
                behaviour.routines.RemoveAll(r => r.done);
            }
            // Update and FixedUpdate are never sent here, unlike Unity, which calls Update each
            // frame before LateUpdate.
            foreach (MonoBehaviour behaviour in Live())
            {
                Call(behaviour, "LateUpdate");
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                // The destroyed objects get no OnDestroy here, unlike in Unity.
                Clear();
                Application.loadedLevelName = level;
                SceneBuilder(level);
            }
        }

        /// <summary>
        /// Destroys every object: the next scene starts empty.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            pendingLevel = null;
            Application.loadedLevelName = null;
        }

        internal static void Wake()
        {
            foreach (MonoBehaviour behaviour in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            }
        }

        private static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToList();
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                // An exception in a message leaves Frame and stops the host's loop, whereas Unity
                // logs it and goes on with the frame.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    /// <summary>
    /// Reads Resources/&lt;path&gt;.* under the program's folder.
    /// </summary>
    public static class Resources
    {
        public static ResourceRequest LoadAsync(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any file of that name, whatever its extension, comes back as a TextAsset of its raw
            // bytes, while Unity imports each asset by its type.
            return new ResourceRequest { asset = file == null ? null : new TextAsset { bytes = File.ReadAllBytes(file) } };
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>
        /// The level is loaded at the end of the frame: the scene is cleared and EngineLoop.SceneBuilder
        /// builds the new one.
        /// </summary>
        public static void LoadLevel(string name)
        {
            EngineLoop.pendingLevel = name;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory for the program's run.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return values.TryGetValue(key, out value) ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    /// <summary>
    /// Holds the Euler angles it was made from; the default is no rotation.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
    }

    /// <summary>
    /// Its pixels are RGBA bytes, row by row; nothing renders into them, so they stay blank.
    /// </summary>
    public class RenderTexture : Object
    {
        public static RenderTexture active;
        public readonly int width, height;
        internal readonly byte[] pixels;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        public void Release()
        {
            Array.Clear(pixels);
        }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        private readonly byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>
        /// Copies the source rectangle of the active render texture to (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture rt = RenderTexture.active;
            for (int row = 0; row < (int)source.height; row++)
            {
                Array.Copy(rt.pixels, (((int)source.y + row) * rt.width + (int)source.x) * 4, pixels, ((destY + row) * width + destX) * 4, (int)source.width * 4);
            }
        }

        /// <summary>
        /// Does nothing here because EncodeToPNG reads the pixel array directly, while Unity's
        /// Apply uploads the pixels to the graphics card.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            using (var image = Image.LoadPixelData<Rgba32>(pixels, width, height))
            using (var stream = new MemoryStream())
            {
                image.SaveAsPng(stream);
                return stream.ToArray();
            }
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetInteger(string name, int value)
        {
            integers[name] = value;
        }

        public int GetInteger(string name)
        {
            int value;
            integers.TryGetValue(name, out value);
            return value;
        }
    }

    /// <summary>
    /// No sound plays here.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void Play()
        {
        }
    }

    /// <summary>
    /// A flat projection: screen x/y are world x/y, whichever the camera.
    /// </summary>
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return new Vector2(worldPoint.x, worldPoint.y);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
