using UnityEngine;

namespace CatCafe.Managers
{
    /// <summary>
    /// Local notifications; the stand-in schedules none, so cancelling only reports it.
    /// </summary>
    public class PushNotificationManager
    {
        public void CancelAllNotifications()
        {
            Debug.Log("All notifications cancelled");
        }
    }
}
