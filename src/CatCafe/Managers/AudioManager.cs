using UnityEngine;
using CatCafe.Enums;

namespace CatCafe.Managers
{
    /// <summary>
    /// Plays sound effects; the engine stand-in has no audio output, so each one is written to the log.
    /// </summary>
    public class AudioManager
    {
        public void PlaySFX(AudioEvent audioEvent)
        {
            Debug.Log("SFX: " + audioEvent);
        }
    }
}
