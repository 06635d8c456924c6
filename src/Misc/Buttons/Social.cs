/*
 * Shows a one-time reward prompt for a social button, tracked by a stored flag under the inspector
 * key index. While the flag is unset, OnCreate drops the background bubble in after 1 s. A click
 * plays the bubble's exit, and 0.5 s later sets the flag and shows the promotion popup with 50.
 * OnDestroy removes the bubble.
 */
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Controllers;
using Common = Telretor.Application.Misc.Buttons;
using UnityEngine;

namespace Telretor.Application.Misc.Buttons
{
    public class Social : Entities.Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Social references")]
        public Node background;

        [Header("SocialButton settings")]
        public string index;

        protected override void OnCreate()
        {
            base.OnCreate();
            if (!Storage.GetBool(index))
            {
                background.Create(true);
                // The bubble starts at y 35 and the entrance moves it by -100, so it rests at -65;
                // the exit moves it back up by 100.
                background.SetPosition(0, 35);
                background.SetFade(0);
                background.Spawn(
                    background.Sequence(
                        background.Delay(1),
                        background.Fade(0.6, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
                    ),
                    background.Sequence(
                        background.Delay(1),
                        background.MoveBy(0.6, 0, -100).SetEase(Ease.OutElastic, 0f, 0.6f)
                    )
                );
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            background.Destroy(true);
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();
            // Only a visible prompt with no grant pending grants the reward, so later clicks give nothing.
            if (background.states.create && !DOTween.IsTweening(this))
            {
                background.Spawn(
                    background.Sequence(
                        background.Fade(0.6, 0).SetEase(Ease.InElastic, 0f, 0.6f)
                    ),
                    background.Sequence(
                        background.MoveBy(0.6, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f),
                        background.Finish(() => background.Destroy(true))
                    )
                );
                // The 0.5 s delay runs as a tween on this button, which keeps the tweening check
                // above true until the reward is granted.
                this.Sequence(
                    this.Delay(0.5),
                    this.Finish(() =>
                    {
                        Storage.SetBool(index, true);
                        controller.popups.currency.promotion.Show(50);
                    })
                );
            }
        }
    }
}
