// Stand-in for the Unity engine (UnityEngine), which can't run here: only the members the game's
// files call, and the engine's frame loop as one static call, MonoBehaviour.Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public class MonoBehaviour
    {
        private static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();

        public string name;
        public bool enabled = true;

        public MonoBehaviour()
        {
            live.Add(this);
        }

        /// <summary>
        /// One frame of the given seconds: Update on every enabled behaviour, found by name as the
        /// engine does, then the tweens move on.
        /// </summary>
        public static void Frame(float seconds)
        {
            foreach (MonoBehaviour behaviour in live.ToArray())
            {
                if (behaviour.enabled)
                {
                    behaviour.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        ?.Invoke(behaviour, null);
                }
            }
            DOTween.ManualUpdate(seconds);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public static Vector3 zero => new Vector3();
    }

    public static class Mathf
    {
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        /// <summary>An int from min up to, not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header) => this.header = header;
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class AudioSource : MonoBehaviour
    {
        public float volume = 1;
        public float pitch = 1;

        public void Play() => Console.WriteLine($"[sound] {name}");
    }

    /// <summary>
    /// The saved values, kept in a plain text file in the working folder: a key and a value a line.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";
        private static Dictionary<string, int> values;

        private static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadLines(file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "\t" + pair.Value));

        public static void DeleteAll() => Values.Clear();
    }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
    }
}
