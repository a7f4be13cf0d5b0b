/*
 * Checks customers from their arrival onward: the look and name a new customer instance gets from
 * its animator, the walk in through the door, name tags and the countdown timer. It also covers
 * thought bubbles and their hiding in furniture and snapshot modes, interactions, collectable
 * rewards, the door and the drag hint. The constructor runs the engine 0.1 s before every case, so
 * the first customer's object, named Customer, exists when a case starts. Cases step time with
 * EngineDriver and reach managers and factories through Resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CatCafe.AI;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UI.CollectableUI;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace CatCafe.Tests
{
    public class CustomerTests : GameTest
    {
        public CustomerTests()
        {
            EngineDriver.Run(0.1f);
        }

        // The customer who comes in at the game's start.
        GameObject Arrived => GameObject.Find("Customer");

        CustomerAnimator Customer()
        {
            return Arrived.GetComponent<CustomerAnimator>();
        }

        // Every name in the boys' or girls' lists of all origins.
        IEnumerable<string> Names(bool female)
        {
            // Reflects over CustomerNameManager's public fields whose names contain Girl or Boy.
            // It reads each as a DataProvider<CustomerNameData> and collects every name they hold.
            var names = Resolve<CustomerNameManager>();
            return typeof(CustomerNameManager).GetFields().Where(f => f.Name.Contains(female ? "Girl" : "Boy"))
                .SelectMany(f => ((DataProvider<CustomerNameData>)f.GetValue(names)).Items.Select(n => n.Name));
        }

        [Fact]
        public void FirstCustomerOfANewWorldIsAnAmericanManAndKeepsHisLook()
        {
            // A fresh instance applied before any interaction event gets the first-customer look:
            // an American man aged 21 to 39 with a known occupation.
            CustomerAnimator animator = Customer();
            var customer = new CustomerInstance();
            animator.ApplyCustomerInstanceToAnimator(customer, true);
            RandomCustomerInstance look = customer.RandomCustomerInstance;
            Assert.Equal(Ethnicity.America, look.Ethnicity);
            Assert.False(look.IsFemale);
            Assert.Contains(Resolve<CustomerNameManager>().AmericanBoyNamesDB.Items, n => n.Name == look.FirstName);
            Assert.InRange(look.Age, 21, 39);
            Assert.NotNull(Resolve<DataManager>().CustomerOccupationDB.GetByID(look.Occupation));
            List<string> parts = look.Components.Select(c => c.PartID).ToList();

            // Serialises the instance and reads it back through JsonUtility. After the skin is set
            // to 1, applying the loaded instance restores customersSkin, the same name and parts,
            // and the last part on the Top slot.
            var saved = JsonUtility.FromJson<CustomerInstance>(JsonUtility.ToJson(customer));
            animator.SkeletonAnimation.Skeleton.SetSkin("1");
            animator.ApplyCustomerInstanceToAnimator(saved, true);
            Assert.Equal(look.FirstName, saved.RandomCustomerInstance.FirstName);
            Assert.Equal(parts, saved.RandomCustomerInstance.Components.Select(c => c.PartID));
            Assert.Equal("customersSkin", animator.SkeletonAnimation.Skeleton.Skin.Name);
            Assert.Equal(parts.Last(), animator.SkeletonAnimation.Skeleton.FindSlot("Top").Attachment.Name);
        }

        [Fact]
        public void ACustomerComesInThroughTheDoorAndWaitsInTheCafe()
        {
            SpriteRenderer door = Scenes.Find("World/Door/Door").GetComponent<SpriteRenderer>();
            Assert.Equal("RedDoor_1_Open", door.sprite.name);
            // Within 10 s the open door closes and a single customer has arrived inside the world
            // bounds, with its stored position matching its object.
            EngineDriver.Run(10f);
            Assert.Equal("RedDoor_1", door.sprite.name);
            CustomerInstance customer = Assert.Single(Resolve<WorldManager>().GetAllCustomersInWorld());
            Vector2 position = customer.Behaviour.transform.position;
            Assert.True(customer.Arrived);
            Assert.IsType<CustomerAI>(customer.Behaviour.AI);
            Assert.Equal(new Vector2(customer.PositionX, customer.PositionY), position);
            Assert.True(Resolve<WorldBounds>().IsPointInBounds(position));
            Assert.Equal(customer.RandomCustomerInstance.FirstName, Arrived.transform.Find("NameTag/FrontText").GetComponent<TextMesh>().text);
            // A trip through furniture mode leaves the name tag showing.
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            Assert.True(Arrived.transform.Find("NameTag/FrontText").gameObject.activeSelf);
            Assert.True(Vector2.Distance(GameObject.Find("ThoughtBubble").transform.position, position) < 0.1f);
        }

        [Fact]
        public void LaterCustomersVaryAndWomenGetGirlsNames()
        {
            CustomerAnimator animator = Customer();
            // After one CustomerInteraction event, 40 fresh instances must include a woman and
            // more than one origin.
            Resolve<WorldManager>().IncrementEvent(TrackedEvent.CustomerInteraction);
            List<RandomCustomerInstance> looks = Enumerable.Range(0, 40).Select(i => new CustomerInstance()).Select(c =>
            {
                animator.ApplyCustomerInstanceToAnimator(c, true);
                return c.RandomCustomerInstance;
            }).ToList();
            Assert.Contains(looks, l => l.IsFemale);
            Assert.True(looks.Select(l => l.Ethnicity).Distinct().Count() > 1);
            foreach (RandomCustomerInstance look in looks)
            {
                Assert.Contains(look.FirstName, Names(look.IsFemale));
                Assert.InRange(look.Age, 21, 39);
                // No draw wears the VIP hat, and none wears the top kept for the other sex.
                Assert.DoesNotContain(look.Components, c => c.PartID == "PART_VIP_HAT");
                Assert.DoesNotContain(look.Components, c => c.PartID == (look.IsFemale ? "PART_TOP_SHIRT" : "PART_TOP_DRESS"));
            }
        }

        [Fact]
        public void NamesComeFromTheListOfTheOriginAndSex()
        {
            var names = Resolve<CustomerNameManager>();
            // The bool here is true for a boys' list, the opposite sense of IsFemale: false draws
            // from the Chinese girls' names, true from the Ethiopian boys'.
            string girl = names.GetRandomFirstName(Ethnicity.China, false), boy = names.GetRandomFirstName(Ethnicity.Ethiopia, true);
            Assert.Contains(names.ChineseGirlNamesDB.Items, n => n.Name == girl);
            Assert.Contains(names.EthiopianBoyNamesDB.Items, n => n.Name == boy);
            // NO_B_1 in the Norwegian boys' list is Lars.
            Assert.Equal("Lars", names.LookupFirstName("NO_B_1", Ethnicity.Norway, true));
        }

        [Fact]
        public void NameTagFadesInAndOutAndTimerCountsDown()
        {
            var tag = Arrived.transform.Find("NameTag").GetComponent<CustomerNameRenderer>();
            tag.SetText("Jake");
            // The VIP tag colours the text pink. A 2 s peek shows it fully opaque at 1 s and has
            // it hidden by 4 s.
            tag.SetToVIPTag(true);
            tag.PeekAtWidget(2f);
            EngineDriver.Run(1f);
            var text = Arrived.transform.Find("NameTag/FrontText").GetComponent<TextMesh>();
            Assert.Equal("Jake", text.text);
            Assert.True(text.color.a >= 1f);
            Assert.Equal(ColourReference.GetColour(ColourEnum.PinkColourText).r, text.color.r);
            EngineDriver.Run(3f);
            Assert.False(text.gameObject.activeSelf);

            var timer = Arrived.transform.Find("Timer").GetComponent<CustomerTimer>();
            var timerText = Arrived.transform.Find("Timer/TimerText").GetComponent<TextMesh>();
            // Set 90 s ahead, the timer reads 1m 29s after 0.5 s. Skipping 80 s leaves under 10 s
            // and the text still shown; 10 s more passes the end and hides it.
            timer.SetInteractionTime(Resolve<TimeManager>().GetTime().AddSeconds(90));
            EngineDriver.Run(0.5f);
            Assert.True(timerText.gameObject.activeSelf);
            Assert.StartsWith("1m 29s", timerText.text);
            Resolve<TimeManager>().SkipTime(TimeSpan.FromSeconds(80));
            EngineDriver.Run(0.1f);
            Assert.True(timerText.gameObject.activeSelf);
            Resolve<TimeManager>().SkipTime(TimeSpan.FromSeconds(10));
            EngineDriver.Run(0.1f);
            Assert.False(timerText.gameObject.activeSelf);
        }

        [Fact]
        public void ThoughtBubbleFollowsHidesInModesAndForwardsTaps()
        {
            var customer = Arrived.GetComponent<CustomerBehaviour>();
            // The factory makes a bubble for the customer, which then follows the transform given
            // by SetTarget.
            ThoughtBubble bubble = Resolve<ThoughtBubble.Factory>().Create(customer);
            bubble.SetTarget(customer.transform);
            // At speed 4 the customer reaches (2, 1) within 2 s, and the bubble is there with it.
            customer.MoveToPoint(new Vector2(2f, 1f), 4f);
            EngineDriver.Run(2f);
            Assert.True(Vector2.Distance(new Vector2(2f, 1f), bubble.transform.position) < 0.1f);
            // Unfocusing returns 0.75.
            Assert.Equal(0.75f, bubble.SetFocus(false));
            bubble.SetAlert(true);
            GameObject view = bubble.transform.Find("ThoughtBubbleRenderer").gameObject;
            bubble.TryShow();
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            Assert.False(view.activeSelf);
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            Assert.True(view.activeSelf);
            Resolve<SnapshotModeManager>().EnterSnapshotMode();
            Assert.False(view.activeSelf);
            // The mode still on keeps the bubble hidden when the other one ends.
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            Assert.False(view.activeSelf);
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            Resolve<SnapshotModeManager>().ExitSnapshotMode();
            Assert.False(view.activeSelf);
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            // With both modes off again, a tap on the bubble selects its customer.
            EngineDriver.Tap(bubble.gameObject);
            Assert.True(customer.IsSelected);
        }

        [Fact]
        public void KilledBubblesLeaveModeChangesWorking()
        {
            var customer = Arrived.GetComponent<CustomerBehaviour>();
            // One bubble of each kind is killed before a live bubble is made; mode changes must
            // still hide and show the live one.
            Resolve<ThoughtBubble.Factory>().Create(customer).Kill();
            Resolve<VIPThoughtBubble.Factory>().Create(customer).Kill();
            EngineDriver.Run(0.1f);
            ThoughtBubble live = Resolve<ThoughtBubble.Factory>().Create(customer);
            live.TryShow();
            Resolve<FurnitureManager>().SetFurnitureMode(true);
            Resolve<FurnitureManager>().SetFurnitureMode(false);
            Assert.True(live.transform.Find("ThoughtBubbleRenderer").gameObject.activeSelf);
        }

        [Fact]
        public void VIPBubbleShowsTraitsOrTheAlert()
        {
            VIPThoughtBubble bubble = Resolve<VIPThoughtBubble.Factory>().Create(Arrived.GetComponent<CustomerBehaviour>());
            EngineDriver.Run(0.1f);
            // One trait fills the first of three slots with its sprite and the other two with
            // Icon_Help. The alert then hides all three and shows the attention icon.
            bubble.SetupTraits(new[] { CatTrait.Shy }, Color.white);
            SpriteRenderer[] slots = bubble.transform.Find("ThoughtBubbleRenderer/VIPView").GetComponentsInChildren<SpriteRenderer>();
            Assert.Equal(new[] { "Shy", "Icon_Help", "Icon_Help" }, slots.Select(s => s.sprite.name));
            bubble.SetAlert(true);
            Assert.All(slots, s => Assert.False(s.enabled));
            Assert.True(bubble.transform.Find("ThoughtBubbleRenderer/AttentionIcon").GetComponent<SpriteRenderer>().enabled);
        }

        [Fact]
        public void InteractionKnowsItsCustomerStartAndLocation()
        {
            var behaviour = Arrived.GetComponent<CustomerBehaviour>();
            behaviour.transform.position = new Vector2(1.5f, -2f);
            // The AI is built before the interaction. Building the interaction for a customer
            // whose Behaviour is this one links it to that AI, as the Same check shows.
            var ai = new CustomerAI(Customer(), behaviour);
            var customer = new CustomerInstance { Behaviour = behaviour };
            DateTime before = Resolve<TimeManager>().GetTime();
            var interaction = new InteractionInstance(Resolve<InteractionManager>(), Resolve<NavigationManager>(), Resolve<TimeManager>(),
                Resolve<FurnitureManager>(), Resolve<DataManager>(), Resolve<WorldBounds>(), customer);
            Assert.InRange(interaction.InteractionStartTime, before, Resolve<TimeManager>().GetTime());
            Assert.Equal(customer.InstanceID, interaction.CustomerID);
            Assert.Same(interaction, ai.InteractionInstance);
            // The location is the behaviour's position, (1.5, -2).
            Assert.Equal(new Vector2(1.5f, -2f), interaction.GetInteractionLocation());
            interaction.SuspendInteraction();
            Assert.True(interaction.InteractionShouldSuspend);
        }

        [Fact]
        public void TappedCollectableCreditsScOnArrival()
        {
            var inventory = Resolve<InventoryManager>();
            long sc = inventory.GetCurrency(Currency.SC);
            // A 10 SC collectable at (1, -3): after the tap, SC is still unchanged at 0.5 s and
            // credited by 2 s, when the object is gone.
            Resolve<CollectableUIBehaviour.Factory>().Create(Currency.SC, 10, new Vector2(1f, -3f), false);
            EngineDriver.Run(0.1f);
            GameObject reward = Scenes.Find("UI/CollectableCanvas/CollectableUI");
            Assert.Equal("10", reward.transform.Find("RewardValue").GetComponent<Text>().text);
            Program.Call("UI/CollectableCanvas/CollectableUI", "CollectableUIButton.CollectableUITapped");
            EngineDriver.Run(0.5f);
            Assert.Equal(sc, inventory.GetCurrency(Currency.SC));
            EngineDriver.Run(1.5f);
            Assert.Equal(sc + 10, inventory.GetCurrency(Currency.SC));
            // Unity's overloaded == reports a destroyed object as null, which Assert.Null would
            // not see.
            Assert.True(reward == null);
        }

        [Fact]
        public void HeartsFlyToTheHeartsText()
        {
            var customer = new CustomerInstance { RandomCustomerInstance = new RandomCustomerInstance { FirstName = "Jake" } };
            // A hearts delivery carries the customer's first name and moves toward HeartsText. It
            // is closer after 0.05 s and has credited 3 hearts by 0.55 s.
            CollectableUIBehaviour hearts = Resolve<CollectableUIBehaviour.Factory>().CreateDeliveryCollectable(
                Currency.Hearts, 3, new Vector2(20f, -20f), true, customer, new CatInstance { ItemID = "CAT_003" });
            Assert.Equal("Jake", hearts._collectableInstance.CustomerName);
            Vector3 target = Scenes.Find("UI/HUD/HeartsText").transform.position;
            EngineDriver.Run(0.05f);
            Assert.True(Vector2.Distance(hearts.transform.position, target) < Vector2.Distance(new Vector2(20f, -20f), target));
            EngineDriver.Run(0.5f);
            Assert.Equal(3, Resolve<InventoryManager>().GetCurrency(Currency.Hearts));
        }

        [Fact]
        public void DoorOpensForTheDurationThenCloses()
        {
            SpriteRenderer door = Scenes.Find("World/Door/Door").GetComponent<SpriteRenderer>();
            // Opened for 2 s: still open at 1.9 s, closed by 2.1 s.
            Scenes.Find("World/Door").GetComponent<DoorAnimator>().StartOpenDoor(2f, true);
            EngineDriver.Run(1.9f);
            Assert.Equal("RedDoor_1_Open", door.sprite.name);
            EngineDriver.Run(0.2f);
            Assert.Equal("RedDoor_1", door.sprite.name);
        }

        [Fact]
        public void DragHintPointsFromTheOpenList()
        {
            var hint = Scenes.Find("UI/DragHint").GetComponent<DragHint>();
            SpriteRenderer arrow = Scenes.Find("UI/DragHint/Arrow").GetComponent<SpriteRenderer>();
            MeshRenderer text = Scenes.Find("UI/DragHint/Text").GetComponent<MeshRenderer>();
            // With the furniture list open, the hint sits at (-2, -4) showing only the arrow. A
            // selected customer with the list closed moves it to (2, -4) and shows the text.
            hint.SetWidgetActive(true);
            Assert.Equal(new Vector3(-2f, -4f, 0f), hint.transform.position);
            Assert.True(arrow.enabled);
            Assert.False(text.enabled);

            var behaviour = Arrived.GetComponent<CustomerBehaviour>();
            behaviour.IsSelected = true;
            Scenes.Find("UI/ItemSelection/FurnitureScrollView").SetActive(false);
            hint.SetWidgetActive(true);
            Assert.Equal(new Vector3(2f, -4f, 0f), hint.transform.position);
            Assert.True(text.enabled);
            // A customer on the counter-clockwise side of the arrow's up-left direction: the arrow
            // turns to it.
            arrow.sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0f, 0f, 64f, 64f), new Vector2(0.5f, 0.5f));
            behaviour.transform.position = new Vector2(-3f, -6f);
            hint.SetWidgetActive(true);
            // From the hint at (2, -4) to the customer at (-3, -6) is (-5, -2); the arrow's
            // rotated up-left must point within 0.1° of it.
            Assert.True(Vector2.Angle(arrow.transform.rotation * new Vector3(-1f, 1f), new Vector2(-5f, -2f)) < 0.1f);
            // Deactivating hides both the arrow and the text.
            hint.SetWidgetActive(false);
            Assert.False(arrow.enabled || text.enabled);
        }
    }
}
