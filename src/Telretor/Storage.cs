using UnityEngine;

namespace Telretor
{
    /// <summary>
    /// The player's saved values; a bool is kept as the int 0 or 1.
    /// </summary>
    public static class Storage
    {
        public static int GetInt(string key) => PlayerPrefs.GetInt(key);

        public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

        public static bool GetBool(string key) => GetInt(key) == 1;

        public static void SetBool(string key, bool value) => SetInt(key, value ? 1 : 0);

        public static void Save() => PlayerPrefs.Save();
    }
}
