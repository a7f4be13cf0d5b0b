using CatCafe.Animators;
using CatCafe.Behaviours;
using CatCafe.Instances;

namespace CatCafe.AI
{
    /// <summary>
    /// Drives an entity: the behaviour it moves (which ticks it every frame) and the renderer it
    /// animates.
    /// </summary>
    public class AIBase
    {
        public IRenderer Animator { get; protected set; }
        public BehaviourBase Behaviour { get; protected set; }
        public InteractionInstance InteractionInstance;

        public AIBase()
        {
        }

        public AIBase(IRenderer animator, BehaviourBase behaviour)
        {
            Animator = animator;
            Behaviour = behaviour;
            behaviour.AI = this;
        }

        public virtual void Tick(float deltaTime)
        {
        }

        /// <summary>
        /// Called when the behaviour is destroyed, to drop manager subscriptions.
        /// </summary>
        public virtual void Unsubscribe()
        {
        }
    }
}
