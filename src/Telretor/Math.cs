namespace Telretor
{
    public static class Math
    {
        public static int Range(int value, int min, int max) => System.Math.Clamp(value, min, max);

        /// <summary>True with the given chance in percent.</summary>
        public static bool Probably(int percent) => UnityEngine.Random.Range(0, 100) < percent;
    }
}
