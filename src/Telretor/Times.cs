using System;

namespace Telretor
{
    /// <summary>
    /// Moments in whole seconds since 1970.
    /// </summary>
    public static class Times
    {
        public static int Now() => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

        public static int Minutes(int count) => count * 60;

        public static int MinutesLeft(int time) => (time - Now()) / 60;

        /// <summary>The seconds within the minute left until time; below 0 once it has passed.</summary>
        public static int SecondsLeft(int time)
        {
            int left = time - Now();
            return left < 0 ? left : left % 60;
        }

        public static string Decorate(int value) => value.ToString("00");
    }
}
