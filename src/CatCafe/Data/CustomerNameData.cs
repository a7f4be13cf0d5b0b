using System;

namespace CatCafe.Data
{
    /// <summary>
    /// A row of the name lists that DataManager reads from Data/CustomerNames.
    /// </summary>
    [Serializable]
    public class CustomerNameData : ItemData
    {
        public string Name;
    }
}
