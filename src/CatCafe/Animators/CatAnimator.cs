/*
 * Drives a cat's Spine skeleton. SetupAnimator fills the base class's mode-to-pose, pose-to-tick
 * and duration tables, picks the skin, finds the head and left-ear renderers by name and starts in
 * Idle. SetPersonalityAnimations then narrows the sitting, sleeping and walking pose sets to what
 * the cat's personality data enables, and hangs personality ticks on the sitting poses. A blink
 * loop plays a one-shot blink on track 1 at random intervals, and each SetMode and
 * PlayAnimationAndGetDuration call checks a list of animations during which that loop is stopped.
 * Each tick can re-derive the head and ear sorting orders from position so they layer over the
 * body.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace CatCafe.Animators
{
    public class CatAnimator : AnimatorBase
    {
        /// <summary>
        /// Default offsets added on top of the position-based sorting order; the head sits one
        /// above the left ear, so at the same position the head is drawn over the ear.
        /// </summary>
        private readonly int HEADER_RENDERER_OFFSET_DEFAULT = 2;
        private readonly int L_EAR_RENDERER_OFFSET_DEFAULT = 1;
        /// <summary>
        /// Bounds, in seconds, of the random wait between blinks; each wait is drawn afresh from
        /// this range.
        /// </summary>
        private float _blinkPeriodMin = 2;
        private float _blinkPeriodMax = 6;

        /// <summary>
        /// Animations during which the blink loop is stopped; it stays null until SetupAnimator,
        /// and UpdateBlinkCoroutine does nothing while it is null.
        /// </summary>
        private List<string> _dontBlinkAnimations;

        /// <summary>
        /// Offsets that other code may change; ResetRendererSortingOrders puts them back to the
        /// defaults above.
        /// </summary>
        public int HeadRendererOffset;
        public int LEarRendererOffset;

        public MeshRenderer HeadRenderer;
        public MeshRenderer LEarRenderer;

        public string LastAnimation;

        /// <summary>
        /// Handle to the running blink loop, or null when it is stopped; kept so a new loop is only
        /// started after the old one is stopped.
        /// </summary>
        Coroutine _blinkCoroutine;

        /// <summary>
        /// Must run before SetPersonalityAnimations and before ticking, since it builds every table
        /// those read and fetches the skeleton.
        /// </summary>
        public virtual void SetupAnimator(string skinName)
        {
            // Modes with more than one pose give the base class a set to choose from; personality
            // data later replaces the Sitting_Floor, Sleeping and Walking entries.
            _modesToPoses = new Dictionary<Enums.AnimationMode, string[]>
            {
                {Enums.AnimationMode.Walking, new[] {"Walk"}},
                {Enums.AnimationMode.Running, new[] {"Run"}},
                {Enums.AnimationMode.Idle, new[] {"Idle"}},
                {
                    Enums.AnimationMode.Sitting_Floor,
                    new[]
                        {"Sit_Idle", "Sit_Lazy", "Sit_Lick_Hand", "Sit_Low", "Sit_Roast", "Sit_Bottom", "Sit_Lick_Leg", "Sit_Retard_Lick"}
                    },
                {Enums.AnimationMode.Sitting_Couch, new[] {"Chair_Sit_Idle"}},
                {Enums.AnimationMode.Scratching, new[] {"INT_Scratch_Pole"}},
                {Enums.AnimationMode.Unsure, new[] {"Idle"}},
                {
                    Enums.AnimationMode.Sleeping,
                    new[] {"Sleep_A", "Sleep_B", "Sleep_Back", "Sleep_Tucked", "Sleep_Idle", "Sleep_Sexy"}
                },
                {Enums.AnimationMode.Hiding, new[] {"Sleep_Sexy", "Sleep_Extreme"}},
                {Enums.AnimationMode.Sneaking, new[] {"Sneak"}},
                {Enums.AnimationMode.Jumping_Up, new[] {"Jump_Up"}},
                {Enums.AnimationMode.Jumping_Down, new[] {"Jump_Down"}},
                {Enums.AnimationMode.Dragging, new[] {"Drag"}},
                {Enums.AnimationMode.Carrying, new[] {"Stand_Hold_Walk"}},
                {Enums.AnimationMode.Sad, new[] {"Idle_Sad"}}
            };

            // A pose listed under Sitting_Floor without an entry here gets one from AddTickToMode.
            _posesToTicks = new Dictionary<string, List<string>>
            {
                {
                    "Idle",
                    new List<string> {"Stretch"}
                },
                {
                    "Sit_Idle",
                    new List<string> {"Sit_Idle_Tick"}
                },
                {
                    "Sit_Lazy",
                    new List<string> {"Sit_Lazy_Tick", "Sit_Lazy_Tick_2"}
                },
                {
                    "Sit_Lick_Hand",
                    new List<string> {"Sit_Lick_Hand_Tick", "Sit_Lick_Hand_Tick_2"}
                },
                {
                    "Sit_Lick_Leg",
                    new List<string> {"Sit_Lick_Leg_Tick"}
                },
                {
                    "Sit_Low",
                    new List<string> {"Sit_Low_Tick"}
                },
                {
                    "Sit_Roast",
                    new List<string> {"Sit_Roast_Tick"}
                },
                {
                    "Sit_Bottom",
                    new List<string> {"Sit_Bottom_Tick"}
                },
                {
                    "Sit_Retard_Lick",
                    new List<string> {"Sit_Retard_Lick_Tick"}
                },
                {
                    "Chair_Sit_Idle",
                    new List<string> {"Chair_Sit_Idle_Tick", "Chair_Sit_Knead"}
                }
            };
            
            // Checked against both the current pose and each animation played directly, so ticks
            // such as Sit_Lick_Hand_Tick are listed alongside their poses.
            _dontBlinkAnimations = new List<string>
            {
                "Chair_Sit_Knead",
                "Floor_Hold_Sleep",
                "INT_Clock",
                "INT_Hamburger_Sleep",
                "INT_Scratch_Pole",
                "Sit_Knead",
                "Sit_Lazy_Tick_2",
                "Sit_Lick_Hand",
                "Sit_Lick_Hand_Tick",
                "Sit_Lick_Hand_Tick_2",
                "Sit_Lick_Leg",
                "Sit_Retard_Lick",
                "Sit_Roast",
                "Sit_Roast_Tick",
                "Sleep_A",
                "Sleep_B",
                "Sleep_Back",
                "Stand_Hold_Sleep",
                "Stand_Pat",
                "Stand_Pat_2",
                "Stand_Pat_Post"
            };

            // Fixed durations for three personality ticks; the other ticks have no entry here.
            _ticksToDurations = new Dictionary<string, float>
            {
                { "Pers_Friendly", 2 },
                { "Pers_Capricious", 5.74f },
                { "Pers_Curious", 3.9f }
            };
            // No mode has a pre-animation for cats.
            _modesToPres = new Dictionary<Enums.AnimationMode, string[]>();
            SkeletonAnimation = GetComponentInChildren<SkeletonAnimation>();
            _animationState = SkeletonAnimation.AnimationState;
            // Must follow fetching SkeletonAnimation, because the mix data is built from its
            // skeleton data.
            SetupAnimationStateData();

            // The first MeshRenderer found among the children is the fallback when none is named
            // "0".
            BaseRenderer = GetComponentInChildren<MeshRenderer>();
            SkeletonAnimation.Skeleton.SetSkin(skinName);
            
            // Renderers are told apart by object name; a missing head or ear leaves that field
            // null, which the null checks in UpdateRendererSortingOrders allow for.
            var meshRenderers = GetComponentsInChildren<MeshRenderer>();
            foreach (var meshRenderer in meshRenderers)
            {
                switch (meshRenderer.name)
                {
                    case "0":
                        BaseRenderer = meshRenderer;
                        break;
                    case "1":
                        LEarRenderer = meshRenderer;
                        break;
                    case "2":
                        HeadRenderer = meshRenderer;
                        break;
                }
            }
            
            ResetRendererSortingOrders();

            SetMode(Enums.AnimationMode.Idle);
            
            // Setting the mode has already started a blink loop, so it is stopped before this one
            // starts and only one loop runs.
            if (_blinkCoroutine != null)
            {
                StopCoroutine(_blinkCoroutine);
            }
            _blinkCoroutine = StartCoroutine(BlinkCoroutine());
            
            ReadyForStartup();
        }

        /// <summary>
        /// Rebuilds the Sitting_Floor, Sleeping and Walking poses from the flags; the sitting or
        /// sleeping set is left empty when none of its flags is set, while walking always keeps
        /// Walk. Needs SetupAnimator first, since it writes into _modesToPoses and _posesToTicks.
        /// </summary>
        public void SetPersonalityAnimations(Data.PersonalityAnimationsData animationsData)
        {
            var sittingAnimations = new List<string>();
            if (animationsData.Sit_Bottom)
            {
                sittingAnimations.Add("Sit_Bottom");
            }

            if (animationsData.Sit_Idle)
            {
                sittingAnimations.Add("Sit_Idle");
            }

            if (animationsData.Sit_Lazy)
            {
                sittingAnimations.Add("Sit_Lazy");
            }

            if (animationsData.Sit_Lick_Hand)
            {
                sittingAnimations.Add("Sit_Lick_Hand");
            }

            if (animationsData.Sit_Lick_Leg)
            {
                sittingAnimations.Add("Sit_Lick_Leg");
            }

            if (animationsData.Sit_Low)
            {
                sittingAnimations.Add("Sit_Low");
            }

            if (animationsData.Sit_retard_Lick)
            {
                sittingAnimations.Add("Sit_Retard_Lick");
            }

            if (animationsData.Sit_Roast)
            {
                sittingAnimations.Add("Sit_Roast");
            }

            // These personality animations are added as whole poses, not ticks.
            if (animationsData.Pers_Assertive)
            {
                sittingAnimations.Add("Pers_Assertive");
            }

            if (animationsData.Pers_Gentle)
            {
                sittingAnimations.Add("Pers_Gentle");
            }

            // Replaces the entry outright, so poses from SetupAnimator that are not enabled here
            // are dropped.
            _modesToPoses[Enums.AnimationMode.Sitting_Floor] = sittingAnimations.ToArray();

            var sleepAnimations = new List<string>();
            if (animationsData.Sleep_A)
            {
                sleepAnimations.Add("Sleep_A");
            }

            if (animationsData.Sleep_B)
            {
                sleepAnimations.Add("Sleep_B");
            }

            if (animationsData.Sleep_Back)
            {
                sleepAnimations.Add("Sleep_Back");
            }

            if (animationsData.Sleep_Extreme)
            {
                sleepAnimations.Add("Sleep_Extreme");
            }

            if (animationsData.Sleep_Idle)
            {
                sleepAnimations.Add("Sleep_Idle");
            }

            if (animationsData.Sleep_Sexy)
            {
                sleepAnimations.Add("Sleep_Sexy");
            }

            if (animationsData.Sleep_Tucked)
            {
                sleepAnimations.Add("Sleep_Tucked");
            }

            if (animationsData.Pers_Chill)
            {
                sleepAnimations.Add("Pers_Chill");
            }

            if (animationsData.Pers_Cuddly)
            {
                sleepAnimations.Add("Pers_Cuddly");
            }
            
            if (animationsData.Pers_Shy)
            {
                sleepAnimations.Add("Pers_Shy");
            }

            _modesToPoses[Enums.AnimationMode.Sleeping] = sleepAnimations.ToArray();
            
            var walkingAnimations = new List<string>() { "Walk" };
            if (animationsData.Pers_Adventurous)
            {
                walkingAnimations.Add("Pers_Adventerous");
            }
            
            _modesToPoses[Enums.AnimationMode.Walking] = walkingAnimations.ToArray();

            // Personality ticks go onto the sitting poses rebuilt above, so new poses such as
            // Pers_Assertive get them too. Example: Sit_Idle and Pers_Assertive enabled with
            // Pers_Friendly gives Sit_Idle the ticks Sit_Idle_Tick and Pers_Friendly, and
            // Pers_Assertive a new list holding only Pers_Friendly.
            Enums.AnimationMode internalMode = Enums.AnimationMode.Sitting_Floor;
            
            if (animationsData.Pers_Friendly)
            {
                AddTickToMode("Pers_Friendly", internalMode);
            }
            
            if (animationsData.Pers_Capricious)
            {
                AddTickToMode("Pers_Capricious", internalMode);
            }

            if (animationsData.Pers_Curious)
            {
                AddTickToMode("Pers_Curious", internalMode);
            }

            if (animationsData.Pers_Smart)
            {
                AddTickToMode("Pers_Smart", internalMode);
            }
            
            if (animationsData.Pers_Sleepy)
            {
                AddTickToMode("Pers_Sleepy", internalMode);
            }
        }

        /** Adds a tick to an animation mode for all poses associated therein. */
        void AddTickToMode(string tickName, Enums.AnimationMode mode)
        {
            // Tick lists are only ever appended to, so adding the same tick again puts it in each
            // pose's list a second time.
            foreach (var pose in _modesToPoses[mode])
            {
                // Add the tick to the pose, making its tick list if it has none yet.
                if (!_posesToTicks.ContainsKey(pose))
                {
                    _posesToTicks[pose] = new List<string>();
                }
                _posesToTicks[pose].Add(tickName);
            }
        }

        /// <summary>
        /// Restarts the blink loop even if the current pose is in the no-blink list; the next
        /// SetMode or played animation stops it again in that case.
        /// </summary>
        public override void GameStarted()
        {
            base.GameStarted();
            
            if (_blinkCoroutine != null)
            {
                StopCoroutine(_blinkCoroutine);
            }
            
            _blinkCoroutine = StartCoroutine("BlinkCoroutine");
        }

        /// <summary>
        /// Blinking is updated before playing, so an animation in the no-blink list never starts
        /// with a blink loop running.
        /// </summary>
        public override float PlayAnimationAndGetDuration(string animation)
        {
            UpdateBlinkCoroutine(animation);
            return base.PlayAnimationAndGetDuration(animation);
        }

        public override void SetMode(Enums.AnimationMode mode)
        {
            base.SetMode(mode);
            // _pose is the pose the base class chose for the mode, so the no-blink check is
            // against it rather than the mode.
            UpdateBlinkCoroutine(_pose);
        }
        
        /// <summary>
        /// Starts or stops only on a change: a running loop is not restarted, so its pending blink
        /// time carries over between animations that allow blinking.
        /// </summary>
        void UpdateBlinkCoroutine(string animation)
        {
            
            if (_dontBlinkAnimations != null)
            {
                if (_dontBlinkAnimations.Contains(animation))
                {
                    if (_blinkCoroutine != null)
                    {
                        StopCoroutine(_blinkCoroutine);
                        _blinkCoroutine = null;
                    }
                }
                else
                {
                    if (_blinkCoroutine == null)
                    {
                        _blinkCoroutine = StartCoroutine("BlinkCoroutine");
                    }
                }
            }
        }

        /// <summary>
        /// Applies the layer to every active MeshRenderer below this object, not only the three
        /// tracked ones.
        /// </summary>
        public override void SetSortingLayer(string sortingLayer)
        {
            var meshRenderers = GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer meshRenderer in meshRenderers)
            {
                meshRenderer.sortingLayerName = sortingLayer;
            }
        }

        public override void Tick()
        {
            base.Tick();
            // Sorting is recomputed only while the base class asks for it.
            if (ShouldUpdateRendererSortingOrder)
            {
                UpdateRendererSortingOrders();
            }
        }

        public override void ResetRendererSortingOrders()
        {
            base.ResetRendererSortingOrders();
            HeadRendererOffset = HEADER_RENDERER_OFFSET_DEFAULT;
            LEarRendererOffset = L_EAR_RENDERER_OFFSET_DEFAULT;
        }

        void SetupAnimationStateData()
        {
            _animationStateData = new AnimationStateData(SkeletonAnimation.Skeleton.Data);

            // Transitions crossfade over 0.1 seconds by default; each pair set to 0 below switches
            // instantly between Idle or Walk and the pick-up animations, in both directions.
            _animationStateData.DefaultMix = 0.1f;

            _animationStateData.SetMix("Idle", "Floor_Hold_Pick_Up", 0);
            _animationStateData.SetMix("Walk", "Floor_Hold_Pick_Up", 0);
            
            _animationStateData.SetMix("Idle", "Stand_Hold_Pick_Up", 0);
            _animationStateData.SetMix("Walk", "Stand_Hold_Pick_Up", 0);
            
            _animationStateData.SetMix("Floor_Hold_Pick_Up", "Idle", 0);
            _animationStateData.SetMix("Floor_Hold_Pick_Up", "Walk", 0);
            
            _animationStateData.SetMix("Stand_Hold_Pick_Up", "Idle", 0);
            _animationStateData.SetMix("Stand_Hold_Pick_Up", "Walk", 0);
        }
        
        IEnumerator BlinkCoroutine()
        {
            // Time is read from the system clock, not Unity time, so the wait keeps running even
            // when Time.timeScale is 0.
            DateTime nextBlinkTime = DateTime.Now + TimeSpan.FromSeconds(UnityEngine.Random.Range(_blinkPeriodMin, _blinkPeriodMax));

            while (true)
            {
                // Checked once per frame; for example, a draw of 3.5 seconds blinks on the first
                // frame at least 3.5 seconds after the loop started, then draws a new wait.
                if (nextBlinkTime - DateTime.Now <= TimeSpan.Zero)
                {
                    // The blink plays once on track 1, apart from whatever plays on track 0, so it
                    // ends on its own.
                    _animationState.SetAnimation(1, "Blink_Normal", false);
                    nextBlinkTime = DateTime.Now + TimeSpan.FromSeconds(
                                        UnityEngine.Random.Range(_blinkPeriodMin, _blinkPeriodMax));
                }

                yield return 0;
            }
        }

        public override void UpdateRendererSortingOrders()
        {
            base.UpdateRendererSortingOrders();
            // When ReferenceBehaviour is set, the head and ear sort by that object's position
            // instead of the cat's own.
            var baseTransform = ReferenceBehaviour == null ? transform : ReferenceBehaviour.transform;
            if (HeadRenderer != null)
            {
                // Example: a position order of 100 and a _sortingLayerOffset of 0 give the head
                // 102 and the left ear 101.
                HeadRenderer.sortingOrder =
                    CalculateSortingOrderFromCoordinate(baseTransform.position) + (HeadRendererOffset + _sortingLayerOffset);
            }

            if (LEarRenderer != null)
            {
                LEarRenderer.sortingOrder =
                    CalculateSortingOrderFromCoordinate(baseTransform.position) + (LEarRendererOffset + _sortingLayerOffset);
            }
        }

        /// <summary>
        /// Zenject factory type so containers can create CatAnimator instances.
        /// </summary>
        public class Factory : Factory<CatAnimator>
        {
        }
    }
}
