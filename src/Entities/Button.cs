using Telretor.Audio;
using Telretor.Entities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// A node the player taps: the tap plays its sound, then does its work.
    /// </summary>
    public class Button : Node, IPointerClickHandler
    {
        public AudioSource click;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnPointerClickAudio();
            OnPointerClick();
        }

        protected virtual void OnPointerClick()
        {
        }

        protected virtual void OnPointerClickAudio()
        {
            Sound.Play(click, -1, -1);
        }
    }
}
