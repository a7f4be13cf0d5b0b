/*
 * Base state for one customer interaction. It records the customer it belongs to, request and
 * result flags for concluding and suspending, and timestamps saved through long and seconds
 * proxies. The references to managers and to the customer's AI, animator and behaviour are
 * protected and not serialized, so they hold nothing after loading. SetManagersAndObjects must run
 * again before the location, transform or customer getters are used. That method also links the
 * customer's AI back to this interaction.
 */
using System;
using UnityEngine;
using CatCafe;
using CatCafe.AI;
using CatCafe.Instances;
using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Managers;
using CatCafe.Enums;

namespace CatCafe.Instances
{
    [Serializable]
    public class InteractionInstance : ItemInstance
    {
        public string CustomerID;
        
        public bool InteractionHasConcluded;
        public bool InteractionShouldConclude;
        public bool InteractionIsSuspended;
        public bool InteractionShouldSuspend;

        [NonSerialized] public DateTime InteractionStartTime;
        public long InteractionStartTimeProxy;

        [NonSerialized] public DateTime SuspendStartTime;
        public long SuspendStartTimeProxy;

        [NonSerialized] public DateTime ResumeTime;
        public long ResumeTimeProxy;

        [NonSerialized] public TimeSpan InteractionSuspendDuration;
        public double InteractionSuspendDurationProxy;

        protected CustomerInstance _customerInstance;
        protected CustomerAnimator _customerAnimator;
        protected CustomerBehaviour _customerBehaviour;
        protected CustomerAI _customerAI;

        protected InteractionManager _interactionManager;
        protected FurnitureManager _furnitureManager;
        protected TimeManager _timeManager;
        protected DataManager _dataManager;
        protected WorldBounds _worldBounds;
        protected NavigationManager _navigationManager;

        public InteractionInstance()
        {
        }

        /// <summary>
        /// References are set first because InteractionStartTime reads the clock from _timeManager.
        /// </summary>
        public InteractionInstance(InteractionManager interactionManager, NavigationManager navigationManager, TimeManager timeManager, FurnitureManager furnitureManager, DataManager dataManager, WorldBounds worldBounds, CustomerInstance customer)
        {
            SetManagersAndObjects(customer, interactionManager, navigationManager, timeManager, furnitureManager, dataManager, worldBounds);
            InteractionHasConcluded = false;
            InteractionStartTime = _timeManager.GetTime();
        }

        /// <summary>
        /// Copies the customer's InstanceID into CustomerID so the saved ID matches the linked
        /// customer. The casts require the customer's Behaviour.AI to be a CustomerAI and the AI's
        /// Behaviour to be a CustomerBehaviour; any other type throws InvalidCastException. Setting
        /// the AI's InteractionInstance to this makes the AI and the interaction point at each
        /// other.
        /// </summary>
        public void SetManagersAndObjects(CustomerInstance customerInstance, InteractionManager interactionManager, NavigationManager navigationManager, TimeManager timeManager, FurnitureManager furnitureManager, DataManager dataManager, WorldBounds worldBounds)
        {
            _customerInstance = customerInstance;
            CustomerID = customerInstance.InstanceID;

            _interactionManager = interactionManager;
            _navigationManager = navigationManager;
            _timeManager = timeManager;
            _furnitureManager = furnitureManager;
            _dataManager = dataManager;
            _worldBounds = worldBounds;

            _customerAI = (CustomerAI)_customerInstance.Behaviour.AI;
            _customerAI.InteractionInstance = this;

            _customerAnimator = _customerAI.Animator;
            _customerBehaviour = (CustomerBehaviour)_customerAI.Behaviour;
        }

        /// <summary>
        /// Dates go through ToBinary and the suspend duration through total seconds, and
        /// OnAfterDeserialize must restore the same four fields.
        /// </summary>
        public override void OnBeforeSerialize()
        {
            base.OnBeforeSerialize();
            InteractionStartTimeProxy = InteractionStartTime.ToBinary();
            SuspendStartTimeProxy = SuspendStartTime.ToBinary();
            ResumeTimeProxy = ResumeTime.ToBinary();
            InteractionSuspendDurationProxy = InteractionSuspendDuration.TotalSeconds;
        }

        public override void OnAfterDeserialize()
        {
            base.OnAfterDeserialize();
            InteractionStartTime = DateTime.FromBinary(InteractionStartTimeProxy);
            SuspendStartTime = DateTime.FromBinary(SuspendStartTimeProxy);
            ResumeTime = DateTime.FromBinary(ResumeTimeProxy);
            InteractionSuspendDuration = TimeSpan.FromSeconds(InteractionSuspendDurationProxy);
        }

        ///Call to suspend this interaction instance this frame. The interaction may run for a few frames while the customer moves to the nearest walking route.
        public void SuspendInteraction()
        {
            // Only raises the request flag; this class never sets InteractionIsSuspended itself.
            InteractionShouldSuspend = true;
        }

        public Vector2 GetInteractionLocation()
        {
            // Returns the customer's current world position, dropping z in the Vector3 to Vector2
            // conversion.
            return _customerBehaviour.transform.position;
        }

        public Transform GetCustomerTransform()
        {
            return _customerBehaviour.transform;
        }

        public CustomerInstance GetCustomerInstance()
        {
            return _customerInstance;
        }
    }
}
