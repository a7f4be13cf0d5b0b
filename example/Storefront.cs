// The store's caller, which these files do not hold: the SKU lists the player gives, and each
// purchase outcome printed.
using System;
using System.Collections.Generic;
using UPlatform;

public class Storefront : ITalbefenStorefront
{
    readonly List<string> _consumable, _nonConsumable, _subscription;

    public Storefront(string[] consumable, string[] nonConsumable, string[] subscription)
    {
        _consumable = new List<string>(consumable);
        _nonConsumable = new List<string>(nonConsumable);
        _subscription = new List<string>(subscription);
    }

    public List<string> GetConsumableSkus() { return _consumable; }
    public List<string> GetNonConsumableSkus() { return _nonConsumable; }
    public List<string> GetSubscriptionSkus() { return _subscription; }
    public void OnPurchaseCompleted(string sku) { Console.WriteLine("Purchase completed: " + sku); }
    public void OnPurchaseFailed(string sku, IAPErrors error) { Console.WriteLine("Purchase failed: " + sku + " " + error); }
}
