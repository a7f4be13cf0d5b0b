/*
 * Declares the door's AI as an AIBase subclass whose only member is an empty constructor.
 */
using CatCafe;
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace CatCafe.AI
{
    public class DoorAI : AIBase
    {
        public DoorAI()
        {
        }
    }
}
