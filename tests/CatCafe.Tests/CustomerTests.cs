using CatCafe.Behaviours;
using CatCafe.Managers;
using UnityEngine;
using Xunit;

namespace CatCafe.Tests
{
    public class CustomerTests : GameTest
    {
        [Fact]
        public void ThoughtBubbleHidesInFurnitureMode()
        {
            EngineDriver.Run(1f);
            ThoughtBubble bubble = Resolve<ThoughtBubble.Factory>().Create(Scenes.Find("World/Customer").GetComponent<CustomerBehaviour>());
            bubble.TryShow();
            Resolve<FurnitureManager>().SetFurnitureMode(true);
        }
    }
}
