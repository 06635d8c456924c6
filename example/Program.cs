// The start: plays the engine's and the scene's part for the level generator, the gift button and
// the bonus button, and prints what each does. Each argument key=value is a remote-config value.
using System;
using Telretor;
using Telretor.Application.Controllers;
using Telretor.Application.Entities;
using Telretor.Platform;
using UnityEngine.EventSystems;

foreach (string argument in args)
{
    // Split with a count of 2 keeps any further '=' inside the value, so "a=b=c" gives key "a" and
    // value "b=c"; an argument with no '=' has one part, and pair[1] throws
    // IndexOutOfRangeException.
    string[] pair = argument.Split('=', 2);
    Firebase.Parameters.values[pair[0]] = pair[1];
}

var scene = new Scene();
Controller controller = scene.controller;
var generator = scene.generator;

generator.Reset();
Console.WriteLine($"generator: {(generator.useNewLevelDesign ? "new" : "old")} design, level {controller.counter.values.level}, " +
    $"{generator.numberPlate} plates, progress {controller.counter.progress} of {controller.counter.plates}");
Console.WriteLine($"  character: gravity {controller.character.gravity}, velocity {controller.character.velocity}, " +
    $"drag {controller.character.startDrag} to {controller.character.finalDrag}, boost after {controller.character.maxPassCount}; " +
    $"control: rotate {controller.control.rotateSpeed}, max {controller.control.maxRotSpeed}");
for (int i = 0; i < generator.numberPlate + 2; i++)
{
    generator.Create();
}
// Plates lists only plates whose created state is set, across every pool of both skins, highest y
// first, so the printed order is by height and not by creation.
foreach (Plate plate in scene.Plates())
{
    Console.WriteLine($"  plate {plate.index,2} {plate.position.type,-8} {plate.name,-13} y {plate.position.position.y,5} " +
        $"turn {plate.rotationY,5} {(plate.moving ? "moving" : "still")}");
}
// The counter is read again after OnStage, so this line shows the level and plate counts the stage
// left behind.
generator.OnStage();
Console.WriteLine($"next level {controller.counter.values.level}: {generator.numberPlate} plates, " +
    $"progress {controller.counter.progress} of {controller.counter.plates}");
// A new PlatePosition has every number at zero and type TRACK, the first enum value.
generator.SetCurrentPosition(new PlatePosition());
generator.ResetToFirst();
Console.WriteLine($"song: {generator.timeStep} s a beat, {generator.numberPlate} plates, speed {generator.currentPosition.speed}");
for (int i = 0; i < 2; i++)
{
    PlatePosition position = generator.CreatePlatePosition();
    Console.WriteLine($"  position at {position.time} s, speed {position.speed}");
}

controller.state = Controller.State.FINISH;
scene.present.Create(true);
// One second is twenty engine frames of 0.05 s each, all run before the state is read.
Scene.Play(1);
Console.WriteLine($"gift: {Gift()}");
Tap(scene.present, "gift", Gift);

scene.social.Create(true);
Scene.Play(2);
Console.WriteLine($"bonus: {Bonus()}");
// The button is tapped twice, each tap followed by a second of frames, so both results are
// printed.
Tap(scene.social, "bonus", Bonus);
Tap(scene.social, "bonus", Bonus);

// A tap, then a second of frames.
void Tap(IPointerClickHandler button, string name, Func<string> state)
{
    Console.WriteLine($"{name}: tap");
    // OnPointerClick plays the click sound first, then the button's own work.
    button.OnPointerClick(new PointerEventData());
    Scene.Play(1);
    Console.WriteLine($"{name}: {state()}");
}

string Gift() => scene.present.text2.states.create
    ? "ready"
    : $"waiting {scene.present.text1.text}, wait {Storage.GetInt("present.index")} of the schedule, coins {Storage.GetInt("coins")}";

// Taken is true only when the int stored under the button's index key, here "social.bonus", is
// exactly 1.
string Bonus() => (scene.social.background.states.create ? $"prompt shown at y {scene.social.background.localPosition.y}" : "no prompt") +
    $", coins {Storage.GetInt("coins")}, taken {Storage.GetBool(scene.social.index)}";
