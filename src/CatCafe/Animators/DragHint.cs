/*
 * Places and aims a drag-hint arrow when the hint is shown. The arrow starts from the centre of
 * the card in whichever item scroll view is open. For furniture it keeps a fixed diagonal and
 * hides its text. For cats it turns towards the currently selected customer and shows its text
 * only while the world holds at most one cat. Hiding the hint just disables both renderers.
 */
using UnityEngine;
using CatCafe.Managers;
using Zenject;
using CatCafe.Instances;

namespace CatCafe.Animators
{
    public class DragHint : HintBase
    {
        private WorldManager _worldManager;
        private ItemSelectionScrollViewManager _itemSelectionScrollViewManager;
        private SpriteRenderer _renderer;
        private MeshRenderer _textRenderer;
        private RectTransform _origin;
        private Transform _target;

        /// <summary>
        /// Zenject injection caches the first SpriteRenderer and MeshRenderer found on this object
        /// or its children; Start then moves the text to the "Dragging" sorting layer.
        /// </summary>
        [Inject]
        public void Inject(WorldManager worldManager, ItemSelectionScrollViewManager itemSelectionScrollViewManager)
        {
            _worldManager = worldManager;
            _itemSelectionScrollViewManager = itemSelectionScrollViewManager;
            _renderer = GetComponentInChildren<SpriteRenderer>();
            _textRenderer = GetComponentInChildren<MeshRenderer>();
        }

        public void Start()
        {
            _textRenderer.sortingLayerName = "Dragging";
        }

        public void Update()
        {
            
        }

        protected override void SetDisplayWidget(bool active)
        {
            if (active)
            {
                CustomerInstance[] customers = _worldManager.GetAllCustomersInWorld().ToArray();
                _target = null;
                // If several customers report being selected, the last one in the list becomes the
                // target.
                foreach (CustomerInstance customer in customers)
                {
                    if(customer.Behaviour != null && customer.Behaviour.IsSelected)
                    {
                        _target = customer.Behaviour.transform;
                    }
                }
                

                if (_itemSelectionScrollViewManager.IsFurnitureScrollViewOpen())
                {
                    // The card is found by name in the scene; if it is missing, _origin keeps
                    // whatever was found on an earlier call.
                    GameObject placeCard = GameObject.Find("FurnitureCard");
                    if(placeCard != null)
                    {
                        _origin = placeCard.transform as RectTransform;
                    }
                    
                    if (_origin != null)
                    {
                        _renderer.enabled = active;
                        _textRenderer.enabled = false;
                        _renderer.transform.rotation = Quaternion.Euler(0, 0, -45);

                        Vector2 screenSpaceOrigin = _origin.TransformPoint(_origin.rect.center);
                        transform.position = screenSpaceOrigin;
                    }
                }
                else if (_itemSelectionScrollViewManager.IsCatScrollViewOpen())
                {
                    GameObject catCard = GameObject.Find("CatCard");
                    if (catCard != null)
                    {
                        _origin = catCard.transform as RectTransform;
                    }

                    if (_origin != null)
                    {
                        _renderer.enabled = active;
                        
                        if(_worldManager.GetAllCats().Count <= 1)
                        {
                            _textRenderer.enabled = active;
                        }
                        

                        Bounds bounds = _renderer.sprite.bounds;

                        Vector2 screenSpaceOrigin = _origin.TransformPoint(_origin.rect.center);
                        transform.position = screenSpaceOrigin;

                        // Both points come from the sprite's bounds: arrowPos is the top-left
                        // corner and origin the bottom-right, so arrowDirection is (-size.x,
                        // size.y), pointing up and left. For a 1×1 sprite and a customer straight
                        // above, the angle is 45 and the cross product is -1, so the rotation is
                        // -45, turning the arrow from up-left to straight up.
                        Vector2 arrowPos = (Vector2)bounds.max - new Vector2(bounds.size.x , 0);
                        Vector2 origin = (Vector2)bounds.min + new Vector2(bounds.size.x , 0);

                        Vector2 arrowDirection = arrowPos - origin;
                        // With no customer selected the arrow keeps its own direction.
                        Vector2 dragDirection = _target == null ? arrowDirection : (Vector2)(_target.position - transform.position);

                        // Vector2.Angle has no sign (0 to 180 degrees), so it is made negative for
                        // a customer on the clockwise side (a negative cross product).
                        float angle = Vector2.Angle(arrowDirection, dragDirection);
                        if (arrowDirection.x * dragDirection.y - arrowDirection.y * dragDirection.x < 0)
                        {
                            angle = -angle;
                        }
                        _renderer.transform.rotation = Quaternion.Euler(0, 0, angle);
                    }
                }
            }
            else
            {
                _renderer.enabled = active;
                _textRenderer.enabled = active;
            }
        }
    }
}
