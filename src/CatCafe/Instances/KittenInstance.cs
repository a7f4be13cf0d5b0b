using System;

namespace CatCafe.Instances
{
    [Serializable]
    public class KittenInstance : ItemInstance
    {
        /// <summary>
        /// The only thing this adds to ItemInstance.
        /// </summary>
        public bool IsInCustomerInteraction;
    }
}
