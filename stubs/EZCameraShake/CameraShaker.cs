// Stand-in for EZ Camera Shake (EZCameraShake): a CameraShaker on the camera (static Instance, set in
// Awake) keeps a list of CameraShakeInstance; each frame it moves its transform's localPosition by the
// sum of their offsets (taking back last frame's offset first, so other movement is kept) and drops
// the shakes that have faded out and may be deleted. A shake's offset is a smooth noise scaled by its
// magnitude, ScaleMagnitude and its fade (fade in, hold, fade out).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;
        public Vector3 DefaultPosInfluence = new Vector3(0.15f, 0.15f, 0.15f);
        readonly List<CameraShakeInstance> shakes = new List<CameraShakeInstance>();
        Vector3 applied;

        static CameraShaker() { Engine.OnReset += () => Instance = null; }

        void Awake() { Instance = this; }

        /// <summary>A shake that fades in, then straight out, and is removed when it has faded out.</summary>
        public CameraShakeInstance ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            var s = new CameraShakeInstance(magnitude, roughness, fadeInTime, fadeOutTime) { PositionInfluence = DefaultPosInfluence };
            shakes.Add(s);
            return s;
        }

        /// <summary>A shake that fades in and holds until told to fade out.</summary>
        public CameraShakeInstance StartShake(float magnitude, float roughness, float fadeInTime)
        {
            var s = new CameraShakeInstance(magnitude, roughness) { PositionInfluence = DefaultPosInfluence };
            s.StartFadeIn(fadeInTime);
            shakes.Add(s);
            return s;
        }

        void Update()
        {
            Vector3 offset = Vector3.zero;
            foreach (var s in shakes.ToArray())
            {
                if (s.CurrentState == CameraShakeState.Inactive && s.DeleteOnInactive) { shakes.Remove(s); continue; }
                offset += s.UpdateShake(Time.deltaTime);
            }
            transform.localPosition = transform.localPosition - applied + offset;
            applied = offset;
        }

        void OnDestroy() { if (Instance == this) Instance = null; }
    }

    public enum CameraShakeState { FadingIn, FadingOut, Sustained, Inactive }

    public class CameraShakeInstance
    {
        public float Magnitude, Roughness;
        public Vector3 PositionInfluence = Vector3.one;
        /// <summary>Multiplies the magnitude (1 = as started).</summary>
        public float ScaleMagnitude = 1f;
        /// <summary>Remove the shake from its shaker once it has faded out.</summary>
        public bool DeleteOnInactive = true;
        float fade, fadeInTime, fadeOutTime, tick;
        bool sustain;
        static int made;
        readonly float seed = (made++ % 97) * 10.3f;   // a different phase per shake, without touching Random

        public CameraShakeInstance(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            Magnitude = magnitude; Roughness = roughness;
            this.fadeInTime = fadeInTime; this.fadeOutTime = fadeOutTime;
            sustain = fadeInTime > 0f;
            fade = sustain ? 0f : 1f;
        }

        public CameraShakeInstance(float magnitude, float roughness)
        {
            Magnitude = magnitude; Roughness = roughness;
            sustain = true;
            DeleteOnInactive = false;
        }

        public void StartFadeIn(float fadeInTime)
        {
            if (fadeInTime == 0f) fade = 1f;
            this.fadeInTime = fadeInTime;
            fadeOutTime = 0f;
            sustain = true;
        }

        public void StartFadeOut(float fadeOutTime)
        {
            if (fadeOutTime == 0f) fade = 0f;
            this.fadeOutTime = fadeOutTime;
            fadeInTime = 0f;
            sustain = false;
        }

        public CameraShakeState CurrentState =>
            !sustain && fade <= 0f ? CameraShakeState.Inactive
            : !sustain ? CameraShakeState.FadingOut
            : fade < 1f ? CameraShakeState.FadingIn : CameraShakeState.Sustained;

        /// <summary>Advances the fade and returns this frame's position offset.</summary>
        public Vector3 UpdateShake(float dt)
        {
            if (sustain)
            {
                if (fade < 1f) fade = fadeInTime > 0f ? Mathf.Min(1f, fade + dt / fadeInTime) : 1f;
                else if (fadeOutTime > 0f) sustain = false;   // a one-off shake turns round at full strength
            }
            else fade = fadeOutTime > 0f ? Mathf.Max(0f, fade - dt / fadeOutTime) : 0f;

            tick += dt * Roughness * fade;
            float amp = Magnitude * ScaleMagnitude * fade;
            var n = new Vector3(Noise(tick, seed), Noise(tick, seed + 31.7f), Noise(tick, seed + 67.3f));
            return Vector3.Scale(n * amp, PositionInfluence);
        }

        // Smooth noise in about -1..1: a sum of sines at unrelated frequencies.
        static float Noise(float t, float phase)
            => (Mathf.Sin(t * 1.7f + phase) + Mathf.Sin(t * 3.1f + phase * 1.3f) * 0.5f + Mathf.Sin(t * 5.3f + phase * 0.7f) * 0.25f) / 1.75f;
    }
}
