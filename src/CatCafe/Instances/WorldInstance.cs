using System;
using System.Collections.Generic;
using CatCafe.Enums;
using UnityEngine;

namespace CatCafe.Instances
{
    /// <summary>
    /// The saved game: the inventory, the cats, customers, stored furniture, goals, shop items,
    /// timed events, the free delivery tracker, and the count of each tracked event. Unity does not
    /// save a Dictionary, so the counts round-trip through the two key and value lists.
    /// </summary>
    [Serializable]
    public class WorldInstance : ISerializationCallbackReceiver
    {
        public InventoryInstance Inventory = new InventoryInstance();
        public CatProvider Cats = new CatProvider();
        public CustomerProvider Customers = new CustomerProvider();
        public VIPCustomerProvider VIPCustomers = new VIPCustomerProvider();
        public FurnitureStorageProvider FurnitureStorage = new FurnitureStorageProvider();
        public GoalProvider Goals = new GoalProvider();
        public ShopItemProvider ShopItems = new ShopItemProvider();
        public TimedEventInstanceProvider TimedEvents = new TimedEventInstanceProvider();
        public FreeDeliveryTrackerInstance FreeDeliveryTracker = new FreeDeliveryTrackerInstance();
        public Dictionary<TrackedEvent, long> EventCounts = new Dictionary<TrackedEvent, long>();

        [SerializeField] private List<TrackedEvent> _eventCountKeys = new List<TrackedEvent>();
        [SerializeField] private List<long> _eventCountValues = new List<long>();

        public void OnBeforeSerialize()
        {
            _eventCountKeys = new List<TrackedEvent>(EventCounts.Keys);
            _eventCountValues = new List<long>(EventCounts.Values);
        }

        public void OnAfterDeserialize()
        {
            EventCounts = new Dictionary<TrackedEvent, long>();
            for (int i = 0; i < _eventCountKeys.Count; i++)
            {
                EventCounts[_eventCountKeys[i]] = _eventCountValues[i];
            }
        }
    }
}
