using CatCafe.Enums;
using CatCafe.Interfaces;
using CatCafe.Managers;
using UnityEngine;
using Xunit;

namespace CatCafe.Tests
{
    public class StartTests : GameTest
    {
        class Counter : IGameTickable
        {
            public int Ticks;
            public void Tick() { Ticks++; }
        }

        [Fact]
        public void TickablesWaitForTheGameToStart()
        {
            var counter = new Counter();
            StartableManager startable = Resolve<StartableManager>();
            startable.RegisterForTickUpdates(counter);
            Assert.False(startable.IsGameStarted());
            EngineDriver.Run(0.5f);
            Assert.True(startable.IsGameStarted());
            Assert.True(counter.Ticks > 0);
        }

        [Fact]
        public void FirstTimePlayGivesScAndCat003()
        {
            InventoryManager inventory = Resolve<InventoryManager>();
            long before = inventory.GetCurrency(Currency.SC);
            EngineDriver.Run(1f);
            Assert.Equal(before + 5, inventory.GetCurrency(Currency.SC));
            Assert.Contains(Resolve<WorldManager>().GetAllCats(), c => c.ItemID == "CAT_003" && c.Level == 0);
            Assert.False(Resolve<WorldManager>().GetInventory().firstTimePlaying);
        }
    }
}
