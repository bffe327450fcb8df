/*
 * Reads weekly day-care plans for a set of remote client ids with one UNION query over three
 * schemas. Each row records which schema it came from. Shift then picks the character for a given
 * weekday out of a plan string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TELBELIA.DomainModel.HDM.Enum;
using CMN;
using CMN.DBRecord;
using System.Data;
using TELBELIA.Common;
using DBMapper;
using TELBELIA.DomainModel.HDM.Entity;

namespace MOW
{
    public class EVNENIAScheduleInfo
    {
        public string Shift(DayOfWeek day)
        {
            // DayOfWeek counts from Sunday = 0, so for the plan "ABCDEFG" Monday gives "B". An
            // empty plan, or one too short for the day, gives an empty string.
            return string.IsNullOrEmpty(Plan) || Plan.Length <= (int)day ? string.Empty : Plan.Substring((int)day, 1);
        }
        public int RemoteId { get; set; }
        public string Plan { get; set; }
        public string Db { get; set; }
        public System.DateTime Date { get; set; }

        public static IList<EVNENIAScheduleInfo> LoadSchedule(IList<int> remoteClientIds, IDbConnection conn)
        {
            // An empty id list returns at once, so the query is never built with an empty IN ().
            if (!remoteClientIds.Any())
                return new List<EVNENIAScheduleInfo>();

            List<string> selects = new List<string>();

            foreach (var dbo in new string[] {"telbelia", "telbelia_ah", "telbelia_chi"})
            {
                // Each SELECT tags its rows with the schema name in the db column, so rows from
                // the three schemas can be told apart after the UNION.
                var sql = $"SELECT '{dbo}' as db, w.weekplan, o.date, c.remoteId from {dbo}.schedule_daycare_week w inner join {dbo}.operations o on o.id = w.operation inner join {dbo}.clients c on c.id = o.client ";
                sql += " WHERE c.remoteId in (" + string.Join(",", remoteClientIds.Select(x => x.ToString())) + ")";
                selects.Add(sql);
            }
            var list = new DBItem.List_t();
            var result = CMN.DB.QueryCommand(string.Join(" union ", selects.ToArray()), conn).LoadList(list);
            return list.Select(x => new EVNENIAScheduleInfo { Db = x.getString("db"), RemoteId = x.getInt("remoteId"), Date = x.getDate("date").Value, Plan = x.getString("weekplan") }).ToList();
        }
    }
}
