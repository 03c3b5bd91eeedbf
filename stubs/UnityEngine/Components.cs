// Stand-in for the Unity engine's camera, animator, audio and sprite components, and for Time, Input,
// PlayerPrefs and Application. No clip plays and nothing is drawn or heard: each keeps the state the
// game's scripts set and read, and the host sets what the engine's data would (input, sprites).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An orthographic camera of size 5 on a 16:9 screen of 1920 x 1080 pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        public float nearClipPlane = 0.3f;

        /// <summary>The camera of the object tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 v) => ViewportToWorldPoint(new Vector3(v.x / 1920f, v.y / 1080f, v.z));
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }

    /// <summary>Keeps its parameters and the state last played; no animation runs.</summary>
    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        [NonSerialized] string state = "";
        public float speed = 1;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetTrigger(string name) => parameters[name] = true;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
    }

    public class AudioClip : Object { }

    /// <summary>Records the clips it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float volumeValue = 1;
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
        public bool isPlaying { get; private set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp(value, 0, 1); }

        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void Play()
        {
            played.Add(clip);
            isPlaying = true;
        }
        public void Stop() => isPlaying = false;

        /// <summary>Turning the source off stops it.</summary>
        public override bool enabled
        {
            get => base.enabled;
            set
            {
                base.enabled = value;
                if (!value) isPlaying = false;
            }
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class SpriteMask : Behaviour
    {
        public Sprite sprite;
    }

    public static class Time
    {
        internal static double timeValue, unscaledTimeValue;
        internal static int frameCount;
        public static float deltaTime { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            timeValue += deltaTime;
            unscaledTimeValue += step;
            frameCount++;
        }

        internal static void Reset()
        {
            timeValue = unscaledTimeValue = 0;
            frameCount = 0;
            deltaTime = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode { None, Space, A, D }

    /// <summary>Input as the host gives it: axes, keys pressed or released for the next frame (and
    /// held until released), and the pointer position in screen pixels.</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), held = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static void SetAxisRaw(string axisName, float value) => axes[axisName] = value;
        public static void PressKey(KeyCode key)
        {
            down.Add(key);
            held.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            up.Add(key);
            held.Remove(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Settings kept for the run; a missing key reads as 0.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Application
    {
        /// <summary>The save folder that the host chose in Engine.Reset.</summary>
        public static string persistentDataPath { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>A load ends the current scene's objects at the end of the frame and makes the named
    /// scene the active one; the host then makes that scene's objects.</summary>
    public static class SceneManager
    {
        static string active = "", pending;

        public static Scene GetActiveScene() => new Scene { name = active };
        public static void LoadScene(string sceneName) => pending = sceneName;
        public static void LoadSceneAsync(string sceneName) => pending = sceneName;

        internal static void FinishLoad()
        {
            if (pending == null) return;
            Engine.Unload();
            active = pending;
            pending = null;
        }

        internal static void Reset(string sceneName)
        {
            active = sceneName;
            pending = null;
        }
    }
}
