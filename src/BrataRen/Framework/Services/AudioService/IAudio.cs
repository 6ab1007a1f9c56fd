using BrataRen.Framework.Context;
using UnityEngine;

namespace BrataRen.Framework.Services.AudioService
{
    /// <summary>
    /// IAudios the service provider.
    /// </summary>
    public interface IAudio : IProvider, IService
    {
        /// <summary>
        /// Plays the sound effect.
        /// </summary>
        /// <param name="effect">Effect.</param>
        /// <param name="volume">Volume.</param>
        /// <param name="pitch">Pitch.</param>
        /// <param name="isLoop">If set to <c>true</c> is loop.</param>
        void PlayEffect(string effect, float volume = 1.0f, float pitch = 1.0f, bool isLoop = false);

        /// <summary>
        /// Gets a value indicating whether this instance is muted.
        /// </summary>
        /// <value><c>true</c> if this instance is muted; otherwise, <c>false</c>.</value>
        bool IsMuted();

        /// <summary>
        /// Toggleaudio().
        /// </summary>
        void ToggleAudio();
    }
}
