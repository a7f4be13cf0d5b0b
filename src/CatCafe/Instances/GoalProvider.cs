/*
 * Serializable list of GoalInstance objects built on the generic provider.
 */
using System;
using CatCafe.Data;
using UnityEngine;

namespace CatCafe.Instances
{
    [Serializable]
    public class GoalProvider : ItemInstanceProvider<GoalInstance>
    {
        public GoalProvider()
        {

        }
    }
}
