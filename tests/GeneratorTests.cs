/*
 * Checks the level generator by what it builds: Reset sizes a level from the saved level and the
 * remote values, Create lays plates downward, ending a level with an end plate, a gap and a fresh
 * track, and ResetToFirst sets the beat timing of the plates. Each test starts from SceneTest's
 * new scene, with saved values and remote values cleared and the random seed at 7, so counts and
 * names repeat run to run. Remote values go into Firebase.Parameters.values before Reset, since a
 * key never set reads 0.
 */
using System.Linq;
using Telretor.Application.Entities;
using Telretor.Platform;
using Xunit;

public class GeneratorTests : SceneTest
{
    [Fact]
    public void ResetCreateOnStageAndResetToFirstBuildTheLevel()
    {
        var generator = scene.generator;
        generator.Reset();
        // With no remote values and the level at its start, Reset asks for 15 plates and hands the
        // same count to the counter.
        Assert.Equal(15, generator.numberPlate);
        Assert.Equal(15, scene.controller.counter.plates);

        // Two calls past numberPlate, 17 in all, so the run crosses the end plate into the next
        // track.
        for (int i = 0; i < generator.numberPlate + 2; i++)
        {
            generator.Create();
        }
        var plates = scene.Plates().ToList();
        Assert.Equal(17, plates.Count);
        Assert.Equal("stone.begin1", plates[0].name);
        // Plates step downward: the first sits at y -2 and the second 6 lower, at -8.
        Assert.Equal(new[] { -2f, -8f }, plates.Take(2).Select(plate => plate.position.position.y));
        Assert.Equal(new[] { "stone.mid0", "stone.mid1" }, plates.Where(plate => plate.moving).Select(plate => plate.name).Take(2));

        // OnStage moves the level from 0 to 1, and the new level asks for 19 plates.
        generator.OnStage();
        Assert.Equal(1, scene.controller.counter.values.level);
        Assert.Equal(19, generator.numberPlate);
        Assert.Equal(19, scene.controller.counter.plates);

        generator.SetCurrentPosition(new PlatePosition());
        // After OnStage this gives 150 plates; on a new scene, as in
        // PlatesComeOneBeatApartAtTheSongsSpeed, it gives 122.
        generator.ResetToFirst();
        Assert.Equal(150, generator.numberPlate);
    }

    [Theory]
    [InlineData("0", 24)]
    [InlineData("1", 42)]
    public void LevelsPastTheTableCountTheLastEntry(string newDesign, int plates)
    {
        Firebase.Parameters.values["use_new_leveling_133"] = newDesign;
        scene.controller.counter.values.level = 10;
        scene.generator.Reset();
        Assert.Equal(plates, scene.generator.numberPlate);
    }

    [Fact]
    public void TheEndPlateIsFollowedByAGapAndANewTrack()
    {
        var generator = scene.generator;
        generator.Reset();
        for (int i = 0; i < generator.numberPlate + 2; i++)
        {
            generator.Create();
        }
        var plates = scene.Plates().ToList();
        // Plates 0 to 14 are the 15 of the level, the 16th is the end plate, and the 17th opens
        // the next track at index 0.
        Assert.Equal(PlateType.TRACK, plates[14].position.type);
        Assert.Equal(PlateType.END_GAME, plates[15].position.type);
        Assert.Equal(0, plates[16].position.index);
        Assert.Equal(PlateType.TRACK, plates[16].position.type);
        // Worked gap: the end plate sits 20 times the plate distance above the new track's first
        // plate.
        Assert.Equal(20 * generator.distance, plates[15].position.position.y - plates[16].position.position.y);
        Assert.Equal(1, generator.index);
    }

    [Fact]
    public void TheNewDesignBridgesToItsNextSegment()
    {
        // Twelve Create calls are enough to pass the first segment of 10 plates in the new design.
        Firebase.Parameters.values["use_new_leveling_133"] = "1";
        var generator = scene.generator;
        generator.Reset();
        for (int i = 0; i < 12; i++)
        {
            generator.Create();
        }
        var plates = scene.Plates().ToList();
        // The new design starts with begin0, where the old one starts with begin1.
        Assert.Equal("stone.begin0", plates[0].name);
        // The first segment holds 10 plates: the 11th is the moving bridge, and the 12th counts as
        // the second plate of the next segment, an easy one.
        Assert.StartsWith("stone.easy", plates[10].name);
        Assert.True(plates[10].moving);
        Assert.StartsWith("stone.easy", plates[11].name);
        Assert.False(plates[11].moving);
    }

    [Fact]
    public void ResetTunesTheBallFromRemoteValues()
    {
        // Values are parsed with the invariant culture, so "-9.5" reads as -9.5 whatever the
        // machine's locale.
        Firebase.Parameters.values["physic_gravity"] = "-9.5";
        Firebase.Parameters.values["ball_velocity"] = "4";
        Firebase.Parameters.values["start_darg"] = "0.5";
        Firebase.Parameters.values["final_darg"] = "2";
        Firebase.Parameters.values["max_rotate_speed_131"] = "300";
        Firebase.Parameters.values["rotate_speed_131"] = "150";
        scene.generator.Reset();
        var character = scene.controller.character;
        Assert.Equal((-9.5f, 4f, 0.5f, 2f), (character.gravity, character.velocity, character.startDrag, character.finalDrag));
        Assert.Equal((300f, 150f), (scene.controller.control.maxRotSpeed, scene.controller.control.rotateSpeed));
        // boost_plate_count unset reads 0, kept at least 1.
        Assert.Equal(1, character.maxPassCount);
    }

    [Fact]
    public void PlatesComeOneBeatApartAtTheSongsSpeed()
    {
        var generator = scene.generator;
        generator.SetCurrentPosition(new PlatePosition());
        generator.ResetToFirst();
        // Half a second between plates; 122 plates follow on a new scene.
        Assert.Equal(0.5f, generator.timeStep);
        Assert.Equal(122, generator.numberPlate);
        Assert.Equal(12f, generator.currentPosition.speed);

        PlatePosition first = generator.CreatePlatePosition();
        PlatePosition second = generator.CreatePlatePosition();
        // Each call adds one timeStep: 0, then 0 + 0.5.
        Assert.Equal((0f, 0.5f), (first.time, second.time));
        Assert.Equal(12f, second.speed);
    }
}
