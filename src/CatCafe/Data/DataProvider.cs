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
            Items = items ?? new List<T>();
        }

        /// <summary>
        /// An unknown ID gives null.
        /// </summary>
        public T GetByID(string id)
        {
            return Items.FirstOrDefault(i => i.ID == id);
        }

        /// <summary>
        /// An empty table gives null.
        /// </summary>
        public T GetRandomItem()
        {
            return Items.Count == 0 ? null : Items[UnityEngine.Random.Range(0, Items.Count)];
        }

        public string GetRandomItemID()
        {
            T item = GetRandomItem();
            return item == null ? null : item.ID;
        }
    }
}
