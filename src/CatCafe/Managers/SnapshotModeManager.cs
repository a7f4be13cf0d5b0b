using System;

namespace CatCafe.Managers
{
    /// <summary>
    /// Holds whether the photo (snapshot) mode is on and announces entering and leaving it.
    /// </summary>
    public class SnapshotModeManager
    {
        public event Action OnSnapshotModeEntered;
        public event Action OnSnapshotModeExited;

        public bool SnapshotModeIsActive { get; private set; }

        public void EnterSnapshotMode()
        {
            SnapshotModeIsActive = true;
            OnSnapshotModeEntered?.Invoke();
        }

        public void ExitSnapshotMode()
        {
            SnapshotModeIsActive = false;
            OnSnapshotModeExited?.Invoke();
        }
    }
}
