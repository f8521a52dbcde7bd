// Stand-in for the parts of the Unity engine that a device or renderer would carry out: audio, animator, sprites,
// textures, renderers, meshes, materials, shaders, cameras, immediate-mode GUI, gizmos, Handheld, Screen, Profiler,
// and the inspector attributes. Plain data holders that log where the engine would act; not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public abstract class PropertyAttribute : Attribute { }
    public sealed class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class AudioClip : Object { }
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Marks the source as playing and logs. isPlaying then stays true, whereas in Unity it
        /// turns false when the clip ends or the source stops.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("Audio: " + name + " plays"); }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object
    {
        /// <summary>
        /// Ignores every argument and gives an empty sprite. Unity builds the sprite from the
        /// texture area, pivot and pixels per unit.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) { return new Sprite(); }
    }

    public class Renderer : Component
    {
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class MeshRenderer : Renderer
    {
        public Rendering.LightProbeUsage lightProbeUsage = Rendering.LightProbeUsage.BlendProbes;
        public Rendering.ReflectionProbeUsage reflectionProbeUsage = Rendering.ReflectionProbeUsage.BlendProbes;
    }
    public enum HideFlags { HideInHierarchy = 1 }
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Color32[] colors32 = new Color32[0];
        public int vertexCount { get { return vertices.Length; } }
    }
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }
    public class Material : Object
    {
        public Material(Shader shader) { }
        public bool SetPass(int pass) { return true; }
        public void SetColor(string name, Color value) { }
        public void SetBuffer(string name, ComputeBuffer buffer) { }
    }
    public sealed class ComputeBuffer
    {
        public ComputeBuffer(int count, int stride) { if (count <= 0) throw new ArgumentException("ComputeBuffer count must be positive"); }
        public void SetData(Array data) { }
        public void Release() { }
    }
    public enum MeshTopology { LineStrip = 4 }
    public static class Graphics
    {
        public static void DrawProcedural(MeshTopology topology, int vertexCount, int instanceCount = 1) { }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Gives the first Camera that FindObjectOfType finds, whatever its tag. Unity returns the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public static Camera current { get { return main; } }
        public float orthographicSize = 5f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }
        /// <summary>
        /// Returns the point unchanged, unlike Unity, which maps it to viewport coordinates running
        /// from 0 to 1 across the camera's view.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p) { return p; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class Font : Object
    {
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font { name = fontname }; }
    }
    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public Font font;
        public int fontSize;
        public bool wordWrap;
        public GUIStyleState normal = new GUIStyleState();
        public float lineHeight { get { return fontSize; } }
    }
    public class GUISkin { public GUIStyle button = new GUIStyle(); }
    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();
        /// True on the frame the left button is released over the button (GUI y runs down from the top of the screen).
        public static bool Button(Rect position, string text)
        {
            float x = Input.mousePosition.x, y = Screen.height - Input.mousePosition.y;
            return Input.GetMouseButtonUp(0) && x >= position.xMin && x < position.xMax && y >= position.yMin && y < position.yMax;
        }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text) { }
        /// <summary>
        /// Returns the scroll position passed in, so it never moves. Unity's changes it as the user
        /// scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
    }

    public static class Handheld
    {
        public static void Vibrate() { Host.Vibrations++; Debug.Log("Handheld.Vibrate"); }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
    public enum LightProbeUsage { Off, BlendProbes }
    public enum ReflectionProbeUsage { Off, BlendProbes }
}

namespace UnityEngine.Profiling
{
    public static class Profiler { }
}
