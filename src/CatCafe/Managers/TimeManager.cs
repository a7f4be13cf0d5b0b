using System;

namespace CatCafe.Managers
{
    /// <summary>
    /// The game clock: local time plus any time skipped, so skipping moves every timer that reads it.
    /// </summary>
    public class TimeManager
    {
        TimeSpan _skipped = TimeSpan.Zero;

        public DateTime GetTime()
        {
            return DateTime.Now + _skipped;
        }

        public void SkipTime(TimeSpan time)
        {
            _skipped += time;
        }

        /// <summary>
        /// The two largest units, for example "1h 5m"; under an hour seconds show only when asked.
        /// </summary>
        public static string GetFriendlyTimeString(TimeSpan time, bool showSeconds)
        {
            if (time.TotalDays >= 1)
                return string.Format("{0}d {1}h", (int)time.TotalDays, time.Hours);
            if (time.TotalHours >= 1)
                return string.Format("{0}h {1}m", (int)time.TotalHours, time.Minutes);
            if (time.TotalMinutes >= 1)
                return showSeconds ? string.Format("{0}m {1}s", time.Minutes, time.Seconds) : string.Format("{0}m", time.Minutes);
            return string.Format("{0}s", Math.Max(0, time.Seconds));
        }
    }
}
