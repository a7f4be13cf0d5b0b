/*
 * Generic serializable list of ItemInstance subclasses with add, remove and lookups by instance ID
 * or item ID. Each concrete provider only fixes T. Lookups scan the list in order and return the
 * first match, or null when nothing matches.
 */
using System;
using System.Collections.Generic;
using CatCafe.Data;
using UnityEngine;
using System.Linq;
using CatCafe.Managers;

namespace CatCafe.Instances
{
    [Serializable]
    public class ItemInstanceProvider<T> where T : ItemInstance
    {
        public List<T> Items = new List<T>();

        public ItemInstanceProvider()
        {

        }

        /// <summary>
        /// Adding an instance that is already present is ignored and still returns it. Contains
        /// uses the type's Equals, which compares references unless ItemInstance overrides it.
        /// </summary>
        public T AddInstance(T instance)
        {
            if (Items.Contains(instance))
            {
                return instance;
            }
            Items.Add(instance);
            return instance;
        }

        /// <summary>
        /// Returns the argument whether or not it was in the list, so a non-null result does not
        /// prove anything was removed.
        /// </summary>
        public T RemoveInstance(T instance)
        {
            Items.Remove(instance);
            return instance;
        }

        /// <summary>
        /// An unknown ID gives null from the lookup, so this returns null.
        /// </summary>
        public T RemoveInstanceForUniqueID(string id)
        {
            T instance = GetByUniqueID(id);
            return RemoveInstance(instance);
        }

        public T GetByUniqueID(string id)
        {
            return Items.FirstOrDefault(i => i.InstanceID == id);
        }

        public T GetByItemID(string id)
        {
            // Several instances can share an item ID; only the first in list order is returned.
            return Items.FirstOrDefault(i => i.ItemID == id);
        }

        public List<string> GetAllUniqueIDs()
        {
            List<string> IDs = new List<string>();
            foreach (T item in Items)
            {
                IDs.Add(item.InstanceID);
            }
            return IDs;
        }

        /// <summary>
        /// The int overload of Range excludes its maximum, so rand runs from 0 to Count - 1. For
        /// example, with 4 items it picks an index from 0 to 3. An empty list logs an error and
        /// returns null.
        /// </summary>
        public string GetRandomUniqueID()
        {
            if (Items.Count == 0)
            {
                Debug.LogError("No item instances in DB");
                return null;
            }

            int rand = UnityEngine.Random.Range(0, Items.Count());
            return Items[rand].InstanceID;
        }
    }
}
