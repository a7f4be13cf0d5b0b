using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CatCafe.Enums;

namespace CatCafe.Managers
{
    /// <summary>
    /// Sends analytics events; here they go to the log with their data.
    /// </summary>
    public class AnalyticsManager
    {
        public void LogAnalytic(TrackedEvent trackedEvent, Dictionary<string, string> data = null)
        {
            string details = data == null ? string.Empty : " " + string.Join(", ", data.Select(kvp => kvp.Key + "=" + kvp.Value));
            Debug.Log("Analytic: " + trackedEvent + details);
        }
    }
}
