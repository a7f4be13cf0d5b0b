using System;
using UnityEngine;
using Zenject;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;

namespace CatCafe.Managers
{
    public class CollectibleManager
    {
        InventoryManager _inventoryManager;

        [Inject]
        public void Initialise(InventoryManager inventoryManager)
        {
            _inventoryManager = inventoryManager;
        }

        /// <summary>
        /// Puts a collectible of the amount at the position, with an icon child carrying its sprite
        /// and particles; an auto-collected one is credited to the inventory at once.
        /// </summary>
        public CollectibleBehaviour CreateCollectible(Currency currency, long amount, Vector3 position, bool autoCollect)
        {
            GameObject collectible = new GameObject("Collectible" + currency);
            collectible.transform.position = position;
            GameObject icon = new GameObject("Icon");
            icon.transform.SetParent(collectible.transform, false);
            icon.AddComponent<SpriteRenderer>();
            icon.AddComponent<ParticleSystemRenderer>();
            CollectibleBehaviour behaviour = collectible.AddComponent<CollectibleBehaviour>();
            behaviour.ItemInstance = new CollectibleInstance(currency, amount, null, null, null, TimeSpan.Zero);
            if (autoCollect)
            {
                _inventoryManager.ModifyCurrency(currency, amount);
            }
            return behaviour;
        }
    }
}
