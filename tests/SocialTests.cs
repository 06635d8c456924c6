/*
 * Checks the one-time social bonus: the prompt shows only while social.bonus is unsaved, a tap
 * pays 50 coins, saves the key, shows +50 in the currency popup and hides the prompt once half a
 * second has passed, and any later tap pays nothing.
 */
using Telretor;
using UnityEngine.EventSystems;
using Xunit;

public class SocialTests : SceneTest
{
    [Fact]
    public void ATapGrantsTheBonusOnce()
    {
        scene.social.Create(true);
        Assert.True(scene.social.background.states.create);
        scene.social.OnPointerClick(new PointerEventData());
        Scene.Play(1);
        Assert.Equal(50, Storage.GetInt("coins"));
        Assert.True(Storage.GetBool("social.bonus"));
        Assert.Equal("+50", scene.controller.popups.currency.promotion.amount.text);
        Assert.False(scene.social.background.states.create);
    }

    [Fact]
    public void NothingIsGrantedBeforeHalfASecond()
    {
        scene.social.Create(true);
        scene.social.OnPointerClick(new PointerEventData());
        // 0.4 seconds is short of the half second the grant waits for.
        Scene.Play(0.4);
        Assert.Equal(0, Storage.GetInt("coins"));
        Assert.False(Storage.GetBool("social.bonus"));
    }

    [Fact]
    public void ASecondTapGrantsNothing()
    {
        scene.social.Create(true);
        scene.social.OnPointerClick(new PointerEventData());
        // One while the prompt is still leaving, one once it is gone.
        Scene.Play(0.2);
        scene.social.OnPointerClick(new PointerEventData());
        Scene.Play(1);
        scene.social.OnPointerClick(new PointerEventData());
        Scene.Play(1);
        // Three taps, still only the first grant of 50.
        Assert.Equal(50, Storage.GetInt("coins"));
    }

    [Fact]
    public void ASavedKeyShowsNoPrompt()
    {
        // Once the key is saved, Create leaves the prompt hidden.
        Storage.SetBool("social.bonus", true);
        scene.social.Create(true);
        Assert.False(scene.social.background.states.create);
    }
}
