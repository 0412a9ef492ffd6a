// Stand-in for the game engine's API: values, time, logging, settings, input, files and sound.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Debug.Log: Writes to standard error, where Unity logs to its console and player log.
    /// </summary>
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 one { get { return new Vector2(1, 1); } }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color(float r, float g, float b) : this(r, g, b, 1)
        {
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }

        public static Color operator +(Color x, Color y) { return new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a); }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class Mathf
    {
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }

        public static bool Approximately(float a, float b)
        {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8);
        }
    }

    // Follows the real clock: the game's timers compare against the wall clock and the server.
    public static class Time
    {
        public static float time { get { return Engine.s_frameStart; } }
        public static float deltaTime { get { return Engine.s_deltaTime; } }
        public static float realtimeSinceStartup { get { return (float)Engine.s_clock.Elapsed.TotalSeconds; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("ERROR: " + message);
        }
    }

    public enum RuntimePlatform
    {
        Android
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        French,
        German,
        Japanese,
        Korean,
        Thai,
        Unknown
    }

    public static class Application
    {
        public static int targetFrameRate = 30;

        /// <summary>
        /// Always Android in this stub, whatever the host, where Unity reports the platform it runs
        /// on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        /// <summary>
        /// A persistent folder beside the build output, not the per-app folder Unity picks for the
        /// platform.
        /// </summary>
        public static string persistentDataPath { get { return Path.Combine(AppContext.BaseDirectory, "persistent"); } }

        public static SystemLanguage systemLanguage
        {
            get
            {
                // Only seven languages map here, so Spanish, for one, gives Unknown, where Unity
                // has a value of its own for it.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "th": return SystemLanguage.Thai;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// Logs and sets a flag rather than ending the player as Unity does.
        /// </summary>
        public static void Quit()
        {
            Console.Error.WriteLine("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Logs and records the link rather than opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.Error.WriteLine("Application.OpenURL " + url);
            Engine.OpenedURLs.Add(url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// A settable field fixed at 1920, where Unity's Screen.height is read-only and gives the
        /// real screen's height in pixels.
        /// </summary>
        public static int height = 1920;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        // A key pressed through the host is down for one frame.
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.s_keys.Contains(key);
        }
    }

    // Kept in a file under Application.persistentDataPath, written on Save and when the app ends.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> s_values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                                s_values[line.Substring(0, tab)] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                    }
                }
                return s_values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            return Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value) { Values[key] = value; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
                lines.Add(pair.Key + "\t" + Uri.EscapeDataString(pair.Value));
            File.WriteAllLines(FilePath, lines);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    // Reads Resources/<path>.xml (or .txt) beside the build output.
    public static class Resources
    {
        /// <summary>
        /// systemTypeInstance is ignored, only .xml and .txt are tried and a hit is always a
        /// TextAsset, where Unity returns an asset of the asked type.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            foreach (string extension in new string[] { ".xml", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// min and max are dropped here, where Unity keeps them in the attribute's public fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }
    }

    // No renderer: a character is half the font size wide and a line 1.2 times its height.
    public class GUIStyle
    {
        public Font font;
        public FontStyle fontStyle;
        public int fontSize;
        public TextAnchor alignment;
        public bool wordWrap;

        int Size { get { return fontSize > 0 ? fontSize : 14; } }

        public Vector2 CalcSize(GUIContent content)
        {
            int length = content.text == null ? 0 : content.text.Length;
            return new Vector2(length * Size * 0.5f, Size * 1.2f);
        }

        public float CalcHeight(GUIContent content, float width)
        {
            float line = CalcSize(content).x;
            int lines = wordWrap && width > 0 ? Math.Max(1, (int)Math.Ceiling(line / width)) : 1;
            return lines * Size * 1.2f;
        }
    }

    public class AudioClip : Object
    {
    }

    // No sound: what would play is recorded.
    public class AudioSource : Behaviour
    {
        public List<AudioClip> playedOneShots = new List<AudioClip>();
        bool m_playing;

        public bool isPlaying { get { return m_playing; } }

        /// <summary>
        /// isPlaying stays true until Stop, where Unity clears it once the clip ends.
        /// </summary>
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
        public void PlayOneShot(AudioClip clip) { playedOneShots.Add(clip); }
    }
}
