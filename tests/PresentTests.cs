using Telretor;
using Telretor.Application.Controllers;
using UnityEngine.EventSystems;
using Xunit;

public class PresentTests : SceneTest
{
    private void RunOutTheWait()
    {
        // With a stored wait of E, the start becomes now - E - 1, so now minus start is E + 1, one
        // past the wait; it reads the wait stored at the time of the call.
        Storage.SetInt("present.time.current", Times.Now() - Storage.GetInt("present.time.elapsed") - 1);
    }

    [Fact]
    public void AReadyGiftIsClaimed()
    {
        // At index 1, claiming pays 100 coins, starts a 15-minute wait, hides the special ad and
        // brings back the countdown text.
        Storage.SetInt("present.index", 1);
        RunOutTheWait();
        scene.present.Create(true);
        Assert.True(scene.present.text2.states.create);
        Scene.Play(0.5);

        string output = Output(() =>
        {
            scene.present.OnPointerClick(new PointerEventData());
            Scene.Play(1);
        });
        Assert.Equal(2, Storage.GetInt("present.index"));
        Assert.Equal(Times.Minutes(15), Storage.GetInt("present.time.elapsed"));
        Assert.Equal(100, Storage.GetInt("coins"));
        Assert.Contains("[ad] hide SPECIAL", output);
        Assert.True(scene.present.text1.states.create);
        Assert.False(scene.present.text2.states.create);
    }

    [Fact]
    public void TheFirstCreateStartsTheFiveMinuteWait()
    {
        scene.present.Create(true);
        Scene.Play(0.5);
        Assert.Equal(1, Storage.GetInt("present.index"));
        Assert.Equal(Times.Minutes(5), Storage.GetInt("present.time.elapsed"));
        // The countdown starts from 5:00 and half a second has passed, so either 05:00 or 04:59
        // can show.
        Assert.Matches("^0[45]:[0-5][0-9]$", scene.present.text1.text);
        Assert.False(scene.present.text2.states.create);
    }

    [Theory]
    [InlineData(Controller.State.FINISH, true)]
    [InlineData(Controller.State.NONE, false)]
    public void AWaitRunningOutMakesTheGiftPulseOnTheFinishScreen(Controller.State state, bool vibrates)
    {
        scene.controller.state = state;
        scene.present.Create(true);
        Scene.Play(0.5);
        RunOutTheWait();
        // A pulse of three beats and a two-second pause, repeated: two pulses in three seconds.
        string output = Output(() => Scene.Play(3));
        Assert.True(scene.present.text2.states.create);
        // Splitting on the paired lines gives one more piece than there are pairs; each pair is a
        // vibration followed at once by the pulse sound, seen only on the finish screen.
        Assert.Equal(vibrates ? 2 : 0, output.Split("[vibration] ONESHOT\n[sound] present.active1").Length - 1);
    }

    [Fact]
    public void TheScheduleGoesFromItsLastWaitBackToFifteenMinutes()
    {
        // Claiming at index 6 starts the 60-minute wait; the next claim starts 15 minutes again
        // and leaves index 2, as a claim at index 1 does.
        Storage.SetInt("present.index", 6);
        RunOutTheWait();
        scene.present.Create(true);
        Scene.Play(0.5);
        scene.present.OnPointerClick(new PointerEventData());
        Assert.Equal(Times.Minutes(60), Storage.GetInt("present.time.elapsed"));

        RunOutTheWait();
        Scene.Play(0.5);
        scene.present.OnPointerClick(new PointerEventData());
        Assert.Equal(Times.Minutes(15), Storage.GetInt("present.time.elapsed"));
        Assert.Equal(2, Storage.GetInt("present.index"));
    }

    [Fact]
    public void AWaitingGiftShakesAndEndsWhereItBegan()
    {
        // A tap before the wait is over moves the gift for a moment, plays the normal sound, pays
        // nothing and brings the gift back to its starting x.
        scene.present.Create(true);
        Scene.Play(0.5);
        float x = scene.present.localPosition.x;
        string output = Output(() => scene.present.OnPointerClick(new PointerEventData()));
        Scene.Play(0.15);
        Assert.NotEqual(x, scene.present.localPosition.x);
        Scene.Play(0.5);
        Assert.Equal(x, scene.present.localPosition.x);
        Assert.Contains("[sound] present.normal", output);
        Assert.DoesNotContain("present.click", output);
        Assert.Equal(0, Storage.GetInt("coins"));
    }
}
