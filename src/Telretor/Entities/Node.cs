using System;
using DG.Tweening;
using UnityEngine;

namespace Telretor.Entities
{
    /// <summary>
    /// A thing on screen that the game creates and destroys, with its own position, scale, colour
    /// and turn, and tweens of them that belong to it: StopTweens and Destroy end them.
    /// </summary>
    public class Node : MonoBehaviour
    {
        public States states = new States();
        public Vector3 localPosition;
        public float scale = 1;
        public float rotationY;
        public float[] color = { 1, 1, 1, 1 };

        // The step that makes a sequence repeat for ever.
        private static readonly Sequence loops = new Sequence();

        /// <summary>Marks the node created; notify calls OnCreate.</summary>
        public void Create(bool notify)
        {
            states.create = true;
            if (notify)
            {
                OnCreate();
            }
        }

        /// <summary>Ends a created node and its tweens; notify calls OnDestroy.</summary>
        public void Destroy(bool notify)
        {
            if (states.create)
            {
                states.create = false;
                StopTweens(false);
                if (notify)
                {
                    OnDestroy();
                }
            }
        }

        protected virtual void OnCreate()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void Update()
        {
        }

        public void SetPosition(float x, float y)
        {
            localPosition.x = x;
            localPosition.y = y;
        }

        public void SetPosition(Vector3 position)
        {
            localPosition = position;
        }

        public void SetScale(float scale)
        {
            this.scale = scale;
        }

        public void SetFade(float alpha)
        {
            color[3] = alpha;
        }

        public void SetColor(float r, float g, float b, float a)
        {
            color = new[] { r, g, b, a };
        }

        public void SetRotationY(float angle)
        {
            rotationY = angle;
        }

        public Tweener Scale(double duration, double scale) =>
            Blend(duration, () =>
            {
                float from = this.scale;
                return v => SetScale(Lerp(from, scale, v));
            });

        public Tweener Fade(double duration, double alpha) =>
            Blend(duration, () =>
            {
                float from = color[3];
                return v => SetFade(Lerp(from, alpha, v));
            });

        public Tweener Color(double duration, double r, double g, double b, double a) =>
            Blend(duration, () =>
            {
                float[] from = (float[])color.Clone();
                return v => SetColor(Lerp(from[0], r, v), Lerp(from[1], g, v), Lerp(from[2], b, v), Lerp(from[3], a, v));
            });

        public Tweener MoveBy(double duration, double x, double y) =>
            Blend(duration, () =>
            {
                Vector3 from = localPosition;
                return v => SetPosition(Lerp(from.x, from.x + x, v), Lerp(from.y, from.y + y, v));
            });

        public Tweener Delay(double duration) => Blend(duration, () => v => { });

        public Sequence Finish(TweenCallback callback) => DOTween.Sequence().AppendCallback(callback);

        public Sequence Loops() => loops;

        /// <summary>The steps one after another; a Loops() step repeats them for ever.</summary>
        public Sequence Sequence(params Tween[] steps)
        {
            var sequence = DOTween.Sequence().SetTarget(this);
            foreach (Tween step in steps)
            {
                if (step == loops)
                {
                    sequence.SetLoops(-1);
                }
                else
                {
                    sequence.Append(step);
                }
            }
            return sequence;
        }

        /// <summary>Sequences side by side: each runs from the moment it was made.</summary>
        public Sequence[] Spawn(params Sequence[] sequences) => sequences;

        public void StopTweens(bool complete)
        {
            DOTween.Kill(this, complete);
        }

        /// <summary>
        /// A tween of the node's own values: begin is called when the step starts, reads where the
        /// node is, and gives how to show progress from 0 to 1.
        /// </summary>
        private Tweener Blend(double duration, Func<Action<float>> begin)
        {
            Action<float> show = null;
            return DOTween.To(() =>
            {
                show = begin();
                return 0f;
            }, v => show(v), 1f, (float)duration).SetTarget(this);
        }

        private static float Lerp(double from, double to, float v) => (float)(from + (to - from) * v);

        public class States
        {
            public bool create;
        }
    }
}
