using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using CatCafe.AI;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;

namespace CatCafe.Managers
{
    /// <summary>
    /// Cat upgrade costs and rewards, which grow with the level and the rarity, and whether any cat
    /// in the world can be upgraded now; puts the cats and the kitten in the scene.
    /// </summary>
    public class CatManager
    {
        public const int MAX_LEVEL = 10;

        public delegate void OnCatUpgradeStatusChangedHandler(bool catsAvailableForUpgrade);
        public OnCatUpgradeStatusChangedHandler OnCatUpgradeStatusChanged = delegate { };

        DataManager _dataManager;
        WorldManager _worldManager;
        CatAnimator.Factory _catFactory;
        CatAI.Factory _catAIFactory;
        KittenAnimator.Factory _kittenFactory;
        KittenAI.Factory _kittenAIFactory;
        KittenBoxAnimator _kittenBox;

        [Inject]
        public void Initialise(DataManager dataManager, WorldManager worldManager, CatAnimator.Factory catFactory,
            CatAI.Factory catAIFactory, KittenAnimator.Factory kittenFactory, KittenAI.Factory kittenAIFactory,
            KittenBoxAnimator kittenBox)
        {
            _dataManager = dataManager;
            _worldManager = worldManager;
            _catFactory = catFactory;
            _catAIFactory = catAIFactory;
            _kittenFactory = kittenFactory;
            _kittenAIFactory = kittenAIFactory;
            _kittenBox = kittenBox;
        }

        /// <summary>
        /// Each upgrade item is needed level × (rarity + 1) times, so adopting (level 0) needs none.
        /// </summary>
        public List<UpgradeItemProxy> GetItemRequirementsToUpgradeForCatInstance(CatInstance catInstance)
        {
            ItemRarity rarity = _dataManager.CatsDB.GetByID(catInstance.ItemID).Rarity;
            return _dataManager.CatUpgradeItemDB.Items.Select(item => new UpgradeItemProxy(item.ID, (long)catInstance.Level * RarityFactor(rarity))).ToList();
        }

        /// <summary>
        /// SC to reach a level: adopting (level 1) costs 5, the 5 SC a first game starts with; later
        /// levels 5 × level² × (rarity + 1).
        /// </summary>
        public long GetSCRequiredToUpgradeForRarityToLevel(ItemRarity rarity, int level)
        {
            return level <= 1 ? 5L : 5L * level * level * RarityFactor(rarity);
        }

        /// <summary>
        /// Hearts to earn at a level before the next: 10 × level × (rarity + 1); none before adoption.
        /// </summary>
        public long GetHeartRequirementsToUpgradeForRarityAndLevel(ItemRarity rarity, int level)
        {
            return 10L * level * RarityFactor(rarity);
        }

        public long GetXPRewardForUpgradeForRarityToLevel(ItemRarity rarity, int level)
        {
            return 10L * level * RarityFactor(rarity);
        }

        public bool CatsAreAvailableForUpgrade()
        {
            return _worldManager.GetAllCats().Any(CanUpgrade);
        }

        bool CanUpgrade(CatInstance cat)
        {
            ItemRarity rarity = _dataManager.CatsDB.GetByID(cat.ItemID).Rarity;
            InventoryInstance inventory = _worldManager.GetInventory();
            return cat.Level < MAX_LEVEL
                && inventory.SC >= GetSCRequiredToUpgradeForRarityToLevel(rarity, cat.Level + 1)
                && cat.HeartsForLevel >= GetHeartRequirementsToUpgradeForRarityAndLevel(rarity, cat.Level)
                && GetItemRequirementsToUpgradeForCatInstance(cat).All(item => inventory.GetItemAmount(item.id) >= item.amount);
        }

        /// <summary>
        /// An adoption changes which cats can be upgraded, so listeners are told the new status.
        /// </summary>
        public void OnNewCatAdoptedHandler()
        {
            OnCatUpgradeStatusChanged(CatsAreAvailableForUpgrade());
        }

        /// <summary>
        /// Makes sure the cat is in the world's save and puts a copy of the cat prefab, named by its ID
        /// and wearing the skin of that name, in the scene, driven by a CatAI.
        /// </summary>
        public void CreateCatInWorldFromInstance(CatInstance catInstance)
        {
            _worldManager.AddCat(catInstance);
            CatAnimator animator = _catFactory.Create();
            animator.name = catInstance.ItemID;
            BehaviourBase cat = animator.GetComponent<BehaviourBase>();
            cat.transform.position = new Vector2(catInstance.PositionX, catInstance.PositionY);
            cat.ItemInstance = catInstance;
            catInstance.Behaviour = cat;
            animator.SetupAnimator(catInstance.ItemID);
            _catAIFactory.Create(animator, cat);
        }

        /// <summary>
        /// At the game's start: the adopted cats of the loaded world come in and, while the kitten
        /// event is on, the kitten comes out of its opened box.
        /// </summary>
        public void CreateCatsAndKittenInWorld()
        {
            foreach (CatInstance cat in _worldManager.GetAllCats().Where(c => c.Level > 0))
            {
                CreateCatInWorldFromInstance(cat);
            }

            TimedEventInstance kittenEvent = _worldManager.GetTimedEventInstanceForEventType(TimedEventType.KittenEvent);
            if (kittenEvent != null && kittenEvent.IsEventActive)
            {
                new KittenBoxAI(_kittenBox, _kittenBox.GetComponent<BehaviourBase>()).PlayOpenBoxAnimation();
                KittenAnimator kitten = _kittenFactory.Create();
                KittenBehaviour behaviour = kitten.GetComponent<KittenBehaviour>();
                behaviour.ItemInstance = new KittenInstance();
                kitten.SetupAnimator("default");
                _kittenAIFactory.Create(kitten, behaviour);
            }
        }

        int RarityFactor(ItemRarity rarity)
        {
            return (int)rarity + 1;
        }
    }
}
