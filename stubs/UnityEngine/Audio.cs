// Stand-in for the Unity engine (not Unity's code): audio sources whose speaker is the host's
// output, a mixer of exposed values, Resources read beside the program, and PlayerPrefs kept in a
// plain text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        /// <summary>Host side: a blank clip with a name and a length in seconds.</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float playingUntil;

        public bool isPlaying => Time.unscaledTime < playingUntil;

        public void Play()
        {
            if (clip == null) return;
            playingUntil = Time.unscaledTime + clip.length;
            Engine.Output("Sound: " + clip.name);
        }

        public void Stop() => playingUntil = 0f;

        public void PlayOneShot(AudioClip oneShot)
        {
            playingUntil = Mathf.Max(playingUntil, Time.unscaledTime + oneShot.length);
            Engine.Output("Sound: " + oneShot.name);
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/name.* beside the program; a .mixer file gives an AudioMixer.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file != null && file.EndsWith(".mixer") ? new AudioMixer(path, File.ReadAllLines(file)) : null;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>The environment variable that points the prefs file elsewhere.</summary>
        public const string FileVariable = "GAME_PLAYERPREFS";
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string FilePath => Environment.GetEnvironmentVariable(FileVariable) ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string[] parts in File.ReadAllLines(FilePath).Select(l => l.Split(' ')).Where(p => p.Length == 3))
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        private static void Set(string key, object value)
        {
            values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => FormattableString.Invariant($"{p.Key} {(p.Value is int ? "int" : "float")} {p.Value}")));
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> exposed = new Dictionary<string, float>();

        /// <summary>Reads one exposed parameter a line, with its start value.</summary>
        internal AudioMixer(string name, IEnumerable<string> lines)
        {
            this.name = name;
            foreach (string[] parts in lines.Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(p => p.Length == 2))
                exposed[parts[0]] = float.Parse(parts[1], CultureInfo.InvariantCulture);
        }

        public bool SetFloat(string name, float value)
        {
            if (!exposed.ContainsKey(name)) return false;
            exposed[name] = value;
            Engine.Output(FormattableString.Invariant($"Mixer: {name} = {value}"));
            return true;
        }
    }
}
