/*
 * Builds a vertical track of plates, one per Create call, timed to the current song's beat. When
 * State() allows, Create builds a PlatePosition, picks a plate from the current skin's pools by
 * how far index has moved through the level's difficulty bands, turns the plate, places it and
 * lowers the spawn point. Reset picks one of two level schemes from a remote parameter: LevelData
 * segments (ResetLevel and CreatePlate) or the per-level counts in the inspector Settings
 * (ResetLeveOld and CreatePlateOld). Both schemes set numberPlate, which marks the END_GAME plate,
 * after which index wraps to 0. Reset also copies physics and control tuning from remote
 * parameters.
 */
using UnityEngine;
using DG.Tweening;
using Telretor;
using System.Collections.Generic;
using Telretor.Application.Entities;
using Pool = Telretor.Application.Entities.Pool;
using Type = Telretor.Application.Entities.PlateType;
using Telretor.Application.Generators;
using Telretor.Application;


using BallController.Model;
using Telretor.Platform;
using Telretor.Application.Controllers;

namespace Telretor.Application.Generators
{
    public class Plate : Components
    {
        [Header("Component settings")]
        public Settings settings;

        /// <summary>
        /// Vertical gap between consecutive plates; Create lowers the spawn point by it and
        /// CreatePlatePosition derives speed from it.
        /// </summary>
        [Header("Games settings")]
        public float distance;
        /// <summary>
        /// Running start time of the next plate; CreatePlatePosition stamps it onto each position
        /// and then adds timeStep.
        /// </summary>
        [HideInInspector]
        public float totalTime;
        /// <summary>
        /// Seconds per beat, set by ResetToFirst as 60 / bpm, so 120 bpm gives 0.5 s per plate.
        /// </summary>
        [HideInInspector]
        public float timeStep;
        [HideInInspector]
        private float timeInterval;
        /// <summary>
        /// Plate count for the level; CreatePlatePosition marks the position END_GAME once index
        /// reaches it.
        /// </summary>
        public int numberPlate;
        public int levelIndex;
        [HideInInspector]
        public GameMode gameMode;
        public bool useNewLevelDesign;

        /// <summary>
        /// Plates created since the last END_GAME; Create increments it after each plate and sets
        /// it back to 0 after an END_GAME plate.
        /// </summary>
        public int index;
        protected bool decorations;
        public PlatePosition currentPosition;
        public float distanceStart = 6f;

        public float distanceMax = 10f;

        /// <summary>
        /// Lets index 0 yield the start plate only once per Reset; later index 0 plates, after an
        /// END_GAME wrap, are finish plates.
        /// </summary>
        private bool firstPlatform = true;

        private PlatePosition lastPostion;

        /// <summary>
        /// Heading of the last plate in degrees; each plate adds a signed random step, so the track
        /// turns relative to the previous plate.
        /// </summary>
        private float constructAngle = 0;

        /// <summary>
        /// Divisor applied to every count in the older scheme; both places that use it set it to 1,
        /// which leaves the counts unchanged.
        /// </summary>
        private int num;
        public int stage;

        /// <summary>
        /// Index into the current level's segment list in the newer scheme.
        /// </summary>
        private int segementCount;

        /// <summary>
        /// Value of index when the current segment began; CreatePlate subtracts it so the band
        /// thresholds restart in each segment.
        /// </summary>
        private int lastIndex = 0;

        /// <summary>
        /// Time and duration are read before totalTime advances, so time is the plate's start.
        /// Speed is one distance per beat, converted to per second: distance 6 at 120 bpm gives 6 ×
        /// 120 / 60 = 12.
        /// </summary>
        public PlatePosition CreatePlatePosition()
        {
            PlatePosition position = new PlatePosition();
            position.time = totalTime;
            position.duration = timeStep;


            timeInterval += timeStep;
            totalTime += timeStep;

            // With numberPlate 30, the plates at index 0 to 29 are tracks and the plate at index
            // 30 is END_GAME.
            if(index >= numberPlate)
            {
                position.type = PlateType.END_GAME;
            }
            else
            {
                position.type = PlateType.TRACK;
            }
            position.distance = distance;
            position.speed = position.distance * GetCurrentLevel().bpm / 60;
            lastPostion = position;
            return position;
        }

        public void SwichEndlessMode()
        {
            gameMode = GameMode.ENDLESS;
        }

        public SongData GetCurrentLevel()
        {

            return controller.controllers.songs.GetCurrentLevel();
        }

