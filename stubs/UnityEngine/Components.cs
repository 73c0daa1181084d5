// Stand-in for Unity's built-in components that keep state only: AudioSource and AudioClip (time
// moves with frames), Camera, SpriteRenderer, Animator, Canvas, AudioListener.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public bool preloadAudioData { get; set; } = true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
    }

    /// <summary>No sound: playback time advances with the frames, and a clip ends at its length unless looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop, mute, playOnAwake = true, spatialize, ignoreListenerVolume;
        public float spatialBlend, minDistance = 1, maxDistance = 500, panStereo;
        public int priority = 128;
        float _time, _delay;
        bool _playing, _paused;
        int _frame;
        /// <summary>Clips given to PlayOneShot, for the host and tests to read back.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();
        public float time { get { Tick(); return _time; } set { _time = value; } }
        public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } set { if (clip != null) _time = (float)value / clip.frequency; } }
        public bool isPlaying { get { Tick(); return _playing && !_paused; } }

        void Tick()
        {
            int now = Runtime.Frame;
            if (!_playing || _paused || _frame == now) { _frame = now; return; }
            float dt = (now - _frame) * Runtime.FrameTime * pitch;
            _frame = now;
            if (_delay > 0) { float d = System.Math.Min(_delay, dt); _delay -= d; dt -= d; }
            _time += dt;
            if (clip != null && clip.length > 0 && _time >= clip.length)
            {
                if (loop) _time %= clip.length; else { _playing = false; _time = 0; }
            }
        }
        public void Play() { Tick(); _playing = true; _paused = false; _delay = 0; if (_time >= (clip?.length ?? 0)) _time = 0; }
        /// <summary>
        /// The delay argument is ignored in this stub, so playback starts at once. Unity first
        /// waits that many samples.
        /// </summary>
        public void Play(ulong delaySamples) { Play(); }
        public void PlayDelayed(float delay) { Play(); _delay = delay; }
        /// <summary>
        /// The scheduled time is ignored here and playback starts now. Unity starts the clip at
        /// that time on its audio clock.
        /// </summary>
        public void PlayScheduled(double time) { Play(); }
        /// <summary>Rewinds a playing (or paused) source; a stopped one keeps a time set before.</summary>
        public void Stop() { Tick(); if (_playing) _time = 0; _playing = false; _paused = false; }
        public void Pause() { Tick(); _paused = true; }
        public void UnPause() { Tick(); _paused = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); Runtime.Log("[SE] " + (clip == null ? "null" : clip.name)); }
        /// <summary>
        /// volumeScale is ignored in this stub, while Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
        internal override void OnCopied() { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public float fieldOfView = 60f;
        public Color backgroundColor = Color.black;
        public static Camera main
        {
            get { return Runtime.AllObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(); }
        }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, 0) * (orthographicSize * 2 / Screen.height); }
        public Vector3 WorldToScreenPoint(Vector3 p) { var d = (p - transform.position) * (Screen.height / (orthographicSize * 2)); return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, 0); }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
        public int sortingOrder;
        public string sortingLayerName = "Default";
        internal override void OnCopied() { material = new Material { color = material.color }; }
    }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size;
        public SpriteDrawMode drawMode;
        public bool flipX, flipY;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        /// <summary>Triggers set and not yet consumed, in order.</summary>
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out var v) && v is int i ? i : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) && v is float f ? f : 0; }
        /// <summary>
        /// Each call adds another entry, so a trigger set twice needs two ResetTrigger calls to
        /// clear here. In Unity a trigger is a single on/off flag per name.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void Play(string state) { parameters["\u0001state"] = state; }
        /// <summary>As in Unity, a deactivated Animator forgets its parameters and triggers.</summary>
        internal void ResetParameters() { parameters.Clear(); triggers.Clear(); }
        internal override void OnCopied() { }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }
}
