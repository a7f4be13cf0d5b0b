/*
 * Serializable list of KittenInteractionInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;
using CatCafe.Enums;

namespace CatCafe.Instances
{
    [Serializable]
    public class KittenInteractionsProvider : ItemInstanceProvider<KittenInteractionInstance>
    {
        public KittenInteractionsProvider()
        {

        }
    }
}
