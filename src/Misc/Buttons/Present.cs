/*
 * Drives a timed gift button whose deadline is two stored integers, a start time plus a duration.
 * Past the deadline the button is ACTIVE: it pulses, blinks and, while the controller is in
 * FINISH, vibrates and plays sounds. A click then opens the currency present popup and restarts
 * the timer with the next interval of a repeating schedule. While NORMAL, Update writes the
 * remaining minutes and seconds into text1, and a click shakes the button. ChangeState acts only
 * on a real change and plays the entry animation, which swaps which of the two texts is shown.
 */
using DG.Tweening;
using UnityEngine;
using Telretor.Audio;
using System;
using Telretor.Platform;
using Telretor.Application.Popups;
using Sound = Telretor.Audio.Sound;
using Telretor.Entities;
using Telretor.Application.Controllers;
using Common = Telretor.Application.Misc.Buttons;

namespace Telretor.Application.Misc.Buttons
{
    public class Present : Entities.Button
    {
        [Header("Entity references")]
        public Controller controller;

        [Header("Button references")]
        public Text text1;
        public Text text2;

        [Header("Present audio references")]
        public Audio audio;

        protected State state;

        protected override void OnCreate()
        {
            base.OnCreate();
            switch (state)
            {
                // On first creation the state comes from storage. A passed deadline of zero or
                // less starts the first timer and goes NORMAL. Any other passed deadline goes
                // ACTIVE, and a future deadline goes NORMAL.
                case State.NONE:
                    if (GetTime() < Times.Now())
                    {
                        if (GetTime() <= 0)
                        {
                            ChangeTime();
                            ChangeState(State.NORMAL);
                        }
                        else
                        {
                            ChangeState(State.ACTIVE);
                        }
                    }
                    else
                    {
                        ChangeState(State.NORMAL);
                    }
                    break;
                // When the button is recreated with a state already set, its animation is replayed
                // directly, because ChangeState ignores an unchanged state.
                case State.ACTIVE:
                    OnActive();
                    break;
                case State.NORMAL:
                    OnNormal();
                    break;
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Entry into NORMAL: the button returns to full size, colour and opacity. text1 grows in
        /// after 0.2 s while text2 shrinks, fades and is destroyed.
        /// </summary>
        protected virtual void OnNormal()
        {
            this.StopTweens(false);
            this.Spawn(
                this.Sequence(this.Scale(0.2, 1)),
                this.Sequence(this.Color(0.2, 1, 1, 1, 1)),
                this.Sequence(this.Fade(0.2, 1))
            );

            text1.Create(true);
            text1.SetScale(0);
            text1.SetFade(0);
            text1.Spawn(
                text1.Sequence(text1.Delay(0.2), text1.Scale(0.2, 1).SetEase(Ease.InOutSine)),
                text1.Sequence(text1.Delay(0.2), text1.Fade(0.2, 1).SetEase(Ease.InOutSine))
            );

            text2.Spawn(
                text2.Sequence(text2.Scale(0.2, 0).SetEase(Ease.InOutSine)),
                text2.Sequence(text2.Fade(0.2, 0).SetEase(Ease.InOutSine), text2.Finish(() => text2.Destroy(true)))
            );
        }

        protected virtual void OnActive()
        {
            this.SetScale(1);
            this.SetColor(1, 1, 1, 1);
            // Three pulses to 1.3 scale, each followed by a vibration and sound only in FINISH,
            // then a 2 s pause and a loop. A parallel loop blinks opacity between 0.5 and 1.
            this.Spawn(
                this.Sequence(
                    this.Scale(0.1, 1.3),
                    this.Finish(() =>
                    {
                        switch (controller.state)
                        {
                            case Controller.State.FINISH:
                                Vibration.Vibrate(Vibration.Style.ONESHOT);
                                Sound.Play(audio.active1, -1, -1);
                                break;
                        }
                    }),
                    this.Scale(0.1, 1),
                    this.Scale(0.1, 1.3),
                    this.Finish(() =>
                    {
                        switch (controller.state)
                        {
                            case Controller.State.FINISH:
                                Vibration.Vibrate(Vibration.Style.CLICK);
                                Sound.Play(audio.active2, -1, -1);
                                break;
                        }
                    }),
                    this.Scale(0.1, 1),
                    this.Scale(0.1, 1.3),
                    this.Finish(() =>
                    {
                        switch (controller.state)
                        {
                            case Controller.State.FINISH:
                                Vibration.Vibrate(Vibration.Style.RINGING);
                                Sound.Play(audio.active3, -1, -1);
                                break;
                        }
                    }),
                    this.Scale(0.1, 1),
                    this.Delay(2),
                    this.Loops()
                ),
                this.Sequence(
                    this.Fade(0.1, 0.5),
                    this.Fade(0.1, 1),
                    this.Fade(0.1, 0.5),
                    this.Fade(0.1, 1),
                    this.Fade(0.1, 0.5),
                    this.Fade(0.1, 1),
                    this.Delay(2),
                    this.Loops()
                )
            );

            text2.Create(true);
            text2.SetScale(0);
            text2.SetFade(0);
            text2.Spawn(
                text2.Sequence(
                    text2.Delay(0.2),
                    text2.Scale(0.2, 0.95).SetEase(Ease.InOutSine),
                    text2.Finish(() =>
                    {
                        text2.Sequence(
                            text2.Scale(0.5, 1.05).SetEase(Ease.InOutSine),
                            text2.Scale(0.5, 0.95).SetEase(Ease.InOutSine),
                            text2.Loops()
                        );
                    })
                ),
                text2.Sequence(text2.Delay(0.2), text2.Fade(0.2, 1).SetEase(Ease.InOutSine))
            );

            text1.Spawn(
                text1.Sequence(text1.Scale(0.2, 0).SetEase(Ease.InOutSine)),
                text1.Sequence(text1.Fade(0.2, 0).SetEase(Ease.InOutSine), text1.Finish(() => text1.Destroy(true)))
            );
        }

        protected override void OnPointerClick()
        {
            base.OnPointerClick();
            switch (state)
            {
                // The timer restarts before the popup opens, so the button is already counting
                // down again as NORMAL.
                case State.ACTIVE:
                    ChangeTime();
                    ChangeState(State.NORMAL);
                    Ad.Hide(Ad.Type.SPECIAL);
                    controller.popups.currency.present.Show(CurrencyPresent.Type.FIRST);
                    break;
                case State.NORMAL:
                    // Offsets of +10, -20, +20 and -10 add to zero, so the shake ends where it
                    // began.
                    this.Sequence(
                       this.MoveBy(0.1, 10, 0).SetEase(Ease.InSine),
                       this.MoveBy(0.1, -20, 0).SetEase(Ease.InSine),
                       this.MoveBy(0.1, 20, 0).SetEase(Ease.InSine),
                       this.MoveBy(0.1, -10, 0).SetEase(Ease.InSine)
                   );
                    break;
            }
        }

        protected override void OnPointerClickAudio()
        {
            switch (state)
            {
                case State.ACTIVE:
                    base.OnPointerClickAudio();
                    break;
                case State.NORMAL:
                    Sound.Play(audio.normal, -1, -1);
                    break;
            }
        }

        /// <summary>
        /// Deadline in the same units as Times.Now: the stored start plus the stored duration.
        /// </summary>
        protected virtual int GetTime()
        {
            return Storage.GetInt("present.time.current") + Storage.GetInt("present.time.elapsed");
        }

        protected virtual void ChangeTime()
        {
            int index = Storage.GetInt("present.index");
            int time = 0;
            // Schedule by stored index: 0 gives 5 min, 1 gives 15, 2 gives 30, 3 gives 60, 4 gives
            // 15, 5 gives 45 and 6 gives 60, then index 6 goes back to 1. After the first pass it
            // cycles through 1 to 6. An index outside 0 to 6 stores a zero duration and keeps the
            // index.
            switch (index)
            {
                case 0:
                    index++;
                    time = Times.Minutes(5);
                    break;
                case 1:
                    index++;
                    time = Times.Minutes(15);
                    break;
                case 2:
                    index++;
                    time = Times.Minutes(30);
                    break;
                case 3:
                    index++;
                    time = Times.Minutes(60);
                    break;
                case 4:
                    index++;
                    time = Times.Minutes(15);
                    break;
                case 5:
                    index++;
                    time = Times.Minutes(45);
                    break;
                case 6:
                    index = 1;
                    time = Times.Minutes(60);
                    break;
            }
            Storage.SetInt("present.time.current", Times.Now());
            Storage.SetInt("present.time.elapsed", time);
            Storage.SetInt("present.index", index);
            Storage.Save();
        }

        protected virtual void ChangeState(State state)
        {
            if (this.state != state)
            {
                this.state = state;
                switch (this.state)
                {
                    case State.NORMAL:
                        OnNormal();
                        break;
                    case State.ACTIVE:
                        OnActive();
                        break;
                }
            }
        }

        protected virtual void UpdateNormal()
        {
            // Switches to ACTIVE once the seconds left turn negative; until then it refreshes the
            // countdown text every frame.
            if (Times.SecondsLeft(GetTime()) < 0)
            {
                ChangeState(State.ACTIVE);
            }
            else
            {
                text1.SetData(
                    Times.Decorate(Times.MinutesLeft(GetTime())),
                    Times.Decorate(Times.SecondsLeft(GetTime()))
                );
            }
        }

        protected virtual void UpdateActive()
        {

        }

        protected override void Update()
        {
            base.Update();
            // Per-frame dispatch; NONE does nothing here.
            switch (state)
            {
                case State.NORMAL:
                    UpdateNormal();
                    break;
                case State.ACTIVE:
                    UpdateActive();
                    break;
            }
        }

        [Serializable]
        public struct Audio
        {
            public AudioSource active1;
            public AudioSource active2;
            public AudioSource active3;
            public AudioSource normal;
        }

        public enum State
        {
            NONE,
            NORMAL,
            ACTIVE
        }
    }
}
