using System;

namespace CatCafe.Data
{
    /// <summary>
    /// Which sitting, sleeping and personality animations a cat may play.
    /// </summary>
    [Serializable]
    public class PersonalityAnimationsData
    {
        public bool Sit_Bottom, Sit_Idle, Sit_Lazy, Sit_Lick_Hand, Sit_Lick_Leg, Sit_Low, Sit_retard_Lick, Sit_Roast;
        public bool Sleep_A, Sleep_B, Sleep_Back, Sleep_Extreme, Sleep_Idle, Sleep_Sexy, Sleep_Tucked;
        public bool Pers_Assertive, Pers_Gentle, Pers_Chill, Pers_Cuddly, Pers_Shy, Pers_Adventurous;
        public bool Pers_Friendly, Pers_Capricious, Pers_Curious, Pers_Smart, Pers_Sleepy;
    }
}
