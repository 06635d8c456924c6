/*
 * Builds by hand the object graph the game's parts expect: a controller with two songs, two
 * challenge levels, two skins of plate pools and two currency popups, plus a plate generator, a
 * gift button and a bonus button that each point back at that controller. The field initialisers
 * run before the constructor body, so every part exists when the constructor joins them. Plates
 * walks the skins' pools for created plates, and Play drives engine frames at a fixed step.
 */
using System.Collections.Generic;
using System.Linq;
using BallController.Model;
using Telretor.Application.Controllers;
using Telretor.Application.Entities;
using Telretor.Application.Misc.Buttons;
using Telretor.Application.Popups;
using Telretor.Entities;
using UnityEngine;
using Generator = Telretor.Application.Generators.Plate;

/// <summary>
/// The scene file's part: the controller and every part it reaches, joined as the scene joins them.
/// </summary>
public class Scene
{
    public readonly Controller controller = new Controller { name = "controller" };
    public readonly Generator generator = new Generator { name = "generator", distance = 6 };
    public readonly Present present = new Present { name = "present" };
    public readonly Social social = new Social { name = "social", index = "social.bonus" };

    public Scene()
    {
        // GetCurrentLevel reads the level through this link, so it must be set before a song is
        // asked for.
        controller.controllers.songs.controller = controller;
        // The song index is the level clamped to 0..1: level 0 plays this 120 bpm song, and every
        // later level plays the 100 bpm one.
        controller.controllers.songs.list.Add(new SongData { bpm = 120, duration = 61 });
        controller.controllers.songs.list.Add(new SongData { bpm = 100, duration = 90 });
        // Each array gives one segment's counts as begin, easy, mid, hard and super-hard; the
        // first level's two segments hold 10 and 9 plates.
        controller.controllers.challenge.levelData = new LevelData
        {
            levels =
            {
                Level(new[] { 2, 3, 4, 1, 0 }, new[] { 1, 2, 3, 2, 1 }),
                Level(new[] { 2, 4, 5, 3, 1 }, new[] { 1, 3, 4, 3, 2 }, new[] { 1, 2, 4, 4, 3 })
            }
        };
        controller.environment.controller = controller;
        // UpdateIndexes takes the level modulo the skin count, so with these two skins even levels
        // use stone and odd levels use ice.
        controller.environment.skins.Add(Skin("stone"));
        controller.environment.skins.Add(Skin("ice"));
        // The controller's generator part points at this same generator instance, so both paths
        // reach one object.
        controller.generator.components.plate = generator;
        controller.popups.currency.present = new CurrencyPresent { name = "gift popup", reward = 100 };
        controller.popups.currency.promotion = new CurrencyPromotion { name = "bonus popup", amount = new Text { format = "+{0}" } };

        generator.controller = controller;
        generator.settings.levelSetting = new Generator.LevelSetting
        {
            beginCount = new List<int> { 3, 3, 4 },
            easyCount = new List<int> { 4, 5, 5 },
            midCount = new List<int> { 5, 6, 8 },
            hardCount = new List<int> { 3, 5, 7 }
        };

        present.controller = controller;
        present.click = new AudioSource { name = "present.click" };
        // SetData with two values fills this format, so "04" and "59" give "04:59".
        present.text1 = new Text { name = "present.countdown", format = "{0}:{1}" };
        present.text2 = new Text { name = "present.ready", text = "Open!" };
        present.audio = new Present.Audio
        {
            active1 = new AudioSource { name = "present.active1" },
            active2 = new AudioSource { name = "present.active2" },
            active3 = new AudioSource { name = "present.active3" },
            normal = new AudioSource { name = "present.normal" }
        };

        social.controller = controller;
        social.click = new AudioSource { name = "social.click" };
        social.background = new Node { name = "social.prompt" };
    }

    /// <summary>The created plates of every skin, top to bottom.</summary>
    public IEnumerable<Plate> Plates() =>
        controller.environment.skins
            .SelectMany(skin => new[] { skin.plateBegin, skin.plateEasy, skin.plateMid, skin.plateHard, skin.plateFinish })
            .SelectMany(group => group.pools)
            .SelectMany(pool => pool.instances)
            .Where(plate => plate.states.create)
            .OrderByDescending(plate => plate.position.position.y);

    /// <summary>The engine's frames for the given seconds, twenty a second.</summary>
    public static void Play(double seconds)
    {
        // The frame count is compared as a double, so part of a twentieth rounds up: 0.51 s gives
        // 11 frames.
        for (int frame = 0; frame < seconds * 20; frame++)
        {
            MonoBehaviour.Frame(0.05f);
        }
    }

    /// <summary>
    /// Each array needs at least five entries, read by position into the five counts.
    /// </summary>
    private static LevelItem Level(params int[][] segments) => new LevelItem
    {
        levelSegments = segments.Select(counts => new LevelSegment
        {
            beginCount = counts[0],
            easyCount = counts[1],
            midCount = counts[2],
            hardCount = counts[3],
            superHardCount = counts[4]
        }).ToList()
    };

    /// <summary>
    /// The pool counts per group are 3, 2, 2, 2 and 1, so each skin holds ten prefabs.
    /// </summary>
    private static Controller.Skin Skin(string name) => new Controller.Skin
    {
        plateBegin = Pools(name + ".begin", 3),
        plateEasy = Pools(name + ".easy", 2),
        plateMid = Pools(name + ".mid", 2),
        plateHard = Pools(name + ".hard", 2),
        plateFinish = Pools(name + ".finish", 1)
    };

    private static Pools Pools(string name, int count)
    {
        var pools = new Pools();
        for (int i = 0; i < count; i++)
        {
            // Each prefab is named for its group plus its position, such as "stone.begin0", and
            // Pool.Create gives its clones that same name.
            pools.pools.Add(new Pool { prefab = new Plate { name = name + i } });
        }
        return pools;
    }
}
