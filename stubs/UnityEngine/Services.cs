// Stand-in for the Unity engine's services: Debug, Application, Resources, PlayerPrefs (kept in a file),
// JsonUtility (Unity's field rules, written and parsed by System.Text.Json), Physics2D and 2-D colliders,
// LayerMask, Ping (a real ping), WWW and AndroidJavaClass. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Always true here. Unity gives true only in development builds and the editor.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static bool developerConsoleVisible { get; set; }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e)
        {
            Host.Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { English = 10, Russian = 30, Unknown = 42 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static string companyName { get; set; } = "DefaultCompany";
        public static string productName { get; set; } = "Game";
        public static string version { get; set; } = "1.0";
        public static string bundleIdentifier { get; set; } = "com.DefaultCompany.Game";
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin-data");
        public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("OpenURL: " + url); }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            if (!Host.assets.TryGetValue(path, out var asset)) return null;
            if (type.IsInstanceOfType(asset)) return asset;
            return asset is GameObject go && typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : null;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        /// <summary>
        /// Prefs are kept as strings in one JSON file under persistentDataPath, and every Set or
        /// Delete writes the file at once. Unity writes its prefs store on Save or on quitting.
        /// </summary>
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, string>();
                return values;
            }
        }
        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0)
        {
            // A value stored by SetString that parses as an integer is returned here. Unity keeps
            // each key's type and returns the default for a key of another type.
            return Values.TryGetValue(key, out var v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i) ? i : defaultValue;
        }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return Write(obj).ToJsonString(new System.Text.Json.JsonSerializerOptions { WriteIndented = prettyPrint });
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            object obj = New(type);
            Read(JsonNode.Parse(json).AsObject(), obj);
            return obj;
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (!string.IsNullOrEmpty(json)) Read(JsonNode.Parse(json).AsObject(), objectToOverwrite);
        }

        // As Unity's serializer, a class without a parameterless constructor is made without running one.
        static object New(Type t) { return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t); }
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            var chain = new List<Type>();
            for (; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) chain.Insert(0, t);
            return chain.SelectMany(c => c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType));
        }
        static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null; }
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsValueType && t.Namespace == "UnityEngine") return true;
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && Serializable(e);
            return t != typeof(object) && !t.IsInterface && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>));
        }

        static JsonNode Write(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case Object o: return new JsonObject { ["instanceID"] = o.GetInstanceID() };
            }
            if (v.GetType().IsPrimitive) return JsonValue.Create(Convert.ToInt64(v));
            if (v is IList list) { var a = new JsonArray(); foreach (var x in list) a.Add(Write(x)); return a; }
            var obj = new JsonObject();
            foreach (var f in Fields(v.GetType()))
            {
                var fv = f.GetValue(v);
                if (fv == null && f.FieldType == typeof(string)) fv = "";
                else if (fv == null && !typeof(Object).IsAssignableFrom(f.FieldType)) fv = f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType, true);
                obj[f.Name] = Write(fv);
            }
            return obj;
        }

        static void Read(JsonObject json, object target)
        {
            foreach (var f in Fields(target.GetType()))
                if (json.TryGetPropertyValue(f.Name, out var node)) f.SetValue(target, Value(node, f.FieldType, f.GetValue(target)));
        }

        static object Value(JsonNode node, Type t, object existing)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return node.GetValue<object>().ToString();
            if (t == typeof(bool)) return node.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, node.GetValue<long>());
            if (t.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t)) return existing;
            var e = ElementType(t);
            if (e != null)
            {
                var items = node.AsArray().Select(x => Value(x, e, null)).ToList();
                if (t.IsArray) { var arr = Array.CreateInstance(e, items.Count); for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i); return arr; }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            object obj = existing ?? New(t);
            Read(node.AsObject(), obj);
            return obj;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string>();
        internal static void Reset()
        {
            names.Clear();
            names.AddRange(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" });
        }
        public int value;
        public static int NameToLayer(string layerName)
        {
            if (names.Count == 0) Reset();
            int i = names.IndexOf(layerName);
            // An unknown name is added as a new layer and its index is returned, with no limit of
            // 32. Unity's NameToLayer returns -1 for an unknown name.
            if (i < 0) { names.Add(layerName); i = names.Count - 1; }
            return i;
        }
        /// <summary>
        /// Before the first NameToLayer call the list is empty, so even built-in layers give the
        /// empty string, unlike Unity.
        /// </summary>
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] : ""; }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            return World.ActiveComponents().OfType<Collider2D>()
                .FirstOrDefault(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(point));
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal abstract bool ContainsLocal(Vector2 local);
        public bool OverlapPoint(Vector2 point)
        {
            Vector3 local = transform.InverseTransformPoint(point);
            return ContainsLocal(new Vector2(local.x, local.y) - offset);
        }
        public Bounds bounds
        {
            get
            {
                var pts = WorldOutline();
                var b = new Bounds(pts[0], Vector3.zero);
                foreach (var p in pts) b.Encapsulate(p);
                return b;
            }
        }
        internal abstract Vector3[] WorldOutline();
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override bool ContainsLocal(Vector2 p) { return Mathf.Abs(p.x) <= size.x / 2 && Mathf.Abs(p.y) <= size.y / 2; }
        internal override Vector3[] WorldOutline()
        {
            Vector2 h = size / 2;
            return new[] { new Vector2(-h.x, -h.y), new Vector2(-h.x, h.y), new Vector2(h.x, h.y), new Vector2(h.x, -h.y) }
                .Select(p => transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override bool ContainsLocal(Vector2 p) { return p.magnitude <= radius; }
        internal override Vector3[] WorldOutline()
        {
            return new[] { new Vector2(-radius, 0), new Vector2(radius, 0), new Vector2(0, -radius), new Vector2(0, radius) }
                .Select(p => transform.TransformPoint(p + offset)).ToArray();
        }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];
        internal override bool ContainsLocal(Vector2 p)
        {
            bool inside = false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if ((points[i].y > p.y) != (points[j].y > p.y) &&
                    p.x < (points[j].x - points[i].x) * (p.y - points[i].y) / (points[j].y - points[i].y) + points[i].x) inside = !inside;
            return inside;
        }
        internal override Vector3[] WorldOutline() { return points.Select(p => transform.TransformPoint(p + offset)).ToArray(); }
    }

    public sealed class Ping
    {
        readonly System.Threading.Tasks.Task<System.Net.NetworkInformation.PingReply> reply;
        public Ping(string address)
        {
            reply = new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000);
        }
        public bool isDone { get { return reply.IsCompleted; } }
        public int time
        {
            get { return reply.IsCompletedSuccessfully && reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success ? (int)reply.Result.RoundtripTime : -1; }
        }
        public void DestroyPing() { }
    }

    public class WWW : CustomYieldInstruction
    {
        /// <summary>
        /// Only logs the URL and downloads nothing. keepWaiting is false, so a yield on it resumes
        /// the next frame, and each read of texture gives a new 1 by 1 texture.
        /// </summary>
        public WWW(string url) { Debug.Log("WWW: " + url); }
        public Texture2D texture { get { return new Texture2D(1, 1); } }
        public override bool keepWaiting { get { return false; } }
    }

    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        /// <summary>
        /// Logs the call and returns default(T) without reaching Java, unlike Unity, which calls
        /// the Java method through JNI.
        /// </summary>
        public T Call<T>(string method, params object[] args) { Debug.Log("Java " + className + "." + method); return default(T); }
        public T GetStatic<T>(string field)
        {
            Debug.Log("Java " + className + "." + field);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + field) : default(T);
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T CallStatic<T>(string method, params object[] args)
        {
            // Looks for a loaded .NET type whose full name equals the Java class name and invokes
            // its public static method of that name, falling back to the logging Call. Unity calls
            // the static Java method instead.
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            var m = type?.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
            if (m == null) return Call<T>(method, args);
            return (T)m.Invoke(null, args);
        }
    }
}
