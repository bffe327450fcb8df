/*
 * Fills a map from client SSN to driver nickname for one date, taken from trips on that date's
 * routes. It returns whether the query result could be loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MOW
{
    class TransportVisits
    {
        public static bool Load(IDbConnection conn, DateTime dt, Dictionary<string,string> drivers)
        {
            string sql = "select c.ssn,d.nick from transport.trips t inner join transport.routes r on t.route=r.id inner join transport.drivers d on d.id = r.driver inner join transport.clients c on c.id=t.client ";
            // LIKE '%-B' keeps only trips whose trip_id ends in -B.
            sql += " where r.date = {0} and t.trip_id like '%-B' ";
            sql = String.Format(sql, CMN.DB.Format.Value(dt));
            CMN.DBItem<CMN.DBRecord.Item>.List_t lst = new CMN.DBItem<CMN.DBRecord.Item>.List_t();
            bool ok = CMN.DBItem<CMN.DBRecord.Item>.LoadList(CMN.DB.Select(sql,conn), lst);
            if (ok)
            {
                foreach (CMN.DBRecord.Item rec in lst)
                {
                    string ssn = rec.getString("ssn");
                    string name = rec.getString("nick");
                    // Rows with an empty SSN or nickname are skipped, and a later row for the same
                    // SSN overwrites an earlier one.
                    if (name.Length > 0 && ssn.Length > 0)
                        drivers[ssn] = name;
                }
            }
            return ok;          
        }
    }
};
