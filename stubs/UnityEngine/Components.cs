// Stand-in for UnityEngine's built-in components that only keep state here: renderers, Camera, Light,
// Animator/Animation, ParticleSystem, AudioSource, TextMesh, Canvas, CanvasGroup, Skybox; and the
// inspector attributes. They draw nothing and play nothing; an AudioSource knows what it plays.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh mesh, sharedMesh;
    }

    public class Renderer : Component
    {
        Material[] mats = { new Material((Shader)null) };
        public bool enabled = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material material { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
        public Material[] sharedMaterials { get => mats; set => mats = value ?? new Material[0]; }
        public Bounds bounds => Collider.BoxBounds(transform, Vector3.zero, Vector3.one);
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        public bool receiveShadows;
        public Rendering.ShadowCastingMode shadowCastingMode;
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool emitting = true;
        public void Clear() { }
    }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 p) => points[index] = p;
        public Vector3 GetPosition(int index) => points[index];
        public void SetPositions(Vector3[] ps) => points = (Vector3[])ps.Clone();
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>() is Camera[] all ? Array.Find(all, c => c.CompareTag("MainCamera")) : null;
        public static Camera current => main;
        public float depth, fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, aspect = 640f / 1136f;
        public bool orthographic;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public int cullingMask = -1;
        public DepthTextureMode depthTextureMode;
        public RenderTexture targetTexture;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        // A pinhole view of the screen (perspective or orthographic) from the camera's transform.
        public Ray ScreenPointToRay(Vector3 p)
        {
            float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
            if (orthographic)
            {
                Vector3 o = transform.TransformPoint(Vector3.zero) + transform.right * nx * orthographicSize * aspect + transform.up * ny * orthographicSize;
                return new Ray(o, transform.forward);
            }
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            Vector3 dir = transform.forward + transform.right * nx * t * aspect + transform.up * ny * t;
            return new Ray(transform.position, dir);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Ray r = ScreenPointToRay(p);
            if (orthographic) return r.origin + r.direction * p.z;
            return r.origin + r.direction * (p.z / Mathf.Max(1E-5f, Vector3.Dot(r.direction, transform.forward)));
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (orthographic)
                return new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f * Screen.width, (local.y / orthographicSize + 1f) * 0.5f * Screen.height, local.z);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = Mathf.Max(1E-5f, local.z);
            return new Vector3((local.x / (z * t * aspect) + 1f) * 0.5f * Screen.width, (local.y / (z * t) + 1f) * 0.5f * Screen.height, local.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 WorldToViewportPoint(Vector3 w) { Vector3 s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public void Render() { }
    }

    public enum LightType { Spot, Directional, Point }
    public enum LightShadows { None, Hard, Soft }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f, range = 10f, spotAngle = 30f;
        public LightType type = LightType.Directional;
        public LightShadows shadows;
        public Rendering.LightShadowResolution shadowResolution;
    }

    public class Skybox : Behaviour { public Material material; }

    public static class RenderSettings
    {
        public static Material skybox;
        public static bool fog;
        public static Color fogColor, ambientLight;
        public static float fogDensity, fogStartDistance, fogEndDistance;
    }

    public static class QualitySettings
    {
        public static int vSyncCount, antiAliasing;
        public static ShadowResolution shadowResolution;
    }
    public enum ShadowResolution { Low, Medium, High, VeryHigh }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Keeps the parameters and the last state played.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        public bool applyRootMotion;
        public string CurrentState { get; private set; }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => CurrentState = stateName;
        public void CrossFade(string stateName, float duration) => CurrentState = stateName;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int v) => parameters[name] = v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
    }

    public class AnimationClip : Object { public float length = 1f; }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public string Playing { get; private set; }
        public bool isPlaying => Playing != null;
        public bool Play() { Playing = clip?.name ?? ""; return true; }
        public bool Play(string animation) { Playing = animation; return true; }
        public void Stop() => Playing = null;
    }

    /// <summary>Knows whether it plays; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        bool playing;
        public bool playOnAwake = true;
        public bool isPlaying => playing;
        public bool isStopped => !playing;
        public bool isEmitting => playing;
        public bool enableEmission { get => emission.enabled; set => emission.enabled = value; }
        public Color startColor { get => main.startColor.color; set => main.startColor = value; }
        public float startSize = 1f, startSpeed = 5f, startLifetime = 5f, duration = 5f;
        public bool loop = true;
        public float time;
        public MainModule main = new MainModule();
        public EmissionModule emission = new EmissionModule();
        public int particleCount => playing ? 1 : 0;
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
        public void Pause() => playing = false;
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int count) { }
        public bool IsAlive() => playing;
        public bool IsAlive(bool withChildren) => playing;

        public class MainModule
        {
            public MinMaxGradient startColor = new MinMaxGradient(Color.white);
            public MinMaxCurve startSize = 1f, startSpeed = 5f, startLifetime = 5f;
            public float duration = 5f, simulationSpeed = 1f;
            public bool loop = true, playOnAwake = true;
        }
        public class EmissionModule { public bool enabled = true; public MinMaxCurve rateOverTime = 10f; }
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) { constant = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
    }

    /// <summary>Keeps what it plays; no sound comes out.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute, playOnAwake = true;
        public float volume = 1f, pitch = 1f, time;
        public bool isPlaying { get; private set; }
        public AudioClip LastOneShot { get; private set; }
        public void Play() { isPlaying = clip != null; time = 0f; }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => LastOneShot = c;
        public void PlayOneShot(AudioClip c, float volumeScale) => LastOneShot = c;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public class Font : Object { }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public TextAnchor anchor;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        public float planeDistance = 100f, scaleFactor = 1f;
        public bool overrideSorting, pixelPerfect;
        public int renderOrder => sortingOrder;
        public Canvas rootCanvas { get { Canvas c = this; foreach (var p in GetComponentsInParent<Canvas>()) c = p; return c; } }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename, int superSize = 1) => Debug.Log("CaptureScreenshot " + filename);
    }

    public class GUIStyle
    {
        public int fontSize;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();
        public GUIStyle() { }
        public GUIStyle(GUIStyle other) { fontSize = other.fontSize; alignment = other.alignment; }
    }
    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUILayoutOption { }
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) => false;
    }
    public static class GUI
    {
        public static Color color = Color.white;
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) => false;
    }

    // Inspector attributes: metadata only.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
    public enum LightShadowResolution { FromQualitySettings = -1, Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
