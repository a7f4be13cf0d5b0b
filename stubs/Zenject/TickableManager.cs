// Stand-in for Zenject's TickableManager: every container has one; the game pauses and resumes it.
namespace Zenject
{
    public class TickableManager
    {
        public bool IsPaused { get; private set; }

        public void Pause() { IsPaused = true; }

        public void Resume() { IsPaused = false; }
    }
}
