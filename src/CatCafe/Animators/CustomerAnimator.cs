/*
 * Animates a customer's Spine skeleton. SetupManagers stores the managers, and SetupAnimator fills
 * the mode, tick, pre-animation and duration tables, starts in Idle and finds the arm and back
 * renderers by name. ApplyCustomerInstanceToAnimator then builds a CustomerRandomizer from the
 * stored managers and either reapplies the parts already generated for the instance or randomizes
 * new ones and stores them on it. A blink loop plays a one-shot blink on track 1 at random
 * intervals in every mode, and each tick can re-derive the arm and back sorting orders from
 * position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CatCafe.CustomerGenerator;
using CatCafe.Data;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using Talbefen.Extensions;
using Spine.Unity;
using UnityEngine;

namespace CatCafe.Animators
{
    public class CustomerAnimator : AnimatorBase
    {
        DataManager _dataManager;
        PartLookupManager _partLookupManager;
        CustomerNameManager _customerNameManager;
        WorldManager _worldManager;
        CustomerManager _customerManager;
        ResourceManager _resourceManager;


        /// <summary>
        /// Default offsets over the position order: right arm 3, back 2, left arm 1, so at one
        /// position the right arm draws over the back and the back over the left arm.
        /// </summary>
        private readonly int R_ARM_OFFSET_DEFAULT = 3;
        private readonly int L_ARM_OFFSET_DEFAULT = 1;
        private readonly int BACK_OFFSET_DEFAULT = 2;
        private float _blinkPeriodMin = 2;
        private float _blinkPeriodMax = 6;
        public MeshRenderer RArmRenderer;
        public MeshRenderer LArmRenderer;
        public MeshRenderer BackRenderer;
        public int RArmOffset;
        public int LArmOffset;
        public int BackOffset;

        /// <summary>
        /// Built anew on each ApplyCustomerInstanceToAnimator call and null until the first one.
        /// </summary>
        public CustomerRandomizer CustomerRandomizer;

        //Instance
        public CustomerInstance _customerInstance;
        
        // Blinking
        Coroutine _blinkCoroutine;

        private CoroutineRunner _coroutineRunner;

        /** Called directly after customer has been spawned. */
        public void SetupManagers(DataManager dataManager, PartLookupManager partLookupManager,
            WorldManager worldManager, CustomerNameManager customerNameManager, CoroutineRunner coroutineRunner,
            CustomerManager customerManager, ResourceManager resourceManager)
        {
            _dataManager = dataManager;
            _partLookupManager = partLookupManager;
            _worldManager = worldManager;
            _customerNameManager = customerNameManager;
            _coroutineRunner = coroutineRunner;
            _customerManager = customerManager;
            _resourceManager = resourceManager;
        }

        public override void Tick()
        {
            base.Tick();
            if (ShouldUpdateRendererSortingOrder)
            {
                UpdateRendererSortingOrders();
            }
        }

        /// <summary>
        /// Wait_No_Pre shares Waiting's poses but has no entry in _modesToPres below, so it skips
        /// Tap_Wait_Pre.
        /// </summary>
        public void SetupAnimator()
        {
            // Setup Modes.
            _modesToPoses = new Dictionary<AnimationMode, string[]>
            {
                { AnimationMode.Entering, new[] { "Enter" } },
                { AnimationMode.Walking, new[] { "Walk" , "Walk_Tick" } },
                { AnimationMode.Idle, new[] { "Idle" } },
                { AnimationMode.Sitting_Floor, new[] { "Floor_Sit" } },
                { AnimationMode.Sitting_Couch, new[] { "Sofa_Sit", "Sofa_Sit2" } },
                { AnimationMode.Conversing, new[] { "Talk" } },
                { AnimationMode.Interacting, new [] { "Stand_Pat" } },
                { AnimationMode.Unsure, new[] { "Idle" } },
                { AnimationMode.Excited, new[] { "Tap_Wait2" } },
                { AnimationMode.WaitForKitten, new [] {"Floor_Sit"}},
                { AnimationMode.Laughing, new[] { "Talk_Listen" } },
                { AnimationMode.Waiting, new[] { "Tap_Wait" , "Tap_Wait3"} },
                { AnimationMode.Wait_No_Pre, new[] { "Tap_Wait" , "Tap_Wait3"} },
                { AnimationMode.Interacting_Kitten_A, new[] { "Stand_Hold_Kitten_1" } },
                { AnimationMode.Interacting_Kitten_B, new[] { "Stand_Hold_Kitten_2" } },
                { AnimationMode.Interacting_Kitten_C, new[] { "Stand_Hold_Kitten_3" } },
                { AnimationMode.Carrying, new[] { "Stand_Hold_Walk" } },
                { AnimationMode.Leaving, new[] { "Walk" } },
                { AnimationMode.Stand_Look_Down, new[] { "Idle_Look_Down" } },
                { AnimationMode.Floor_Sit_Look_Down, new[] { "Floor_Sit_Look_Down" } },
                { AnimationMode.Chair_Sit_Look_Down, new[] { "Chair_Sit_Look_Down" } }
            };

            // The Talk pose lists Talk itself as its tick.
            _posesToTicks = new Dictionary<string, List<string>>
            {
                {
                    "Floor_Sit",
                    new List<string> { "Floor_Sit_Tick" }
                },
                {
                    "Idle",
                    new List<string> { "Idle_Tick" }
                },
                {
                    "Sofa_Sit",
                    new List<string> { "Sofa_Sit_Tick" }
                },
                {
                    "Talk",
                    new List<string> { "Talk" }
                }
            };

            // Only Waiting and Leaving have pre-animations, and Leaving has two to choose from.
            _modesToPres = new Dictionary<AnimationMode, string[]>
            {
                {
                    AnimationMode.Waiting,
                    new[] { "Tap_Wait_Pre" }
                },
                {
                    AnimationMode.Leaving,
                    new[] { "Walk_Exit", "Walk_Exit_2" }
                }
            };

            _ticksToDurations = new Dictionary<string, float>
            {
                { "Idle_Tick", 20 },
                { "Idle_Tick_2", 2 }
            };
            
            // Get Skeleton.
            SkeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            _animationState = SkeletonAnimation.AnimationState;

            SetMode(Enums.AnimationMode.Idle);

            // Setup Renderer.
            var meshRenderers = GetComponentsInChildren<MeshRenderer>();
            // Renderers are matched by object name; an unlisted name leaves that renderer null,
            // which UpdateRendererSortingOrders skips.
            foreach (var meshRenderer in meshRenderers)
            {
                switch (meshRenderer.name)
                {
                    case "Base":
                        BaseRenderer = meshRenderer;
                        break;
                    case "R_Arm":
                        RArmRenderer = meshRenderer;
                        break;
                    case "L_Arm":
                        LArmRenderer = meshRenderer;
                        break;
                    case "Back":
                        BackRenderer = meshRenderer;
                        break;
                }
            }
            
            ResetRendererSortingOrders();
            ReadyForStartup();
        }

        public override void GameStarted()
        {
            base.GameStarted();
            // Unity's overloaded equality makes this false once the object is destroyed, so no
            // blink loop is started on a destroyed customer.
            if (this != null)
            {
                StartBlinkRoutine();
            }
        }

        public void ApplyCustomerInstanceToAnimator(CustomerInstance customerInstance, bool instant)
        {
            // Set instance.
            _customerInstance = customerInstance;
            // Needs SetupManagers first; the randomizer gets this animator plus the stored
            // managers.
            CustomerRandomizer = new CustomerRandomizer(_dataManager, _partLookupManager, _worldManager, this,
                _customerNameManager, _coroutineRunner, _resourceManager);

            // If random attribute is set.
            if (customerInstance.HasRandomInstanceGenerated)
            {
                // Apply data.
                CustomerRandomizer.ApplyCustomerParts(_customerManager.GetCustomerParts(_customerInstance), instant);
                customerInstance.HasRandomInstanceGenerated = true;
            }
            // Else generate a new random customer.
            else
            {
                // This sets the flag on the instance, so a later call takes the branch above.
                GenerateNewRandomCustomer(instant);
            }

            StartBlinkRoutine();
        }

        /// <summary>
        /// Any earlier loop is stopped first so only one runs; on an inactive object none is
        /// started, since Unity cannot start coroutines there.
        /// </summary>
        public void StartBlinkRoutine()
        {
            // Start Blink Routine.
            if (_blinkCoroutine != null)
            {
                StopCoroutine(_blinkCoroutine);
            }

            if (isActiveAndEnabled)
            {
                _blinkCoroutine = StartCoroutine(BlinkCoroutine());
            }
        }

        public void GenerateNewRandomCustomer(bool instant)
        {
            // Needs CustomerRandomizer and _customerInstance, both set by
            // ApplyCustomerInstanceToAnimator.
            RandomCustomerInstance randomCustomerInstance = CustomerRandomizer.RandomizeCustomer(instant);
            _customerInstance.RandomCustomerInstance = randomCustomerInstance;
            _customerInstance.HasRandomInstanceGenerated = true;
        }

        /// <summary>
        /// Unlike the cat animator, no mode or animation stops the blink loop here.
        /// </summary>
        public override void SetMode(AnimationMode mode)
        {
            base.SetMode(mode);
        }
        
        public void HaltAnimation()
        {
            // Freezes every track of the animation state, blinks included; the blink loop keeps
            // setting track 1, but nothing advances until ResumeAnimation restores a time scale of
            // 1.
            _animationState.TimeScale = 0;
        }
        
        public void ResumeAnimation()
        {
            _animationState.TimeScale = 1;
        }

        public void SetAnimationOnTrack(string animationName, int trackIndex)
        {
            // Loops the animation on the given track; track 1 is also where the blink loop sets
            // its blinks, so the two replace each other there.
            SkeletonAnimation.AnimationState.SetAnimation(trackIndex, animationName, true);
        }

        public void SetMixDuration(float duration)
        {
            // Writes the default mix onto the skeleton data asset, which is shared, not onto this
            // animator's own state.
            SkeletonAnimation.SkeletonDataAsset.defaultMix = duration;
        }

        public override float PlayAnimationAndGetDuration(string animation)
        {
            return base.PlayAnimationAndGetDuration(animation);
        }

        public override void ResetRendererSortingOrders()
        {
            base.ResetRendererSortingOrders();
            RArmOffset = R_ARM_OFFSET_DEFAULT;
            LArmOffset = L_ARM_OFFSET_DEFAULT;
            BackOffset = BACK_OFFSET_DEFAULT;
        }

        public override void UpdateRendererSortingOrders()
        {
            base.UpdateRendererSortingOrders();
            // Position is always this object's own, with no ReferenceBehaviour fallback as in the
            // cat animator. Example: order 100 and layer offset 0 give the right arm 103, the back
            // 102 and the left arm 101.
            if (RArmRenderer != null)
            {
                RArmRenderer.sortingOrder =
                    CalculateSortingOrderFromCoordinate(transform.position) + (RArmOffset + _sortingLayerOffset);
            }

            if (LArmRenderer != null)
            {
                LArmRenderer.sortingOrder =
                    CalculateSortingOrderFromCoordinate(transform.position) + (LArmOffset + _sortingLayerOffset);
            }

            if (BackRenderer != null)
            {
                BackRenderer.sortingOrder =
                    CalculateSortingOrderFromCoordinate(transform.position) + (BackOffset + _sortingLayerOffset);
            }
        }
        
        IEnumerator BlinkCoroutine()
        {
            // System clock time, so blinks keep their schedule regardless of Time.timeScale; each
            // wait is drawn between 2 and 6 seconds.
            DateTime nextBlinkTime = DateTime.Now + TimeSpan.FromSeconds(UnityEngine.Random.Range(_blinkPeriodMin, _blinkPeriodMax));

            while (true)
            {
                if (nextBlinkTime - DateTime.Now <= TimeSpan.Zero)
                {
                    _animationState.SetAnimation(1, "Blink_Normal", false);
                    nextBlinkTime = DateTime.Now + TimeSpan.FromSeconds(
                                        UnityEngine.Random.Range(_blinkPeriodMin, _blinkPeriodMax));
                }

                yield return 0;
            }
        }

        public void ResetSkin()
        {
            SkeletonAnimation.skeleton.SetSkin("1");
        }
    }
}
