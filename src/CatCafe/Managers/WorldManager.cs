/*
 * Keeps one WorldInstance and answers every query against whichever one is current, so replacing
 * it with SetWorld changes all later answers. Event counts live in the world's EventCounts map,
 * where an event never counted reads as zero.
 */
using System.Collections.Generic;
using System.Linq;
using CatCafe.Enums;
using CatCafe.Instances;

namespace CatCafe.Managers
{
    /// <summary>
    /// Holds the loaded world save and answers what is in it: inventory, cats, customers, events and
    /// statistics.
    /// </summary>
    public class WorldManager
    {
        /// <summary>
        /// A fresh world until GameLoadManager sets the loaded one.
        /// </summary>
        public WorldInstance World { get; private set; } = new WorldInstance();

        public void SetWorld(WorldInstance world)
        {
            World = world;
        }

        public InventoryInstance GetInventory()
        {
            return World.Inventory;
        }

        public void AddCat(CatInstance catInstance)
        {
            World.Cats.AddInstance(catInstance);
        }

        public List<CatInstance> GetAllCats()
        {
            return World.Cats.Items;
        }

        public List<CustomerInstance> GetAllNonVIPCustomersInWorld()
        {
            // ToList returns a new list, so changing it does not change the world's customers.
            return World.Customers.Items.Where(c => !c.IsVIPInstance).ToList();
        }

        public List<CustomerInstance> GetAllCustomersInWorld()
        {
            // Regular customers come first, then VIP customers.
            return World.Customers.Items.Concat(World.VIPCustomers.Items).ToList();
        }

        public TimedEventInstance GetTimedEventInstanceForEventType(TimedEventType eventType)
        {
            // Gives the first event of that type, or null when there is none.
            return World.TimedEvents.Items.FirstOrDefault(e => e.EventType == eventType);
        }

        public void IncrementEvent(TrackedEvent trackedEvent)
        {
            // An event with no entry counts from zero, so its first increment stores 1.
            World.EventCounts[trackedEvent] = GetEventCount(trackedEvent) + 1;
        }

        public long GetEventCount(TrackedEvent trackedEvent)
        {
            long count;
            World.EventCounts.TryGetValue(trackedEvent, out count);
            return count;
        }

        public long GetTotalInteractionCount()
        {
            return GetEventCount(TrackedEvent.CustomerInteraction);
        }
    }
}
