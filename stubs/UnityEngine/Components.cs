// Stand-in for UnityEngine's built-in components that only keep state here: renderers, Camera, Light,
// Animator/Animation, ParticleSystem, AudioSource, TextMesh, Canvas, CanvasGroup, Skybox; and the
// inspector attributes. They draw nothing and play nothing; an AudioSource knows what it plays.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mats = { new Material((Shader)null) };
        public bool enabled = true;
        public Material material { get => mats.Length > 0 ? mats[0] : null; set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
        /// <summary>
        /// Returns the same shared object, unlike Unity, whose material getter copies the shared
        /// material for this renderer on first use.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => mats; set => mats = value ?? new Material[0]; }
        public int sortingOrder, sortingLayerID;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }
    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Ignores whether the camera is enabled, unlike Unity, which picks the first enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>() is Camera[] all ? Array.Find(all, c => c.CompareTag("MainCamera")) : null;
        /// <summary>
        /// aspect is a fixed value here; in Unity it follows the screen or target size.
        /// </summary>
        public float depth, fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f, farClipPlane = 1000f, aspect = 640f / 1136f;
        public bool orthographic;
        public Color backgroundColor = Color.black;
        public int cullingMask = -1;
        public DepthTextureMode depthTextureMode;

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
    }

    public class Light : Behaviour
    {
        public Rendering.LightShadowResolution shadowResolution;
    }

    public class Skybox : Behaviour { public Material material; }

    public class Animator : Behaviour { }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always true and plays nothing, unlike Unity, which returns false when there is no clip
        /// of that name.
        /// </summary>
        public bool Play(string animation) => true;
    }

    /// <summary>Knows whether it plays; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public bool enableEmission { get => emission.enabled; set => emission.enabled = value; }
        public Color startColor { get => main.startColor.color; set => main.startColor = value; }
        public MainModule main = new MainModule();
        public EmissionModule emission = new EmissionModule();
        public void Play() => Play(true);
        public void Play(bool withChildren) { playing = true; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>()) p.playing = true; }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { playing = false; if (withChildren) foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }
        public void Clear() { }
        /// <summary>
        /// Only the play flag, ignoring withChildren, unlike Unity, which stays true while
        /// particles remain after Stop.
        /// </summary>
        public bool IsAlive(bool withChildren) => playing;

        public class MainModule
        {
            public MinMaxGradient startColor = new MinMaxGradient(Color.white);
        }
        public class EmissionModule { public bool enabled = true; }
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
        /// <summary>
        /// time never advances and isPlaying stays true past the clip's end, unlike Unity, which
        /// stops a non-looping clip at its end.
        /// </summary>
        public void Play() { isPlaying = clip != null; time = 0f; }
        public void PlayOneShot(AudioClip c) { }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = clip != null;
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public int fontSize;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder, sortingLayerID;
        public int renderOrder => sortingOrder;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public static class ScreenCapture
    {
        /// <summary>
        /// Only logs the name and writes no file, unlike Unity.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize = 1) => Debug.Log("CaptureScreenshot " + filename);
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }
    public class GUIStyleState { public Color textColor = Color.black; }
    public class GUILayoutOption { }
    public static class GUILayout
    {
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
    }

    // Inspector attributes: metadata only.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
}

namespace UnityEngine.Rendering
{
    public enum LightShadowResolution { FromQualitySettings = -1, Low = 0, Medium = 1, High = 2, VeryHigh = 3 }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}
