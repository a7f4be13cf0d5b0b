using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CatCafe.AI;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Interfaces;
using UnityEngine;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Brings customers into the café and answers look-ups on their generated look and bio.
    /// CheckForCustomerArrival says whether new customers may arrive (off during the first-time
    /// intro).
    /// </summary>
    public class CustomerManager : IGameTickable
    {
        private const float DOOR_OPEN_DURATION = 2f;

        public bool CheckForCustomerArrival = true;

        private LocalizationManager _localizationManager;
        private WorldManager _worldManager;
        private DataManager _dataManager;
        private PartLookupManager _partLookupManager;
        private CustomerNameManager _customerNameManager;
        private ResourceManager _resourceManager;
        private NavigationManager _navigationManager;
        private CoroutineRunner _coroutineRunner;
        private DoorAnimator _doorAnimator;
        private CustomerBehaviour.Factory _customerFactory;
        private ThoughtBubble.Factory _thoughtBubbleFactory;
        private VIPThoughtBubble.Factory _vipThoughtBubbleFactory;

        [Inject]
        public void Initialise(LocalizationManager localizationManager, WorldManager worldManager, DataManager dataManager,
            PartLookupManager partLookupManager, CustomerNameManager customerNameManager, ResourceManager resourceManager,
            NavigationManager navigationManager, CoroutineRunner coroutineRunner, DoorAnimator doorAnimator,
            CustomerBehaviour.Factory customerFactory, ThoughtBubble.Factory thoughtBubbleFactory,
            VIPThoughtBubble.Factory vipThoughtBubbleFactory, StartableManager startableManager)
        {
            _localizationManager = localizationManager;
            _worldManager = worldManager;
            _dataManager = dataManager;
            _partLookupManager = partLookupManager;
            _customerNameManager = customerNameManager;
            _resourceManager = resourceManager;
            _navigationManager = navigationManager;
            _coroutineRunner = coroutineRunner;
            _doorAnimator = doorAnimator;
            _customerFactory = customerFactory;
            _thoughtBubbleFactory = thoughtBubbleFactory;
            _vipThoughtBubbleFactory = vipThoughtBubbleFactory;
            startableManager.RegisterForTickUpdates(this);
        }

        /// <summary>
        /// A new random customer comes while none is in the café. Customers with no object yet are
        /// put back where they stood if they had arrived (a loaded save), and enter otherwise.
        /// </summary>
        public void Tick()
        {
            if (CheckForCustomerArrival && _worldManager.GetAllNonVIPCustomersInWorld().Count == 0)
            {
                // The randomizer reads the looks of the world's customers, so this one starts with an
                // empty look.
                _worldManager.World.Customers.AddInstance(new CustomerInstance { RandomCustomerInstance = new RandomCustomerInstance() });
            }

            foreach (CustomerInstance customer in _worldManager.GetAllCustomersInWorld().Where(c => c.Behaviour == null))
            {
                if (customer.Arrived)
                {
                    PutCustomerInWorld(customer, new Vector2(customer.PositionX, customer.PositionY));
                }
                else
                {
                    // Ignored while another customer's entry is held, so customers enter one at a time.
                    _coroutineRunner.StartLoadingCustomerToEnter(CustomerEnters(customer));
                }
            }
        }

        /// <summary>
        /// The door opens and the customer walks in from it to a point in the café, where it stays.
        /// </summary>
        private IEnumerator CustomerEnters(CustomerInstance customer)
        {
            _doorAnimator.StartOpenDoor(DOOR_OPEN_DURATION, true);
            Vector2 point = _navigationManager.FindRandomPointInWorldArea();
            customer.PositionX = point.x;
            customer.PositionY = point.y;
            yield return PutCustomerInWorld(customer, _doorAnimator.transform.position).WalkToPoint(point);
            customer.Arrived = true;
            _coroutineRunner.ClearLoadingCustomerCoroutine();
        }

        /// <summary>
        /// Makes the customer's object with its look, thought bubble and name tag.
        /// </summary>
        private CustomerAI PutCustomerInWorld(CustomerInstance customer, Vector2 position)
        {
            CustomerBehaviour behaviour = _customerFactory.Create();
            behaviour.transform.position = position;
            behaviour.ItemInstance = customer;
            customer.Behaviour = behaviour;

            CustomerAnimator animator = behaviour.GetComponent<CustomerAnimator>();
            animator.SetupManagers(_dataManager, _partLookupManager, _worldManager, _customerNameManager, _coroutineRunner, this, _resourceManager);
            animator.SetupAnimator();
            animator.ApplyCustomerInstanceToAnimator(customer, true);

            ThoughtBubbleBase bubble = customer.IsVIPInstance ? (ThoughtBubbleBase)_vipThoughtBubbleFactory.Create(behaviour) : _thoughtBubbleFactory.Create(behaviour);
            // Both kinds of bubble follow a bone, and every skeleton has the root bone.
            bubble.SetTargetBone(behaviour.transform, animator, "root");
            bubble.TryShow();

            CustomerNameRenderer nameTag = behaviour.GetComponentInChildren<CustomerNameRenderer>();
            nameTag.SetText(GetCustomerName(customer));
            nameTag.SetToVIPTag(customer.IsVIPInstance);
            nameTag.TryShow();
            return new CustomerAI(animator, behaviour);
        }

        public List<CustomerComponentInstance> GetCustomerParts(CustomerInstance customer)
        {
            return customer.RandomCustomerInstance.Components;
        }

        public string GetCustomerName(CustomerInstance customer)
        {
            return customer.RandomCustomerInstance.FirstName;
        }

        /// <summary>
        /// The occupation's localisation key.
        /// </summary>
        public string GetCustomerOccupation(CustomerInstance customer)
        {
            return customer.RandomCustomerInstance.Occupation;
        }

        public string GetDisplayableCustomerOccupation(CustomerInstance customer)
        {
            return _localizationManager.GetString(GetCustomerOccupation(customer));
        }

        public CatTrait[] GetDesiredTraitsForCustomer(CustomerInstance customer)
        {
            return customer.DesiredTraits;
        }
    }
}
