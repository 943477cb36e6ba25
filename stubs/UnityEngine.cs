// Stand-in for the Unity engine (UnityEngine), which does not run here: only the members that the
// game's scripts call, and the few that the example and the tests need to play the engine's part.
// The hierarchy is plain: a child's world position is its parent's plus its local position, with
// no rotation or scale applied.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

    public class Component {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component {
    }

    public class Collider2D : Component {
    }

    public class GameObject {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        private bool active = true;
        private readonly List<Component> components = new List<Component>();

        public GameObject(string name) {
            this.name = name;
            AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public void SetActive(bool value) { active = value; }

        //Трансформ заменяется новым (например RectTransform), остальные компоненты добавляются
        public T AddComponent<T>() where T : Component, new() {
            T comp = new T();
            comp.gameObject = this;
            if (comp is Transform trs) {
                if (transform != null) {
                    components.Remove(transform);
                    trs.parent = transform.parent;
                }
                transform = trs;
            }
            components.Add(comp);
            return comp;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) {
            foreach (Component comp in components) {
                if (type.IsInstanceOfType(comp)) return comp;
            }
            return null;
        }

        public Component[] GetComponents() { return components.ToArray(); }

        //Вызов метода по имени на каждом компоненте, в том числе закрытого, как в Unity
        public void SendMessage(string methodName, object value = null) {
            // A message that no component declares does nothing here, while Unity's SendMessage by
            // default logs an error when no receiver is found.
            foreach (Component comp in components.ToArray()) {
                for (Type type = comp.GetType(); type != null; type = type.BaseType) {
                    MethodInfo method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (method == null || method.GetParameters().Length > 1) continue;
                    try {
                        method.Invoke(comp, method.GetParameters().Length == 1 ? new[] { value } : null);
                    } catch (TargetInvocationException e) {
                        ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    break;
                }
            }
        }
    }

    public class Transform : Component {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        //Смена родителя с сохранением мировой позиции
        public void SetParent(Transform newParent) {
            Vector3 world = position;
            parent = newParent;
            position = world;
        }
    }

    public class RectTransform : Transform {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Vector2 sizeDelta;
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
    }

    //Пустая картинка-заглушка с именем
    public class Sprite {
        public string name;
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip {
        public string name;
        public AudioClip(string name) { this.name = name; }
    }

    //Звук не проигрывается: имя клипа пишется в лог
    public class AudioSource : Component {
        public void PlayOneShot(AudioClip clip) { Debug.Log("sound: " + clip.name); }
    }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public Vector2 normalized {
            get {
                float len = (float)Math.Sqrt(x * x + y * y);
                return len > 0 ? new Vector2(x / len, y / len) : zero;
            }
        }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public override string ToString() { return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ")"; }
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }
        public static float Distance(Vector3 a, Vector3 b) {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() { return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ", " + Mathf.Format(z) + ")"; }
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public override string ToString() { return "RGBA(" + Mathf.Format(r) + ", " + Mathf.Format(g) + ", " + Mathf.Format(b) + ", " + Mathf.Format(a) + ")"; }
    }

    public static class Mathf {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        internal static string Format(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
    }

    public static class Random {
        private static readonly System.Random rnd = new System.Random();
        //Оба конца включены
        public static float Range(float min, float max) { return min + (float)(rnd.Next() / (double)(int.MaxValue - 1)) * (max - min); }
        //Верхний конец не включён
        public static int Range(int min, int max) { return max > min ? rnd.Next(min, max) : min; }
    }

    public static class Time {
        /// <summary>
        /// A plain field that callers set, unlike Unity, where deltaTime is a read-only property
        /// the engine updates every frame.
        /// </summary>
        public static float deltaTime;
    }

    //Хранилище в памяти
    public static class PlayerPrefs {
        private static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        public static void SetInt(string key, int value) { data[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetString(string key, string value) { data[key] = value; }
        public static string GetString(string key, string defaultValue) { return data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return data.ContainsKey(key); }
        public static void DeleteKey(string key) { data.Remove(key); }
        public static void DeleteAll() { data.Clear(); }
    }

    public static class Application {
        //Собранный плеер, не редактор
        public static bool isEditor = false;
        /// <summary>
        /// A writable field that starts null, unlike Unity's read-only Application.identifier,
        /// which holds the built app's identifier.
        /// </summary>
        public static string identifier;
        //Браузера здесь нет: адрес пишется в лог
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug {
        /// <summary>
        /// Messages go to standard output, not to Unity's Console window and player log.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class SpaceAttribute : Attribute {
        /// <summary>
        /// The height is ignored; in Unity this attribute only adds space in the Inspector.
        /// </summary>
        public SpaceAttribute(float height) { }
    }

    public class HeaderAttribute : Attribute {
        /// <summary>
        /// The text is ignored; in Unity this attribute only draws a heading in the Inspector.
        /// </summary>
        public HeaderAttribute(string header) { }
    }
}

//Пространства имён из using в SkinController и ShopController: из них ничего не вызывается
namespace UnityEngine.Rendering { }
namespace UnityEngine.Advertisements { }
