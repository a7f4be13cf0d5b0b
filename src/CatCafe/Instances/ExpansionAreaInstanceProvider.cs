/*
 * Serializable list of ExpansionAreaInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class ExpansionAreaInstanceProvider : ItemInstanceProvider<ExpansionAreaInstance>
    {
        public ExpansionAreaInstanceProvider()
        {

        }
    }
}
