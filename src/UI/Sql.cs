using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace UI
{
    /// <summary>
    /// The editors' SQL helpers.
    /// </summary>
    public static class Sql
    {
        /// <summary>The format's fields that the query returns, in the format's order.</summary>
        public static List<string> FieldList(IDataReader r, DataModel.TableFormat format)
        {
            var columns = Enumerable.Range(0, r.FieldCount).Select(i => r.GetName(i)).ToList();
            return format.Fields.Where(f => columns.Contains(f, StringComparer.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>Runs the statements (in the command's transaction); false, with the message in error, when they fail.</summary>
        public static bool ExecuteOnRow(IDbCommand cmd, ref string error)
        {
            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }

        public static bool ExecuteOnRow(string query, ref string error)
        {
            return ExecuteOnRow(SqlMacros.QueryCommand(query, DBUtils.OpenConnection), ref error);
        }
    }
}
