/*
 * Gives a collectible the animator base class with empty mode, tick and pre-animation tables, so
 * no mode has any poses, then marks it ready for startup.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CatCafe.Animators
{
    public class CollectibleAnimator : AnimatorBase
    {
        public void SetupAnimator()
        {
            // Setup Modes.
            _modesToPoses = new Dictionary<CatCafe.Enums.AnimationMode, string[]>();
            _posesToTicks = new Dictionary<string, List<string>>();
            _modesToPres = new Dictionary<CatCafe.Enums.AnimationMode, string[]>();

            ReadyForStartup();
        }
    }
}
