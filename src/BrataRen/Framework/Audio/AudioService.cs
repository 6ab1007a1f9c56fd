using UnityEngine;

namespace BrataRen.Framework.Audio
{
    /// <summary>
    /// Plays the game's sound effects by id. There is no audio device here, so each effect played
    /// is written to the log instead.
    /// </summary>
    public class AudioService
    {
        public void PlayEffect(string effect, float volume = 1.0f, float pitch = 1.0f, bool isLoop = false)
        {
            if (string.IsNullOrEmpty(effect))
            {
                return;
            }

            Debug.Log("Audio: play effect " + effect + " (volume " + volume + ", pitch " + pitch + (isLoop ? ", loop" : string.Empty) + ")");
        }
    }
}
