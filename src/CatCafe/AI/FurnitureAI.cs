/*
 * Declares FurnitureAI as an AIBase subclass that has no members of its own besides an empty
 * constructor.
 */
using System;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using DG.Tweening;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;


namespace CatCafe.AI
{
    public class FurnitureAI : AIBase
    {
        public FurnitureAI()
        {
        }
    }
}
