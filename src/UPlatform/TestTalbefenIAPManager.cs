/*
 * Simulates a storefront. After initialisation with a storefront's SKU lists, each purchase waits
 * Delay seconds and then reports completion or a specific failure to that storefront, chosen by
 * substrings in the SKU. Any known SKU is priced with a fixed string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UPlatform
{
    public class TestTalbefenIAPManager : MonoBehaviour
    {
        private bool isInited = false;
        private ITalbefenStorefront storeFront;
        List<string> skus;
        public float Delay = 1f;


        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// AddRange appends to the list object returned by GetConsumableSkus, not to a copy, so
        /// that returned list gains the non-consumable and subscription SKUs.
        /// </summary>
        public void InitialisePurchasing(ITalbefenStorefront sf)
        {
            storeFront = sf;
            isInited = true;
            skus = sf.GetConsumableSkus();
            skus.AddRange(sf.GetNonConsumableSkus());
            skus.AddRange(sf.GetSubscriptionSkus());
        }

        public void PurchaseProduct(string sku)
        {
            StartCoroutine(DoDelayedPurchase(sku));
        }

        /// <summary>
        /// Throws NullReferenceException before InitialisePurchasing, because skus is still null.
        /// </summary>
        public string getLocalisedPriceString(string sku)
        {
            if (skus.Contains(sku))
                return "$2.99";

            throw new ArgumentOutOfRangeException("sku", "No product with matching sku found. sku: " + sku);
        }

        public bool IsInitialised()
        {
            return isInited;
        }
        /// <summary>
        /// Checks run in order and the first match wins, so "gem_Cancelled_Unknown" reports
        /// PurchaseCancelled, not UnknownError. After initialisation, an SKU containing
        /// "NotInitialised" reports StoreNotInitialised, an SKU outside the lists reports
        /// ProductUnavailable, and any other SKU completes.
        /// </summary>
        IEnumerator DoDelayedPurchase(string sku)
        {
            yield return new WaitForSeconds(Delay);
            if (IsInitialised() && sku.Contains("NotInitialised") == false)
            {
                if (skus.Contains(sku))
                {
                    if (sku.Contains("NoPurchasing"))
                    {
                        storeFront.OnPurchaseFailed(sku, IAPErrors.PurchasingUnavailable);
                    }
                    else if (sku.Contains("PreviousPending"))
                    {
                        storeFront.OnPurchaseFailed(sku, IAPErrors.PurchasePending);
                    }
                    else if (sku.Contains("InvalidReceipt"))
                    {
                        storeFront.OnPurchaseFailed(sku, IAPErrors.InvalidReceipt);
                    }
                    else if (sku.Contains("Cancelled"))
                    {
                        storeFront.OnPurchaseFailed(sku, IAPErrors.PurchaseCancelled);
                    }
                    else if (sku.Contains("Declined"))
                    {
                        storeFront.OnPurchaseFailed(sku, IAPErrors.PurchaseDeclined);
                    }
                    else if (sku.Contains("Duplicate"))
                    {
                        storeFront.OnPurchaseFailed(sku, IAPErrors.DuplicatePurchase);
                    }
                    else if (sku.Contains("Unknown"))
                    {
                        storeFront.OnPurchaseFailed(sku, IAPErrors.UnknownError);
                    }
                    else
                    {
                        storeFront.OnPurchaseCompleted(sku);
                    }
                }
                else
                {
                    storeFront.OnPurchaseFailed(sku, IAPErrors.ProductUnavailable);
                }
            }
            else
            {
                storeFront.OnPurchaseFailed(sku, IAPErrors.StoreNotInitialised);
            }
        }
    }
}
