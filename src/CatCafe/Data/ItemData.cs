using System;

namespace CatCafe.Data
{
    /// <summary>
    /// Base of every row loaded from the data files; ID is the key a DataProvider looks rows up by.
    /// </summary>
    [Serializable]
    public class ItemData
    {
        public string ID;
    }
}
