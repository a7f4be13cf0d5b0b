/*
 * Serializable list of CatInteractionInstance objects. All add, remove and lookup behaviour comes
 * from the generic ItemInstanceProvider base.
 */
using System;
using CatCafe.Data;
using CatCafe.Enums;

namespace CatCafe.Instances
{
    [Serializable]
    public class CatInteractionsProvider : ItemInstanceProvider<CatInteractionInstance>
    {
        public CatInteractionsProvider()
        {

        }
    }
}
