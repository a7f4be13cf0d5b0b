/*
 * Base hint widget that shows or hides by enabling the MeshRenderer on its own object, if it has
 * one.
 */
using CatCafe.Instances;
using CatCafe.Managers;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using Zenject;

namespace CatCafe.Animators
{
    public class HintBase : BehaviourWidget
    {
        protected override void SetDisplayWidget(bool active)
        {
            if (GetComponent<MeshRenderer>())
            {
                GetComponent<MeshRenderer>().enabled = active;
            }
        }
    }
}
