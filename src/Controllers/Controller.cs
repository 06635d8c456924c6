/*
 * Gathers the game's parts as plain objects under one MonoBehaviour, so each part can reach the
 * others through a shared controller. The field initialisers create every part, but the
 * back-links, level data, plate generator and popups start null and must be assigned before Songs,
 * Environment or the popups are used. The player's level lives in Counter and drives both the song
 * choice and the skin index.
 */
using System.Collections.Generic;
using BallController.Model;
using Telretor.Application.Entities;
using Telretor.Application.Popups;
using UnityEngine;

namespace Telretor.Application.Controllers
{
    /// <summary>
    /// The scene's hub: the game's parts reach each other through it.
    /// </summary>
    public class Controller : MonoBehaviour
    {
        public Controllers controllers = new Controllers();
        public Environment environment = new Environment();
        public Counter counter = new Counter();
        public Generator generator = new Generator();
        public Character character = new Character();
        public Control control = new Control();
        public Popups popups = new Popups();
        /// <summary>
        /// Starts as NONE, the first enum value, until something sets it.
        /// </summary>
        public State state;

        public enum State
        {
            NONE,
            FINISH
        }

        public class Controllers
        {
            public Songs songs = new Songs();
            public Challenge challenge = new Challenge();
        }

        public class Songs
        {
            public Controller controller;
            /// <summary>
            /// The level is clamped into the list's range, so level 5 with two songs gives index 1;
            /// an empty list makes the max -1, below the min of 0, and System.Math.Clamp throws
            /// ArgumentException.
            /// </summary>
            public List<SongData> list = new List<SongData>();

            /// <summary>The song of the player's level; levels past the list play the last.</summary>
            public SongData GetCurrentLevel() => list[Math.Range(controller.counter.values.level, 0, list.Count - 1)];
        }

        public class Challenge
        {
            public LevelData levelData;

            /// <summary>
            /// Returns the field as assigned, which is null until then.
            /// </summary>
            public LevelData GetLevelData() => levelData;
        }

        public class Environment
        {
            public Controller controller;
            public List<Skin> skins = new List<Skin>();
            public int index;

            /// <summary>
            /// Reads the index UpdateIndexes last wrote; before any call it is 0, the first skin.
            /// </summary>
            public Skin GetCurrentSkin() => skins[index];

            /// <summary>Each level takes the next skin, round the list.</summary>
            public void UpdateIndexes()
            {
                // Level 3 with two skins gives 3 % 2 = 1; an empty skin list throws
                // DivideByZeroException.
                index = controller.counter.values.level % skins.Count;
            }
        }

        public class Skin
        {
            public Pools plateBegin;
            public Pools plateEasy;
            public Pools plateMid;
            public Pools plateHard;
            public Pools plateFinish;
        }

        /// <summary>
        /// The player's level, from 0, and how many of its plates are passed.
        /// </summary>
        public class Counter
        {
            public Values values = new Values();
            public int progress;
            public int plates;

            /// <summary>
            /// Only the level moves; progress and plates keep their values until
            /// ResetLevelProgress.
            /// </summary>
            public void OnLevel()
            {
                values.level++;
            }

            public void ResetLevelProgress(int plates)
            {
                // Each new count starts with nothing passed, so ResetLevelProgress(12) leaves
                // progress 0 of 12.
                progress = 0;
                this.plates = plates;
            }

            public class Values
            {
                public int level;
            }
        }

        public class Generator
        {
            public Parts components = new Parts();

            public class Parts
            {
                public Generators.Plate plate;
            }
        }

        public class Character
        {
            public float gravity;
            public float velocity;
            public float startDrag;
            public float finalDrag;
            public int maxPassCount;
        }

        public class Control
        {
            public float maxRotSpeed;
            public float rotateSpeed;
        }

        public class Popups
        {
            public Currency currency = new Currency();

            public class Currency
            {
                public CurrencyPresent present;
                public CurrencyPromotion promotion;
            }
        }
    }
}
