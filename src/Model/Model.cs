using System.Collections.Generic;

namespace BallController.Model
{
    public class SongData
    {
        public float bpm;
        public float duration;
    }

    public class LevelData
    {
        public List<LevelItem> levels = new List<LevelItem>();
    }

    public class LevelItem
    {
        public List<LevelSegment> levelSegments = new List<LevelSegment>();
    }

    /// <summary>
    /// A part of a level: how many plates of each difficulty, in that order.
    /// </summary>
    public class LevelSegment
    {
        public int beginCount;
        public int easyCount;
        public int midCount;
        public int hardCount;
        public int superHardCount;

        public int totalCount => beginCount + easyCount + midCount + hardCount + superHardCount;
    }
}
