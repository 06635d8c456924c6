// Stand-ins for the platform services the game calls and that can't run here: Firebase remote
// config, the ad network and the device's vibration (Telretor.Platform).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Telretor.Platform
{
    public static class Firebase
    {
        /// <summary>
        /// Remote config: the value set for a key, 0 for a key never set.
        /// </summary>
        public static class Parameters
        {
            public static readonly Dictionary<string, string> values = new Dictionary<string, string>();

            public static float GetFloat(string key) =>
                values.TryGetValue(key, out string value) ? float.Parse(value, CultureInfo.InvariantCulture) : 0;

            public static int GetInt(string key) => (int)GetFloat(key);
        }
    }

    public static class Ad
    {
        public static void Hide(Type type) => Console.WriteLine($"[ad] hide {type}");

        public enum Type
        {
            SPECIAL
        }
    }

    public static class Vibration
    {
        public static void Vibrate(Style style) => Console.WriteLine($"[vibration] {style}");

        public enum Style
        {
            ONESHOT,
            CLICK,
            RINGING
        }
    }
}
