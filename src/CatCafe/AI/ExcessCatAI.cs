/*
 * Declares ExcessCatAI as a CatAI subclass that adds nothing beyond an empty parameterless
 * constructor.
 */
using CatCafe.Behaviours;
using CatCafe.Enums;
using CatCafe.Instances;
using CatCafe.Managers;
using Unity.VisualScripting;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace CatCafe.AI
{
    public class ExcessCatAI : CatAI
    {
        public ExcessCatAI()
        {
        }
    }
}
