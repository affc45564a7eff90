// Stand-in for the Unity engine's UnityEngine module (Unity is not served by any registry): only the
// members the scripts call, with Unity's hierarchy and lifecycle played in-process for a host to drive.
using System.Collections;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Copy(source.name + "(Clone)", parent);
            if (copy.active)
            {
                copy.Play("Awake");
                copy.Play("OnEnable");
            }
            return copy as T ?? copy.GetComponent<T>();
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be passed here, because a component fails the cast, whereas
            // Unity would remove just that component. The object is also deactivated and detached
            // at once rather than at the end of the frame, and OnDestroy is never sent.
            GameObject gameObject = (GameObject)obj;
            gameObject.SetActive(false);
            gameObject.transform.SetParent(null);
            gameObject.Forget();
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        static List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            live.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (active)
            {
                Call(component, "Awake");
                Call(component, "OnEnable");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            if (value != active)
            {
                active = value;
                // OnEnable and OnDisable reach every descendant here, even those whose own flag is
                // off, while Unity skips children that stay inactive. Awake is never played on
                // activation, so a component added while its object was inactive never gets it,
                // whereas Unity calls it on first activation.
                Play(value ? "OnEnable" : "OnDisable");
            }
        }

        // Calls the method on each of this object's components, as Unity's SendMessage does.
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToList())
            {
                Call(component, methodName);
            }
        }

        public static GameObject Find(string name)
        {
            // Inactive objects are found too, while Unity's Find returns only active ones; only
            // Destroy and Resources.Put take an object out of this search.
            return live.Find(g => g.name == name);
        }

        internal void Play(string methodName)
        {
            SendMessage(methodName);
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Play(methodName);
            }
        }

        internal GameObject Copy(string copyName, Transform parent)
        {
            GameObject copy = new GameObject(copyName);
            copy.active = active;
            copy.transform.position = transform.position;
            ((RectTransform)copy.transform).rect = ((RectTransform)transform).rect;
            foreach (Component component in components.Skip(1))
            {
                copy.components.Add(component.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(child.gameObject.name, copy.transform);
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        internal void Forget()
        {
            live.Remove(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Forget();
            }
        }

        static void Call(Component component, string methodName)
        {
            for (Type type = component.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (method != null)
                {
                    method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = gameObject.components.OfType<T>().ToList();
            // Children are searched whether active or not, whereas Unity's default skips inactive
            // ones.
            foreach (Transform child in transform.children)
            {
                found.AddRange(child.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine to its end at once.
        public void StartCoroutine(IEnumerator routine)
        {
            while (routine.MoveNext())
            {
            }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public int GetSiblingIndex()
        {
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parent != null)
            {
                parent.children.Remove(this);
                parent.children.Insert(Math.Min(index, parent.children.Count), this);
            }
        }

        public Vector3 TransformPoint(float x, float y, float z)
        {
            // Only the position offset is added; the rotation and scale that Unity also applies
            // are ignored.
            return new Vector3(position.x + x, position.y + y, position.z + z);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            return new Vector3(point.x - position.x, point.y - position.y, point.z - position.z);
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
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
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float yMin
        {
            get { return y; }
        }

        public float yMax
        {
            get { return y + height; }
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Mathf
    {
        public static int Max(int a, int b)
        {
            return Math.Max(a, b);
        }

        public static float Clamp(float value, float min, float max)
        {
            return Math.Min(Math.Max(value, min), max);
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

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        // For the host: puts a prefab or asset under the path, as the editor's Resources folder would.
        public static void Put(string path, Object asset)
        {
            assets[path] = asset;
            (asset as GameObject)?.Forget();
        }

        public static Object Load(string path)
        {
            return assets.GetValueOrDefault(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            return asset as T ?? (asset as GameObject)?.GetComponent<T>();
        }
    }

    public static class Application
    {
        public static string absoluteURL = "";
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also writes public properties, which Unity's JsonUtility leaves out.
        /// </summary>
        public static string ToJson(object obj)
        {
            // As in Unity, a bare list or array gives an empty object.
            return obj is IEnumerable ? "{}" : JsonConvert.SerializeObject(obj);
        }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }
}
