using CatCafe.UI;
using Zenject;

namespace CatCafe.Managers
{
    /// <summary>
    /// Gives access to the hints shown to guide the player.
    /// </summary>
    public class HintsManager
    {
        public SoftGuidance SoftGuidance { get; private set; }

        [Inject]
        public void Initialise(SoftGuidance softGuidance)
        {
            SoftGuidance = softGuidance;
        }
    }
}
