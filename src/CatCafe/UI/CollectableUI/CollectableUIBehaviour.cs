/*
 * Shows a currency icon with its amount that, once collected, flies to the matching counter on the
 * status panel, adds the amount to the inventory and then destroys itself. The nested Factory
 * creates each instance through Zenject and then sets the currency, amount, spawn position and
 * auto-collect flag. Start later reparents the object, loads the sprite and may begin collecting
 * at once. Otherwise collection waits for StartMovingToUIPosition, which CollectableUIButton calls
 * on a tap. The _movingToUIPosition flag makes sure only one flight coroutine is ever started.
 */
using System.Collections;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using CatCafe.UI.Canvases;
using CatCafe.UI.Panel;
using CatCafe.UI.UIButton;
using Talbefen.Extensions;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace CatCafe.UI.CollectableUI
{
    /// <summary>
    /// This class is used for instantiating a collectable UI object.
    /// </summary>
    public class CollectableUIBehaviour : UIBehaviour
    {
        /// <summary>
        /// Set by the Factory; it chooses the sprite, the flight target and which currency is
        /// credited on arrival.
        /// </summary>
        Currency _currentCurrency;
        StatusPanel _statusPanel;
        /// <summary>
        /// Holds the amount shown in the text and credited to the inventory; the Factory assigns it
        /// right after creation.
        /// </summary>
        public CollectibleInstance _collectableInstance;
        CollectableCanvas _collectableCanvas;
        InventoryManager _inventoryManager;
        ResourceManager _resourceManager;

        /// <summary>
        /// Text that holds the currency amount.
        /// </summary>
        Text _amountText;

        /// <summary>
        /// Determines if the collectable will be collected straight away or not.
        /// </summary>
        public bool AutoCollect = false;
        /// <summary>
        /// Bool used to determine if the collectable is currently moving to UI position.
        /// </summary>
        bool _movingToUIPosition = false;
        /// <summary>
        /// Speed at which the collectable will move towards UI position.
        /// </summary>
        public float MoveSpeed = 5f;

        /// <summary>
        /// Zenject calls this while building the object, before Start, so the services and the
        /// "RewardValue" child text are ready when Start reads them.
        /// </summary>
        [Inject]
        public void Initialise(StatusPanel statusPanel, InventoryManager inventoryManager, ResourceManager resourceManager, CollectableCanvas collectableCanvas)
        {
            _statusPanel = statusPanel;
            _inventoryManager = inventoryManager;
            _resourceManager = resourceManager;
            _collectableCanvas = collectableCanvas;

            _amountText = transform.SearchForNamedChild<Text>("RewardValue");
        }

        private IEnumerator Start()
        {
            yield return null;
            // SetParent keeps the world position by default and adjusts local scale to preserve
            // world scale, so the scale is reset to one afterwards.
            transform.SetParent(_collectableCanvas.transform);
            transform.localScale = Vector3.one;

            // Without AutoCollect the collectable stays in place until a tap calls
            // StartMovingToUIPosition.
            if (AutoCollect)
            {
                StartMovingToUIPosition();
            }

            // The sprite arrives through a callback, so it may be applied after the flight has
            // already begun.
            _resourceManager.GetSpriteFromCurrencyAsync(_currentCurrency, (sprite) =>
            {
                GetComponent<Image>().sprite = sprite;
            });
            

            _amountText.text = _collectableInstance.CurrencyAmount.ToString();

        }

        public void StartMovingToUIPosition()
        {
            // Repeated calls are ignored once a flight coroutine is running.
            if (!_movingToUIPosition)
            {
                Vector2 targetPosition = Vector2.zero;
                switch (_currentCurrency)
                {
                    // Hearts fly straight to their counter with no rise or pause, and return early
                    // so the shared path below is skipped.
                    case Currency.Hearts:
                        targetPosition = _statusPanel.HeartsText.transform.position;
                        StartCoroutine(MoveToUIHeartsCurrency(targetPosition));
                        _movingToUIPosition = true;
                        // Removing the button stops any further taps on the collectable while it
                        // is moving.
                        Destroy(GetComponent<CustomButton>());
                        return;
                    case Currency.Tokens:
                        targetPosition = _statusPanel.FurnitureText.transform.position;
                        break;
                }

                // Tokens head for the furniture text; any other currency keeps the zero target set
                // above.
                StartCoroutine(MoveToUIPosition(targetPosition));
                _movingToUIPosition = true;
                Destroy(GetComponent<CustomButton>());
            }
        }

        IEnumerator MoveToUIPosition(Vector2 targetPosition)
        {
            // The flourish point is two world units above the starting position.
            var flourishPosition = (Vector2)transform.position + (Vector2.up * 2);

            while (Vector2.Distance(transform.position, flourishPosition) > 0.1f)
            {
                // MoveSpeed is a distance per frame, not per second: with the default 5, the
                // two-unit rise is finished in a single frame.
                transform.position = Vector2.MoveTowards(transform.position, flourishPosition, MoveSpeed);

                yield return null;
            }

            // After reaching the flourish point it holds for one second, then hides the amount
            // before flying to the counter.
            yield return new WaitForSeconds(1f);

            _amountText.gameObject.SetActive(false);

            while (Vector2.Distance(transform.position, targetPosition) > 0.1f)
            {
                transform.position = Vector2.MoveTowards(transform.position, targetPosition, MoveSpeed);

                yield return null;
            }


            // The currency is only credited on arrival; destroying the object also ends this
            // coroutine.
            _inventoryManager.ModifyCurrency(_currentCurrency, _collectableInstance.CurrencyAmount);
            Destroy(gameObject);
        }

        IEnumerator MoveToUIHeartsCurrency(Vector2 targetPosition)
        {
            while (Vector2.Distance(transform.position, targetPosition) > 0.1f)
            {
                transform.position = Vector2.MoveTowards(transform.position, targetPosition, MoveSpeed);

                yield return null;
            }

            _inventoryManager.ModifyCurrency(_currentCurrency, _collectableInstance.CurrencyAmount);
            Destroy(gameObject);
        }

        /// <summary>
        /// Both Create overloads call the base Create and then set fields on the new instance, so
        /// the values are in place before Start's deferred frame.
        /// </summary>
        public class Factory : Factory<CollectableUIBehaviour>
        {

            public CollectableUIBehaviour Create(Currency currency, long currencyAmount, Vector2 spawnLocation, bool autoCollect)
            {
                var collectableUI = Create();

                collectableUI.transform.localPosition = spawnLocation;

                collectableUI._currentCurrency = currency;

                // A plain collectible carries no customer or cat data, so those fields are null
                // and the time span is zero.
                var collectible = new CollectibleInstance(currency, currencyAmount, null, null, null, new System.TimeSpan(0), false);

                collectableUI._collectableInstance = collectible;

                collectableUI.AutoCollect = autoCollect;

                return collectableUI;
            }

            public CollectableUIBehaviour CreateDeliveryCollectable(Currency currency, long currencyAmount, Vector2 spawnLocation, bool autoCollect, CustomerInstance customerInstance, CatInstance catInstance)
            {
                var collectableUI = Create();

                collectableUI.transform.localPosition = spawnLocation;

                collectableUI._currentCurrency = currency;

                // Copies the customer's components, first name and total interaction time, plus
                // the cat's item ID; both customerInstance and catInstance must be non-null.
                var collectible = new CollectibleInstance(currency, currencyAmount, customerInstance.RandomCustomerInstance.Components, 
                    catInstance.ItemID, customerInstance.RandomCustomerInstance.FirstName, customerInstance.TotalInteractionTime, false);

                collectableUI._collectableInstance = collectible;

                collectableUI.AutoCollect = autoCollect;

                return collectableUI;
            }


        }
    }

}
