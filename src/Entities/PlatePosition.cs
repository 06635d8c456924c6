using System;
using UnityEngine;

namespace Telretor.Application.Entities
{
    public enum PlateType
    {
        TRACK,
        END_GAME
    }

    public enum GameMode
    {
        NONE,
        ENDLESS
    }

    /// <summary>
    /// Where and when a plate is met: its time and beat, its distance and the speed there.
    /// </summary>
    [Serializable]
    public class PlatePosition
    {
        public float time;
        public float duration;
        public float distance;
        public float speed;
        public PlateType type;
        public Vector3 position;
        public int index;
    }
}
