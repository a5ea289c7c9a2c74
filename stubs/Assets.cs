// Stand-in for the Unity engine, not Unity itself: camera, GUI, textures, sprites, sound, input, saved
// settings and resources, with only the members that the game's scripts and its console host call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Camera : Component
    {
        private static Camera mainCamera;
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // When no camera exists, this stub makes one and keeps it across scenes; in Unity,
                // main gives null when no camera is tagged MainCamera.
                if (mainCamera == null)
                {
                    GameObject gameObject = new GameObject("Main Camera");
                    Object.DontDestroyOnLoad(gameObject);
                    mainCamera = gameObject.AddComponent<Camera>();
                }
                return mainCamera;
            }
        }

        // An orthographic camera looking down z: pixels from the bottom left corner, z the distance
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float halfHeight = orthographicSize, halfWidth = orthographicSize * Screen.width / Screen.height;
            return new Vector3((position.x - eye.x) / halfWidth * Screen.width / 2 + Screen.width / 2,
                (position.y - eye.y) / halfHeight * Screen.height / 2 + Screen.height / 2, position.z - eye.z);
        }
    }

    public class GUIStyleState { public Texture2D background; }
    public class GUIStyle { public GUIStyleState normal = new GUIStyleState(); }
    public class GUISkin { public GUIStyle box = new GUIStyle(); }
    public class GUIContent { public static GUIContent none = new GUIContent(); }

    public static class GUI
    {
        public static Color color = new Color(1, 1, 1, 1);
        public static GUISkin skin = new GUISkin();
        // The boxes drawn in this frame's OnGUI calls, for the host to show
        public static readonly List<(Rect position, Texture2D background)> boxes = new List<(Rect, Texture2D)>();

        public static void Box(Rect position, GUIContent content) { boxes.Add((position, skin.box.normal.background)); }
    }

    public class Texture2D : Object
    {
        public readonly int width, height;
        private readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // y = 0 is the bottom row
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
        /// <summary>
        /// Does nothing in this stub, as the pixels are already stored; in Unity it uploads the set
        /// pixels to the GPU.
        /// </summary>
        public void Apply() { }

        internal static Texture2D FromPng(string path)
        {
            ImageResult image;
            using (FileStream stream = File.OpenRead(path))
                image = ImageResult.FromStream(stream, ColorComponents.RedGreenBlueAlpha);
            Texture2D texture = new Texture2D(image.Width, image.Height) { name = Path.GetFileNameWithoutExtension(path) };
            for (int y = 0; y < image.Height; y++)
                for (int x = 0; x < image.Width; x++)
                {
                    int i = ((image.Height - 1 - y) * image.Width + x) * 4;
                    texture.SetPixel(x, y, new Color(image.Data[i] / 255f, image.Data[i + 1] / 255f, image.Data[i + 2] / 255f, image.Data[i + 3] / 255f));
                }
            return texture;
        }
    }

    public class Sprite : Object { public Texture2D texture; }
    public class SpriteRenderer : Component { public Sprite sprite; }
    public class BoxCollider : Component { public Vector3 size; }

    public class AudioClip : Object
    {
        public float length;

        // The length is the data chunk's size over the byte rate in the fmt chunk
        internal static AudioClip FromWav(string path)
        {
            byte[] data = File.ReadAllBytes(path);
            int byteRate = 0, size = 0;
            for (int i = 12; i + 8 <= data.Length; i += 8 + BitConverter.ToInt32(data, i + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(data, i, 4);
                if (id == "fmt ")
                    byteRate = BitConverter.ToInt32(data, i + 16);
                else if (id == "data")
                    size = BitConverter.ToInt32(data, i + 4);
            }
            return new AudioClip { name = Path.GetFileNameWithoutExtension(path), length = byteRate == 0 ? 0 : (float)size / byteRate };
        }
    }

    public class AudioSource : Component
    {
        // The names of the clips started, for the host to show
        public static readonly List<string> started = new List<string>();
        public AudioClip clip;
        /// <summary>
        /// Nothing in this stub reads this flag, so the clip is never started on creation; in
        /// Unity, true makes the source play its clip when the object awakes.
        /// </summary>
        public bool playOnAwake = true;
        private bool playing;
        private double startTime;

        public bool isPlaying { get { return playing && clip != null && PlayerLoop.now < startTime + clip.length; } }

        public void Play()
        {
            if (clip == null)
                return;
            playing = true;
            startTime = PlayerLoop.now;
            started.Add(clip.name);
        }

        public void Stop() { playing = false; }
    }

    public static class Input
    {
        // Set by the host while it holds the left button
        public static bool leftButtonHeld;
        /// <summary>
        /// Only the left button, 0, can read as held here; Unity also reports the right (1) and
        /// middle (2) buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && leftButtonHeld; }
    }

    // Kept in a plain file, key and value on a line, that Save writes and the next start reads;
    // PLAYERPREFS_FILE points at another file
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        public static string path
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "tile-puzzle", "playerprefs.txt");
            }
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string value) ? value : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static float GetFloat(string key, float defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        }

        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    // Reads the Resources/ folder beside the program: .png as Texture2D or Sprite, .wav as AudioClip
    public static class Resources
    {
        private static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path)
        {
            string folder = Path.GetDirectoryName(Path.Combine(Root, path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : Asset(file, typeof(Texture2D));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Root, path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(f => Asset(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        private static Object Asset(string file, Type type)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            if (extension == ".wav")
                return AudioClip.FromWav(file);
            if (extension != ".png")
                return null;
            Texture2D texture = Texture2D.FromPng(file);
            return type == typeof(Sprite) ? new Sprite { name = texture.name, texture = texture } : texture;
        }
    }
}
