/*
 * Holds a week's date range and builds a readable label for it, once, in the constructor, from the
 * month names in the logic parameters and a localized "to" word.
 */
using System;

namespace time.track.logic
{
    public class Week
    {
        private DateTime _startWeek;
        private DateTime _stopWeek;
        private string _weekText;

        public DateTime StartWeek
        {
            get { return _startWeek; }
            set { _startWeek = value; }
        }

        public DateTime StopWeek
        {
            get { return _stopWeek; }
            set { _stopWeek = value; }
        }

        public string WeekIntervalText
        {
            get { return _weekText; }
            set { _weekText = value; }
        }
        public Week(Logic logic, DateTime startWeek, DateTime stopWeek)
        {
            _startWeek = startWeek.Date;
            // Moves the stop to the last second of its day, so the range covers that whole final
            // day.
            _stopWeek = stopWeek.Date.AddDays(1).AddSeconds(-1);

            string sMesInicio;
            string sMesFim;

            // Months is indexed from zero, so month 1 reads entry 0.
            sMesInicio = logic.Parameters.Months[_startWeek.Month - 1].ToString();
            sMesFim = logic.Parameters.Months[_stopWeek.Month - 1].ToString();

            // Gives text shaped like "3 Month to 9 Month".
            _weekText = _startWeek.Day.ToString() + " " + sMesInicio + " " + Resources.Localization.Resx.To.ToLower() + " " + _stopWeek.Day.ToString() + " " + sMesFim;
        }
    }
}