        public void SetCurrentPosition(PlatePosition p)
        {
            currentPosition = p;
        }


        /// <summary>
        /// currentPosition must already hold a position, because its fields are written here and
        /// its time becomes the new totalTime base.
        /// </summary>
        public virtual void ResetToFirst()
        {

            distance = distanceStart;
            var level = GetCurrentLevel();
            currentPosition.position = Vector3.zero;
            currentPosition.distance = distance;
            currentPosition.speed = level.bpm * (distance / 60);
            totalTime = currentPosition.time;
            timeStep = 60 / level.bpm;
            currentPosition.index = 1;

            // The song length in whole beats, truncated: 90 s at 120 bpm gives 90 / 0.5 = 180.
            // This replaces the count set by either level scheme.
            numberPlate = (int)(level.duration / timeStep);

            gameMode = GameMode.NONE;

            lastPostion = null;
            controller.environment.UpdateIndexes();
        }

        protected void Start()
        {

        }

        /// <summary>
        /// Recomputes numberPlate for the counter's current level with whichever scheme
        /// useNewLevelDesign holds, then reports it as the progress total.
        /// </summary>
        public void OnStage()
        {

            controller.counter.OnLevel();

            if (useNewLevelDesign)
            {
                ResetLevel();
            }
            else
            {
                ResetLeveOld();
            }

            controller.counter.ResetLevelProgress(controller.generator.components.plate.numberPlate);
        }


        /// <summary>
        /// Four parallel lists indexed by levelIndex. levelIndex is bounded only by beginCount's
        /// length, so the other three lists need at least as many entries.
        /// </summary>
        [System.Serializable]
        public struct LevelSetting
        {
            public List<int> beginCount;
            public List<int> easyCount;
            public List<int> midCount;
            public List<int> hardCount;
        }

        [System.Serializable]
        public struct Settings
        {
            public LevelSetting levelSetting;
        }

        private LevelData GetLevelData()
        {
            return controller.controllers.challenge.GetLevelData();
        }

        private LevelSetting GetLevelSetting()
        {
            return settings.levelSetting;
        }

        /// <summary>
        /// Also restarts the segment walk. numberPlate is the sum of every segment's totalCount:
        /// segments of 20 and 30 give 50.
        /// </summary>
        private void ResetLevel()
        {
            segementCount = 0;
            lastIndex = 0;
            levelIndex = Math.Range(controller.counter.values.level, 0, GetLevelData().levels.Count - 1);
            LevelItem item = GetLevelData().levels[levelIndex];

            numberPlate = 0;
            foreach (LevelSegment segment in item.levelSegments)
            {
                numberPlate += segment.totalCount;
            }
        }

        private void ResetLeveOld()
        {

            levelIndex = Math.Range(controller.counter.values.level, 0, GetLevelSetting().beginCount.Count - 1);
            num = 1;
            // With num at 1 the divisions change nothing, so counts of 5, 10, 10 and 5 give
            // numberPlate 30.
            numberPlate = GetLevelSetting().beginCount[levelIndex] / num
                + GetLevelSetting().easyCount[levelIndex] / num
                + GetLevelSetting().midCount[levelIndex] / num
                + GetLevelSetting().hardCount[levelIndex] / num;


        }

        public override void Reset()
        {
            base.Reset();
            index = 0;
            position.x = 0;
            position.y = -2;
            position.z = 0;

            // The first plate after Reset replaces this with a starting heading of ±10 or ±90,
            // because firstPlatform is set true below.
            constructAngle = -80f;

            // Both the level reset and every later Create read this flag, so it must be set first.
            // Only a remote value of exactly 1 selects the newer scheme.
            useNewLevelDesign = Firebase.Parameters.GetInt("use_new_leveling_133") == 1;
            if (useNewLevelDesign)
            {
                ResetLevel();
            }
            else
            {
                ResetLeveOld();
            }



            firstPlatform = true;
            stage = 0;
            segementCount = 0;
            lastIndex = 0;


            controller.character.gravity = Firebase.Parameters.GetFloat("physic_gravity");
            controller.character.velocity = Firebase.Parameters.GetFloat("ball_velocity");
            controller.character.startDrag = Firebase.Parameters.GetFloat("start_darg");
            controller.character.finalDrag = Firebase.Parameters.GetFloat("final_darg");
            controller.control.maxRotSpeed = Firebase.Parameters.GetInt("max_rotate_speed_131");
            controller.control.rotateSpeed = Firebase.Parameters.GetInt("rotate_speed_131");
            controller.character.maxPassCount = Firebase.Parameters.GetInt("boost_plate_count");

            // A remote pass count below 1 is raised to 1.
            if (controller.character.maxPassCount < 1)
                controller.character.maxPassCount = 1;
            controller.counter.ResetLevelProgress(controller.generator.components.plate.numberPlate);

        }

