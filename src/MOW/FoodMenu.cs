/*
 * Loads food menu entries from a database table, keyed by type, meal and date, into dictionaries.
 * Monthly.Load first puts a placeholder Day on every calendar day of the month, then replaces
 * those that Day.Load finds in the table, so the month has an entry for each day even where no row
 * exists. The other Day.Load overload reads every row for one date and groups them by type, then
 * by meal.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CMN;
using CMN.Script;

using CMN.DB;

namespace MOW
{
public class FoodMenu
{
    public class DailyByMeal : Dictionary<uint /*meal*/, Day>{}
    public class DailyList : Dictionary<uint /*type*/, DailyByMeal>{}
    public class Monthly : Dictionary<DateTime, Day>
    {
        public  static bool Load(IDbConnection conn, uint type, uint meal, DateTime month, Monthly result)
        {
            result.Clear();
            // Steps back to the first of the month: for the 17th, AddDays(1 - 17) lands on the
            // 1st; last is one month on, minus one day.
            DateTime first = month.AddDays(1- month.Day);
            DateTime last  = first.AddMonths(1).AddDays(-1);
            for (DateTime dt = first; dt <= last; dt = dt.AddDays(1)) {
                result[dt] = new Day(type, meal, dt);
            }

            Day.List_t
            days = new Day.List_t();
            bool bRet = Day.Load(conn, type, meal, month, days);
            if (bRet) {
                foreach (Day day in days) {
                    result[day.Date] = day;
                }
            }
            return bRet;
        }
    }
    public class Day : DBItem<Day>
    {
        /// <summary>
        /// Sets only date, type and meal, as used for the placeholders in Monthly.Load.
        /// </summary>
        public Day(uint type, uint meal, DateTime dt) { set("date", new DTime(dt)); set("type", type); set("meal", meal); }
        public Day() {}
        public DateTime Date { get { return getDate("date").Date; } }
        public uint     Meal { get { return getUInt("meal"); } }
        public uint     Type { get { return getUInt("type"); } }
        public string   Text { get { return getString("text"); } }        
        
        public static bool Load(IDbConnection conn, uint type, uint meal, DateTime month, Day.List_t result)
        {
            DateTime first = month.AddDays(1- month.Day);
            DateTime last  = first.AddMonths(1).AddDays(-1);
            // The between test includes both ends, so the first and last days are matched.
            string sql = "select * from " + DBTable + " where type = {0} and meal={1} and date between {2} and {3}";
            sql = string.Format(sql, type, meal, DB.Format.Value(first), DB.Format.Value(last));
            return LoadList(DB.QueryCommand(sql, conn, null), result);
        }
        public static bool Load(IDbConnection conn, DateTime day, FoodMenu.DailyList result)
        {
            Day.List_t
            days = new Day.List_t();
            string sql = "select * from " + DBTable + " where date={0}";
            sql = string.Format(sql, DB.Format.Value(day));
            bool bRet = LoadList(DB.QueryCommand(sql, conn, null), days);
            if (bRet) {
                foreach (Day item in days) {
                    // An inner dictionary is created the first time a type is seen; a later row
                    // with the same type and meal replaces the earlier one.
                    if (!result.ContainsKey(item.Type)) result[item.Type] = new DailyByMeal();
                    result[item.Type][item.Meal] = item;
                }
            }
            return bRet;
        }
    }
}


}
