using CatCafe.Animators;
using CatCafe.Behaviours;

namespace CatCafe.AI
{
    /// <summary>
    /// Drives a customer's CustomerAnimator and CustomerBehaviour; its interaction is set by
    /// InteractionInstance.
    /// </summary>
    public class CustomerAI : AIBase
    {
        public CustomerAI(CustomerAnimator animator, CustomerBehaviour behaviour) : base(animator, behaviour)
        {
        }
    }
}
