using UnityEngine;

namespace Telretor.Audio
{
    public static class Sound
    {
        /// <summary>Plays the source; a volume or pitch of -1 keeps the source's own.</summary>
        public static void Play(AudioSource source, float volume, float pitch)
        {
            if (volume != -1)
            {
                source.volume = volume;
            }
            if (pitch != -1)
            {
                source.pitch = pitch;
            }
            source.Play();
        }
    }
}
