/*
 * An ItemInstance with a single saved flag recording whether the area is unlocked.
 */
using System;

namespace CatCafe.Instances
{
    [Serializable]
    public class ExpansionAreaInstance : ItemInstance
    {
        public bool IsUnlocked;

        public ExpansionAreaInstance()
        {

        }
    }
}
