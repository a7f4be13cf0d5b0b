using System;
using System.Collections.Generic;
using System.Linq;

namespace CatCafe.Data
{
    /// <summary>
    /// One loaded data table with look-ups by ID and random picks.
    /// </summary>
    [Serializable]
    public class DataProvider<T> where T : ItemData
    {
        public List<T> Items = new List<T>();

        public DataProvider()
        {
        }

        public DataProvider(List<T> items)
        {
            Items = items;
        }

        /// <summary>
        /// An unknown ID gives null.
        /// </summary>
        public T GetByID(string id)
        {
            return Items.FirstOrDefault(i => i.ID == id);
        }

        public T GetRandomItem()
        {
            return Items[UnityEngine.Random.Range(0, Items.Count)];
        }

        public string GetRandomItemID()
        {
            return GetRandomItem().ID;
        }
    }
}
