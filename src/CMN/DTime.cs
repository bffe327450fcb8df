/*
 * Wraps a DateTime so that a missing date can be a null reference. It converts dates to and from
 * month/day/year text with a chosen separator, using the invariant culture so the text does not
 * depend on machine settings. A null DTime formats as "", and text that does not parse gives null.
 */
global using DTime = CMN.DTime;
using System;
using System.Globalization;
using System.Linq;

namespace CMN
{
    /// <summary>
    /// A date that may be missing (null).
    /// </summary>
    public class DTime
    {
        private DateTime date_;

        public DTime(DateTime date) { date_ = date; }

        public DateTime Date { get { return date_; } }
        public DateTime Value { get { return date_; } }

        /// <summary>
        /// MonthNames has a thirteenth, empty entry for thirteen-month calendars; Take(12) keeps
        /// only the twelve real months.
        /// </summary>
        public static readonly string[] Months = CultureInfo.InvariantCulture.DateTimeFormat.MonthNames.Take(12).ToArray();
        public static readonly string[] WeekDayNames3 = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };

        public static string ToMMddyyyy(DTime d, string sep)
        {
            return d == null ? "" : ToMMddyyyy(d.Date, sep);
        }

        public static string ToMMddyyyy(DateTime d, string sep)
        {
            // A separator of "-" builds the pattern "MM-dd-yyyy", with two-digit month and day
            // padded by zeros.
            return d.ToString("MM" + sep + "dd" + sep + "yyyy", CultureInfo.InvariantCulture);
        }

        public static string ToMMddyyyy(DateTime d)
        {
            return ToMMddyyyy(d, "/");
        }

        public static DTime fromMMddyyyy(string s, string sep)
        {
            DateTime d;
            // The text is trimmed and must match the pattern exactly, so a single-digit month or
            // day without its leading zero fails and gives null.
            if (s != null && DateTime.TryParseExact(s.Trim(), "MM" + sep + "dd" + sep + "yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return new DTime(d);
            return null;
        }

        public static string IntervalText(DateTime from, DateTime to)
        {
            return ToMMddyyyy(from, "/") + " - " + ToMMddyyyy(to, "/");
        }

        public override string ToString() { return ToMMddyyyy(this, "/"); }
    }
}
