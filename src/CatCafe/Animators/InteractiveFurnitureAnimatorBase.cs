/*
 * Common base for animated furniture that cats can use. Setup is the entry point: it stores the
 * instance and managers, builds the Spine skeleton from the item's data, sets the plain sprite and
 * then runs Start. That order matters, because SkeletonSetup needs the resource manager and
 * instance, and Start needs the FurnitureAnimator and furniture manager. Cat interactions are
 * coroutines that subclasses override and that poll IsInteractingWithCat each frame until
 * StopCatInteraction clears it.
 */
using UnityEngine;
using Spine.Unity;
using CatCafe.Managers;
using System.Collections;
using CatCafe.Behaviours;
using CatCafe.Instances;
using Talbefen.Extensions;
using Spine;

namespace CatCafe.Animators
{
    public partial class InteractiveFurnitureAnimatorBase : RendererBase
    {
        // The animator behind the interactive furniture.
        public SkeletonAnimation SkeletonAnimation;
        protected Spine.AnimationState _animationState;

        // Reference to managers.
        protected ResourceManager _resourceManager;
        protected FurnitureManager _furnitureManager;
        
        // The main furniture animator on the furniture.
        protected MeshRenderer _animationRenderer;

        // Adjacent block and the cell reserved for another cat to access the furniture.
        public FurnitureInteraction FurnitureInteraction;

        public CatCafe.Instances.FurnitureInstance Instance;

        // Access to the basic furniture animator.
        public FurnitureAnimator BasicFurnitureAnimator;

        /// <summary>
        /// Set by StartCatInteraction and cleared by StopCatInteraction; interaction coroutines
        /// finish on the first frame they see it false.
        /// </summary>
        public bool IsInteractingWithCat = false;

        public FurnitureBehaviour FurnitureBehaviour
        {
            get
            {
                return Instance.Behaviour as FurnitureBehaviour;
            }
        }

        /// <summary>
        /// Moves the plain sprite by the item's renderer offsets and subscribes to furniture-mode
        /// changes. The foreground renderer is disabled unless the furniture is currently picked
        /// up.
        /// </summary>
        protected new void Start()
        {
            FurnitureInteraction = GetComponentInChildren<FurnitureInteraction>();

            Data.FurnitureItemData data = Instance.Data as Data.FurnitureItemData;
            BasicFurnitureAnimator.transform.localPosition = new Vector2(data.RendererOffsetX, data.RendererOffsetY);

            // Subscribe to the furniture mode event.
            _furnitureManager.OnFurnitureModeSet += HandleFurnitureModeSet;

            // Make sure the foreground is turned off
            if (!FurnitureBehaviour.PickedUp)
            {
                BasicFurnitureAnimator.ForegroundRenderer.enabled = false;
            }
        }

        private void Update()
        {
            if (_animationRenderer != null)
            {
                _animationRenderer.sortingOrder = CalculateSortingOrderFromCoordinate(transform.position);
            }
        }

        public void Setup(FurnitureInstance instance, ResourceManager resourceManager, FurnitureManager furnitureManager)
        {
            Instance = instance;
            _resourceManager = resourceManager;
            _furnitureManager = furnitureManager;

            SkeletonSetup();

            // Get the parent animator first.
            BasicFurnitureAnimator = GetComponentInChildren<FurnitureAnimator>();

            // Set the basic sprite.
            BasicFurnitureAnimator.Renderer.sprite = _resourceManager.GetSpriteFromFurnitureID(instance.Data.ID);

            // This needs to happen after the bits above.
            Start();
        }

        /// <summary>
        /// The skin must be set before Initialize(true) so the rebuilt skeleton uses it. The
        /// animation renderer is the first MeshRenderer found on this object or its children.
        /// </summary>
        private void SkeletonSetup()
        {
            SkeletonAnimation = transform.SearchForNamedChild<SkeletonAnimation>("FurnitureRenderer/FurnitureSkeleton");

            SkeletonAnimation.skeletonDataAsset = _resourceManager.GetInteractiveFurnitureSkeletonDataAsset(Instance.ItemID);
            Spine.SkeletonData skeletonData = SkeletonAnimation.skeletonDataAsset.GetSkeletonData(false);

            SkeletonAnimation.initialSkinName = FindInitialSkinName();

            SkeletonAnimation.Initialize(true);

            _animationState = SkeletonAnimation.AnimationState;

            _animationRenderer = GetComponentInChildren<MeshRenderer>();
        }

        public void StartCatInteraction(CatCafe.Instances.CatInstance cat)
        {
            IsInteractingWithCat = true;

            StartCoroutine(RunCatInteraction(cat));
        }

        public virtual void StopCatInteraction()
        {
            IsInteractingWithCat = false;
        }

        protected virtual IEnumerator RunCatInteraction(CatCafe.Instances.CatInstance cat)
        {
            while (IsInteractingWithCat)
            {
                yield return 0;
            }
        }

        /// <summary>
        /// One unit of y is worth 1000 orders and one of x 100, so lower and further-left objects
        /// draw on top: (2, 3) gives -3000 - 200 = -3200.
        /// </summary>
        public int CalculateSortingOrderFromCoordinate(Vector2 position)
        {
            return -(int)(position.y * 1000) - (int)(position.x * 100);
        }

        /// <summary>
        /// By default the Spine skin name is the item ID, so the skeleton asset needs a skin with
        /// that exact name.
        /// </summary>
        protected virtual string FindInitialSkinName()
        {
            return Instance.ItemID;
        }

        public void HandleFurnitureModeSet(bool set)
        {
        }

        public virtual void HandlePlayerInput()
        {
        }
    }
}
