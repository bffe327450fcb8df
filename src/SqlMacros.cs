/*
 * Builds database commands and turns .NET values into MySQL literals written straight into SQL
 * text. QueryCommand creates a command on a connection, with an optional transaction. SqlValue
 * chooses a literal by the value's runtime type and falls back to the quoted string form.
 * InsertQuery builds an insert statement from a column dictionary, leaving out the id column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

/// <summary>
/// Commands and SQL literals for the MySQL dialect.
/// </summary>
public static class SqlMacros
{
    public static IDbCommand QueryCommand(string sql, IDbConnection conn, IDbTransaction tran)
    {
        IDbCommand cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        cmd.Transaction = tran;
        return cmd;
    }

    public static IDbCommand QueryCommand(string sql, IDbConnection conn)
    {
        return QueryCommand(sql, conn, null);
    }

    public static string SqlValue(object v)
    {
        if (v == null || v is DBNull) return "NULL";
        // DTime is unwrapped to its Date and DateTimeOffset to its DateTime, so both reach the
        // DateTime branch.
        if (v is CMN.DTime) v = ((CMN.DTime)v).Date;
        if (v is DateTimeOffset) v = ((DateTimeOffset)v).DateTime;
        if (v is DateTime) return "'" + ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        if (v is bool) return (bool)v ? "1" : "0";
        // Backslashes are doubled before quotes, so O'Neil becomes 'O''Neil'.
        if (v is string) return "'" + ((string)v).Replace("\\", "\\\\").Replace("'", "''") + "'";
        if (v is Guid) return SqlValue(v.ToString());
        // The custom format writes no sign, so it is prefixed by hand; 1 day 2:03:04 gives '1
        // 02:03:04.0000000'.
        if (v is TimeSpan) return "'" + ((TimeSpan)v < TimeSpan.Zero ? "-" : "") + ((TimeSpan)v).ToString(@"d\ hh\:mm\:ss\.fffffff", CultureInfo.InvariantCulture) + "'";
        // Enum implements IFormattable, so this check must come first, or the name would be
        // written instead of the number.
        if (v is Enum) return Convert.ToInt64(v).ToString(CultureInfo.InvariantCulture);
        // The invariant culture keeps a point as the decimal separator, so 120.5 stays 120.5.
        if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
        return SqlValue(v.ToString());
    }

    /// <summary>The literal of a field's value in a dictionary table.</summary>
    public static string SqlValue(object v, string field, DataModel.TableFormat format)
    {
        return SqlValue(v);
    }

    public static string InsertQuery(string table, Dictionary<string, object> values, string idField)
    {
        // The id column is matched ignoring case: keys {id, name} with idField "ID" give insert
        // into t(`name`) values(...).
        var cols = values.Keys.Where(k => !string.Equals(k, idField, StringComparison.OrdinalIgnoreCase)).ToList();
        return string.Format("insert into {0}({1}) values({2})", table,
            string.Join(",", cols.Select(c => "`" + c + "`")),
            string.Join(",", cols.Select(c => SqlValue(values[c]))));
    }
}