        private int GetValue(string key)
        {
            return Firebase.Parameters.GetInt(key);
        }

        /// <summary>
        /// True when the position starts after the given time, and always true in endless mode.
        /// </summary>
        private bool CheckTimeValue(PlatePosition pos, float value)
        {
            return pos.time > value || gameMode == GameMode.ENDLESS;
        }


        private Entities.Plate CreatePlate()
        {

            Entities.Plate plate = null;

            // These are cumulative thresholds within the current segment: begin 3, easy 4, mid 5,
            // hard 2 and superHard 1 give 3, 7, 12, 14 and 15. They use segementCount before any
            // increment below, so a segment change only affects the next call.
            int begin = GetLevelData().levels[levelIndex].levelSegments[segementCount].beginCount;
            int easy = GetLevelData().levels[levelIndex].levelSegments[segementCount].beginCount
                + GetLevelData().levels[levelIndex].levelSegments[segementCount].easyCount;

            int mid = GetLevelData().levels[levelIndex].levelSegments[segementCount].beginCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].easyCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].midCount;

            int hard = GetLevelData().levels[levelIndex].levelSegments[segementCount].beginCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].easyCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].midCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].hardCount;

            int superHard = GetLevelData().levels[levelIndex].levelSegments[segementCount].beginCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].easyCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].midCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].hardCount
                    + GetLevelData().levels[levelIndex].levelSegments[segementCount].superHardCount;

            int count = index;



            if (index == 0)
            {
                if (firstPlatform)
                {
                    constructAngle = Math.Probably(50) ? 10 : -10f;
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateBegin.GetPool(0).Create();
                    firstPlatform = false;
                }
                else
                {
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateFinish.GetRandomPool(0).Create();
                    // Mathf.Sign returns 1 for 0, so the integer Range(-5, 5) gives +1 for five
                    // values and -1 for five. The magnitude is an integer from 20 to 59; sign -1
                    // with 45 turns the track 45 degrees the other way.
                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(20, 60);
                }
            }
            else
            {
               

                // Position within the current segment. With the thresholds above, counts 0 to 2
                // give begin plates, 3 to 6 easy, 7 to 11 mid, 12 and 13 hard, 14 superHard, and
                // 15 or more reach the last branch.
                count = index - lastIndex;


                if (count < begin)
                {
                    if (levelIndex < 3)
                    {
                        plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateBegin.GetPool(2).Create();
                    }
                    else
                    {
                        plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateBegin.GetRandomPool(1).Create();
                    }

                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(20, 60);

                }
                else if (count < easy)
                {
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateEasy.GetRandomPool(0).Create();
                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(60, 80);

                }
                else if (count < mid)
                {
                    // Mid, hard and superHard plates are always animated; superHard reuses the
                    // hard pool and angle range.
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateMid.GetRandomPool(0).Create();
                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(80, 120);
                    plate.StartAnimation();
                }
                else if (count < hard)
                {
                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(90, 180);
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateHard.GetRandomPool(0).Create();
                    plate.StartAnimation();
                }
                else if (count < superHard)
                {
                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(90, 180);
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateHard.GetRandomPool(0).Create();
                    plate.StartAnimation();
                }
                else
                {

                    // If another segment remains, this plate is the transition plate: easy below
                    // level 6 or hard from level 6, always animated. lastIndex then moves here, so
                    // the next plate has count 1. In the last segment every further plate is a
                    // finish plate.
                    if(segementCount < GetLevelData().levels[levelIndex].levelSegments.Count - 1)
                    {
                        segementCount++;
                        if(levelIndex < 6)
                        {
                            plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateEasy.GetRandomPool(0).Create();
                        }
                        else
                        {
                            plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateHard.GetRandomPool(0).Create();
                        }

                        plate.StartAnimation();
                        lastIndex = index;
                    }
                    else
                    {
                        plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateFinish.GetRandomPool(0).Create();
                    }

                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(90, 180);
                }
            }

            // Heading, index and a cleared passed flag are applied to every plate, whichever band
            // chose it.
            plate.SetRotationY(constructAngle);


            plate.SetIndex(index);
            plate.passed = false;

            return plate;
        }

        /// <summary>
        /// Uses the same banding as CreatePlate, but against the inspector Settings for levelIndex.
        /// Count equals index, so there are no segments and the bands run once per level.
        /// </summary>
        private Entities.Plate CreatePlateOld()
        {
            int count = index;
            num = 1;


            Entities.Plate plate = null;





            if (count == 0)
            {
                if (firstPlatform)
                {
                    // The first plate after Reset starts at ±90 here, rather than ±10 as in the
                    // newer scheme.
                    constructAngle = Math.Probably(50) ? 90 : -90f;
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateBegin.GetPool(1).Create();
                    firstPlatform = false;
                }
                else
                {
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateFinish.GetRandomPool(0).Create();
                    constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(20, 60);
                }
            }
            else if (count < GetLevelSetting().beginCount[levelIndex]/num)
            {
                if (levelIndex < 4)
                {
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateBegin.GetPool(2).Create();
                }
                else
                {
                    plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateBegin.GetRandomPool(1).Create();
                }

                constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(20, 60);

            }
            else if (count < GetLevelSetting().beginCount[levelIndex]/num + GetLevelSetting().easyCount[levelIndex] / num)
            {
                plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateEasy.GetRandomPool(0).Create();
                constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(60, 80);

            }

            else if (count < (GetLevelSetting().beginCount[levelIndex] / num + GetLevelSetting().easyCount[levelIndex] / num + GetLevelSetting().midCount[levelIndex] / num))
            {
                constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(80, 120);
                // In the mid band, plates at index 9 and 10 come from specific pools and are
                // always animated. Other mid plates rely on the level-based roll below.
                switch (count)
                {
                    case 9:
                        plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateMid.GetPool(0).Create();
                        plate.StartAnimation();
                        break;
                    case 10:
                        plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateMid.GetRandomPool(1).Create();
                        plate.StartAnimation();
                        break;
                    default:
                        plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateMid.GetRandomPool(0).Create();
                        break;
                }

            }
            else if (count < (GetLevelSetting().beginCount[levelIndex] / num + GetLevelSetting().easyCount[levelIndex] / num + GetLevelSetting().midCount[levelIndex] / num + GetLevelSetting().hardCount[levelIndex] / num))
            {
                constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(90, 180);
                plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateHard.GetRandomPool(0).Create();


            }
            else
            {
                plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateFinish.GetRandomPool(0).Create();
                constructAngle += Mathf.Sign(UnityEngine.Random.Range(-5, 5)) * UnityEngine.Random.Range(90, 180);
            }

            if (plate == null)
            {
                plate = (Entities.Plate)controller.environment.GetCurrentSkin().plateEasy.GetRandomPool(0).Create();
            }
            plate.SetRotationY(constructAngle);


            plate.SetIndex(index);
            plate.passed = false;

            // Extra animation roll by counter level: Math.Probably gets 50 for levels 3 to 24, 70
            // for 25 to 49 and 90 from 50 up. Levels 2 and below skip it.
            if (controller.counter.values.level > 2 && controller.counter.values.level < 25)
            {
                if (Math.Probably(50))
                {
                    plate.StartAnimation();
                }
            }
            else if (controller.counter.values.level >= 25 && controller.counter.values.level < 50)
            {
                if (Math.Probably(70))
                {
                    plate.StartAnimation();
                }
            }
            else if (controller.counter.values.level >= 50)
            {
                if (Math.Probably(90))
                {
                    plate.StartAnimation();
                }
            }

            return plate;
        }


        public override void Create()
        {
            // The position is built before the plate, so END_GAME is decided from index before
            // plate creation can change segment state.
            if (State())
            {

                PlatePosition pp = CreatePlatePosition();
                pp.position = position;
                pp.index = index;

                Entities.Plate plate = null;

                if (useNewLevelDesign)
                {
                    plate = CreatePlate();
                }
                else
                {
                    plate = CreatePlateOld();
                }

                plate.position = pp;
                plate.SetPosition(pp.position);
                index++;
                
                // After the END_GAME plate, index restarts at 0, so the next plate is a finish
                // plate. The spawn point drops 20 gaps instead of one: with distance 6, that is
                // 120 units.
                if (pp.type == PlateType.END_GAME)
                {

                    index = 0;
                    position.y -= 20 * distance;
                }
                else
                {
                    position.y -= distance;
                }

                
            }
        }
    }
}
