// Stand-in for the Unity engine's services and built-in components (UnityEngine): PlayerPrefs kept
// in a file under Application.dataPath, Application, Debug, Input, Screen, Time, WWW, and the
// components that the scripts drive (Animation, Rigidbody, Renderer, AudioSource, ParticleSystem),
// which keep what they are told and render or simulate nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.dataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (KeyValuePair<string, JsonElement> pair in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)))
                            values[pair.Key] = pair.Value.ValueKind == JsonValueKind.Number ? (object)pair.Value.GetInt32() : pair.Value.GetString();
                    }
                }
                return values;
            }
        }

        /// <summary>Forgets what was read, so the next use reads the file again.</summary>
        internal static void Unload()
        {
            values = null;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.dataPath);
            // Rewrites the whole file on every set; Unity keeps changes in memory until
            // PlayerPrefs.Save or the application quits.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.ContainsKey(key) && Values[key] is int ? (int)Values[key] : 0; }
        public static string GetString(string key) { return Values.ContainsKey(key) ? Values[key] as string ?? "" : ""; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>Where PlayerPrefs go; the host may point it elsewhere.</summary>
        public static string dataPath = Path.Combine(Path.GetTempPath(), "BasketballData");
        /// <summary>The writable folder for saved pictures: here the same folder as dataPath.</summary>
        public static string persistentDataPath { get { return dataPath; } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool quitRequested;

        public static int loadedLevel { get; private set; }

        public static void Quit()
        {
            Debug.Log("[Application] quit");
            // Only logs and raises the flag: execution continues, where Unity would close the
            // player.
            quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("[Application] open URL " + url);
        }

        /// <summary>Destroys every root object that DontDestroyOnLoad did not keep, then builds the level.</summary>
        public static void LoadLevel(int index)
        {
            // The old scene goes and the new one is built inside this call; Unity completes level
            // loading only in a later frame.
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.keep).ToList())
                Object.Destroy(go);
            loadedLevel = index;
            if (Host.levelBuilder != null)
                Host.levelBuilder(index);
        }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the console unless the host says otherwise.</summary>
        public static Action<string> output = Console.WriteLine;

        public static void Log(object message)
        {
            output(message == null ? "Null" : message.ToString());
        }

        public static void LogError(object message)
        {
            output("Error: " + message);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        internal static KeyCode keyUp;
        internal static bool mouseDown, mouseUp;
        public static Vector3 mousePosition;

        internal static void Clear()
        {
            keyUp = KeyCode.None;
            mouseDown = mouseUp = false;
        }

        public static bool GetKeyUp(KeyCode key) { return key == keyUp; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public static class Screen
    {
        public static int width = 480;
        public static int height = 800;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public enum ForceMode
    {
        Impulse
    }

    public class AnimationState
    {
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        /// <summary>The clips played or queued, in order.</summary>
        public List<string> played { get; } = new List<string>();

        public AnimationState this[string clip]
        {
            get
            {
                // Any name gets a state here; Unity returns null for a clip the component does not
                // have.
                if (!states.ContainsKey(clip))
                    states[clip] = new AnimationState();
                return states[clip];
            }
        }

        public bool Play(string clip)
        {
            // Returns true for any name; Unity returns false when no clip has that name.
            played.Add(clip);
            return true;
        }

        public AnimationState CrossFadeQueued(string clip)
        {
            played.Add(clip);
            return this[clip];
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddTorque(float x, float y, float z, ForceMode mode)
        {
            // Ignores isKinematic and the inertia tensor and adds the values straight to
            // angularVelocity, which Unity's Impulse mode would scale by that tensor.
            angularVelocity += new Vector3(x, y, z);
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        internal byte[] png;

        public Texture2D(int width, int height)
        {
        }

        public byte[] EncodeToPNG()
        {
            // Returns the bytes given by WWW, or null for a texture built with the constructor;
            // Unity encodes the pixels.
            return png;
        }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
        }
    }

    /// <summary>Each renderer gets its own copy of the material when its object is instantiated.</summary>
    public class Renderer : Component
    {
        /// <summary>
        /// A plain field; Unity's material getter makes a per-renderer copy on first access.
        /// </summary>
        public Material material = new Material();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // Stays true once set, since no clip ever ends here.
            isPlaying = true;
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class WWWForm
    {
        internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        public void AddField(string fieldName, string value)
        {
            fields[fieldName] = value;
        }
    }

    /// <summary>
    /// Loads at once: file:// from disk, http(s) through HttpClient unless the host says there is
    /// no internet. isDone is true from the start.
    /// </summary>
    public class WWW
    {
        private readonly string url;

        public WWW(string url, WWWForm form = null)
        {
            this.url = url;
            try
            {
                bytes = Load(new Uri(url), form);
            }
            catch (Exception e)
            {
                error = e.Message;
                bytes = new byte[0];
            }
        }

        private static byte[] Load(Uri uri, WWWForm form)
        {
            if (uri.IsFile)
                return File.ReadAllBytes(uri.LocalPath);
            if (Application.internetReachability == NetworkReachability.NotReachable)
                throw new Exception("Cannot connect to destination host");
            using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri);
                if (form != null)
                    request.Content = new FormUrlEncodedContent(form.fields);
                HttpResponseMessage response = client.Send(request);
                response.EnsureSuccessStatusCode();
                return response.Content.ReadAsByteArrayAsync().Result;
            }
        }

        public bool isDone
        {
            get { return true; }
        }

        public string error { get; private set; }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public string data
        {
            get { return text; }
        }

        public Texture2D texture
        {
            get { return new Texture2D(0, 0) { name = Path.GetFileNameWithoutExtension(new Uri(url).AbsolutePath), png = bytes }; }
        }

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }
    }
}
