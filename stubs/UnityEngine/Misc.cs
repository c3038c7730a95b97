// Stand-in for the Unity engine's smaller parts: input, camera, animator, prefs, logging and effects.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>Holds what the host set for the current frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static List<KeyCode> keys = new List<KeyCode>();
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            // Disabled cameras still count here, while Unity's main takes only an enabled camera
            // tagged MainCamera.
            get { return Array.Find(Object.FindObjectsOfType<Camera>(), c => c.tag == "MainCamera"); }
        }

        /// <summary>There is no renderer: screen x and y are world x and y.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Animator : Behaviour
    {
        /// <summary>Animation events: a trigger's clip sends a method to the object after a delay.</summary>
        public Dictionary<string, (string method, float delay)> events = new Dictionary<string, (string, float)>();
        public string lastTrigger;
        public Dictionary<string, int> integers = new Dictionary<string, int>();

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            if (events.TryGetValue(name, out var e)) Engine.later(this, Time.time + e.delay, () => Engine.send(gameObject, e.method));
        }

        public void SetInteger(string name, int value) { integers[name] = value; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host stops.</summary>
        public static bool quit;

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quit = true;
        }
    }

    /// <summary>Values in memory, loaded from and written to the file the host names.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        public static void load(string file)
        {
            path = file;
            values.Clear();
            if (file == null || !File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] kv = line.Split('\t');
                values[kv[0]] = kv[1];
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // Each set rewrites the whole file at once, while Unity keeps changes in memory until
            // Save or quit.
            if (path == null) return;
            List<string> lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "\t" + kv.Value);
            File.WriteAllLines(path, lines);
        }
    }

    public class LineRenderer : Component
    {
        public float widthMultiplier = 1f;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing here, while Unity starts emitting particles.
        /// </summary>
        public void Play() { }
    }

    public class AudioClip : Object { }
}
