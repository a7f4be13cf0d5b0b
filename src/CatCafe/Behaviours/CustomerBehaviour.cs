using Zenject;

namespace CatCafe.Behaviours
{
    /// <summary>
    /// A customer in the world; tapping selects it, CustomerAI drives it.
    /// </summary>
    public class CustomerBehaviour : BehaviourBase
    {
        public class Factory : Factory<CustomerBehaviour>
        {
        }
    }
}
