using System;
using CatCafe.Enums;

namespace CatCafe.Instances
{
    /// <summary>
    /// A returning VIP: how many bio paragraphs and trait fields the player has unlocked so far.
    /// </summary>
    [Serializable]
    public class VIPCustomerInstance : CustomerInstance
    {
        public int NoParagraphsUnlocked;
        public int NoFieldsRevealed;
        public CatTrait[] UnlockedTraits = new CatTrait[0];
    }
}
