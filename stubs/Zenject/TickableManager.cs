// Stand-in for Zenject's ITickable and TickableManager: every container has one, which ticks the
// container's ITickable singles each engine frame unless paused.
using UnityEngine;

namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }

    public class TickableManager
    {
        readonly DiContainer _container;

        public bool IsPaused { get; private set; }

        public TickableManager(DiContainer container)
        {
            _container = container;
            EngineDriver.OnFrame += deltaTime =>
            {
                if (!IsPaused)
                {
                    _container.Tickables().ForEach(t => t.Tick());
                }
            };
        }

        public void Pause() { IsPaused = true; }

        public void Resume() { IsPaused = false; }
    }
}
