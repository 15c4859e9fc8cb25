namespace TrainTool.Utils
{
    public static class TimeUtil
    {
        /// <summary>
        /// "mm:ss"; with hideZeroHours false, or from the first hour on, "hh:mm:ss".
        /// </summary>
        public static string FormatSecondToString(int seconds, bool hideZeroHours)
        {
            return FormatMilliSecondsToString(seconds * 1000L, hideZeroHours && seconds < 3600 ? 2 : 3, false);
        }

        /// <summary>
        /// fields 2 gives "mm:ss" (the minutes go past 59), 3 gives "hh:mm:ss"; showMilliseconds adds
        /// ".fff".
        /// </summary>
        public static string FormatMilliSecondsToString(long milliseconds, int fields, bool showMilliseconds)
        {
            long seconds = milliseconds / 1000;
            string text = fields >= 3
                ? string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60)
                : string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
            return showMilliseconds ? text + "." + (milliseconds % 1000).ToString("000") : text;
        }
    }
}
