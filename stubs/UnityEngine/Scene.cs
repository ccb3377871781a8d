// Stand-in for the Unity engine, not the engine itself: the camera, input, rendering and sound held as
// data, saved settings, scenes, the UI widgets and the pointer event handlers the scripts use.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 800, height = 600;
    }

    /// <summary>An orthographic top-down view: it looks down -Y, screen right is +X and screen up is +Z.</summary>
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
        public float orthographicSize = 5;

        float aspect => rect.width * Screen.width / (rect.height * Screen.height);

        public Vector3 ScreenToViewportPoint(Vector3 p) =>
            new Vector3((p.x / Screen.width - rect.x) / rect.width, (p.y / Screen.height - rect.y) / rect.height, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var v = ScreenToViewportPoint(p);
            var eye = transform.position;
            return new Vector3(eye.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, eye.y - p.z, eye.z + (v.y - 0.5f) * 2 * orthographicSize);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y)), Vector3.down);

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var eye = transform.position;
            float vx = 0.5f + (w.x - eye.x) / (2 * orthographicSize * aspect), vy = 0.5f + (w.z - eye.z) / (2 * orthographicSize);
            return new Vector3((rect.x + vx * rect.width) * Screen.width, (rect.y + vy * rect.height) * Screen.height, eye.y - w.y);
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the input for the next frame; it is cleared after that frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseDown;
        public static readonly List<Touch> touches = new List<Touch>();
        /// <summary>
        /// Only button 0 can report a press in this stub, while Unity also reports the other mouse
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        internal static void Clear()
        {
            mouseDown = false;
            touches.Clear();
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Component
    {
        public Material material;
        /// <summary>
        /// Both properties give the same object here, while reading material in Unity gives the
        /// renderer its own copy.
        /// </summary>
        public Material sharedMaterial => material;
        public float startWidth, endWidth;
        public Color startColor, endColor;
        public bool useWorldSpace = true;
        Vector3[] positions = new Vector3[0];

        public int positionCount { get => positions.Length; set => System.Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, which returns null for a shader it
        /// cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        /// <summary>
        /// The shader is ignored here, while a Unity material is built from it.
        /// </summary>
        public Material(Shader shader) { }
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        /// <summary>The one clip playing.</summary>
        public AnimationClip clip;
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) => new[] { new AnimatorClipInfo { clip = clip } };
    }

    /// <summary>Plays its clip for a set length in seconds.</summary>
    public class Animation : Behaviour
    {
        public float length = 1;
        float playedAt = float.NegativeInfinity;
        public void Play() => playedAt = Time.time;
        public bool isPlaying => Time.time - playedAt < length;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute;
        public bool isPlaying { get; private set; }
        /// <summary>How many one-shot clips it has played.</summary>
        public int oneShots;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => oneShots++;
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        public static void SetFloat(string key, float value) => saved[key] = value;
        public static float GetFloat(string key) => saved.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => saved[key] = value;
        public static int GetInt(string key) => saved.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static bool HasKey(string key) => saved.ContainsKey(key);
        public static void DeleteAll() => saved.Clear();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        static int active;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        /// <summary>Destroys the loaded scene's objects; the host builds the next one.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            // The objects are destroyed and the active index changes at once, while Unity finishes
            // a scene load in the next frame and keeps objects marked not to be destroyed on load.
            GameObject.all.ToList().ForEach(g => g.Kill());
            Engine.coroutines.Clear();
            active = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
