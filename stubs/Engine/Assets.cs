// Stand-in for the Unity engine: resources, art placeholders, audio, renderers, lights, cameras, input and the app's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

        /// <summary>A TextAsset from Resources/&lt;path&gt;.json or .txt beside the program, a prefab of stubs/Scenes,
        /// or a blank placeholder for art; null when the path is none of these.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            // For these four types, any path gives a blank object of the asked type in this stub,
            // never null, whereas Unity returns null for a missing asset. The blank object is
            // cached under the type name and path, so repeated loads give the same instance.
            if (type == typeof(Sprite) || type == typeof(AudioClip) || type == typeof(Material) || type == typeof(Texture))
            {
                string key = type.Name + ":" + path;
                if (!art.TryGetValue(key, out Object placeholder))
                {
                    placeholder = (Object)Activator.CreateInstance(type);
                    placeholder.name = path.Substring(path.LastIndexOf('/') + 1);
                    art[key] = placeholder;
                }
                return placeholder;
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (string ext in new[] { ".json", ".txt" })
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file))
                        return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
                }
                if (type == typeof(TextAsset))
                    return null;
            }
            return Assets.Prefab(path);
        }
    }

    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
    }

    public sealed class Sprite : Object { }
    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Color color = Color.white;
        public void SetFloat(string propertyName, float value) { values[propertyName] = value; }
        public void SetColor(string propertyName, Color value) { values[propertyName] = value; }
        public float GetFloat(string propertyName) { return values.TryGetValue(propertyName, out object v) ? (float)v : 0; }
    }

    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }

    public sealed class AudioClip : Object
    {
        /// <summary>
        /// This stub always reports Loaded, whereas in Unity the state follows the clip's actual
        /// loading.
        /// </summary>
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Here isPlaying stays true until Stop, even for a clip that does not loop, whereas Unity
        /// clears it when the clip ends. PlayOneShot plays nothing here.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip shot) { }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public sealed class Light : Behaviour
    {
        public float intensity = 1;
    }

    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// These are fixed at 1280 by 720 here, whereas Unity reports the camera's real size in
        /// pixels.
        /// </summary>
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = (2 * pos.x / pixelWidth - 1) * tan * pixelWidth / pixelHeight;
            float y = (2 * pos.y / pixelHeight - 1) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }
    }

    public enum KeyCode { None, F }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>The host presses a key: down in the next frame, held until released.</summary>
        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
            up.Add(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
        }
    }

    public static class Application
    {
        /// <summary>The folder in GAME_DATA_PATH, else a folder under the user's local application data.</summary>
        public static string persistentDataPath
        {
            // This stub reads GAME_DATA_PATH or uses a folder under local application data,
            // creating it on every read, whereas Unity gives a fixed path for each platform.
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ZombieShooter");
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }
}
