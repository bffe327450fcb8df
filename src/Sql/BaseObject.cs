/*
 * Holds a database row as a case-insensitive map from column name to value, with the id kept in
 * its own field. LoadList runs a query, creates one T per row, and fills it through Read, which by
 * default stores every column after normalising it with DbValue. Only after the reader is closed
 * does LoadList call InitMembers on each item, so items can run their own queries on the same
 * connection. The typed getters convert stored values leniently and return 0, "" or null instead
 * of throwing. Create turns the values into an INSERT and reads back the new id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace Sql
{
    /// <summary>
    /// A database record: the values of its columns by name, and its id.
    /// </summary>
    public class BaseObject<T> where T : BaseObject<T>, new()
    {
        public class List_t : List<T> { }

        /// <summary>
        /// Names are matched regardless of case, so "ID" and "id" are the same key.
        /// </summary>
        protected Dictionary<string, object> values_ = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        protected uint id_ = 0;
        /// <summary>
        /// Used only when a subclass does not override DBTable.
        /// </summary>
        private string dbTable_ = null;

        public uint Id { get { return id_; } }

        public Dictionary<string, object> DbValues { get { return values_; } }

        public object this[string name]
        {
            get { return get(name); }
            set { set(name, value); }
        }

        public virtual object get(string name)
        {
            object v;
            return values_.TryGetValue(name, out v) ? v : null;
        }

        public void set(string name, object v)
        {
            values_[name] = v;
        }

        public string getString(string name)
        {
            object v = get(name);
            if (v == null) return "";
            // A date stored as DTime reads as MM/dd/yyyy text.
            if (v is CMN.DTime) return CMN.DTime.ToMMddyyyy((CMN.DTime)v, "/");
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        public int getInt(string name, int def)
        {
            object v = get(name);
            if (v is bool) return (bool)v ? 1 : 0;
            int r;
            // The value is parsed from its invariant text, so "1.5", a uint above int.MaxValue or
            // a missing value gives def.
            return v != null && int.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), out r) ? r : def;
        }

        public int getInt(string name) { return getInt(name, 0); }

        public uint getUInt(string name)
        {
            object v = get(name);
            if (v is bool) return (bool)v ? 1u : 0u;
            uint r;
            // Negative numbers and text that is not a whole number give 0.
            return v != null && uint.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), out r) ? r : 0;
        }

        public bool getBool(string name)
        {
            object v = get(name);
            if (v is bool) return (bool)v;
            // A non-bool value counts as true only when it reads as a non-zero int, so the text
            // "true" gives false.
            return getInt(name) != 0;
        }

        public CMN.DTime getDate(string name)
        {
            object v = get(name);
            if (v is DateTime) return new CMN.DTime((DateTime)v);
            // A stored DTime is returned as it is; any other type gives null.
            return v as CMN.DTime;
        }

        public void SetDBTable(string table) { dbTable_ = table; }

        protected virtual string DBTable() { return dbTable_; }

        public virtual uint GetHistoryType() { return 0; }

        public virtual bool Read(IDataReader r) { return ReadAllMembers(r); }

        public virtual bool InitMembers(IDbConnection conn, IDbTransaction tran) { return true; }

        /// <summary>Stores every column under its own name.</summary>
        public bool ReadAllMembers(IDataReader r)
        {
            for (int i = 0; i < r.FieldCount; i++)
                Store(r.GetName(i), r.GetValue(i));
            return true;
        }

        /// <summary>Stores the mapped columns under their member names.</summary>
        public bool ReadMembers(IDataReader r, Dictionary<string, string> memberToColumn)
        {
            for (int i = 0; i < r.FieldCount; i++)
            {
                string col = r.GetName(i);
                // The id column is always stored, so Id is set even when the map does not mention
                // it.
                if (string.Equals(col, "id", StringComparison.OrdinalIgnoreCase))
                    Store(col, r.GetValue(i));
                // One column can fill several members if more than one maps to it.
                foreach (var m in memberToColumn.Where(m => string.Equals(m.Value, col, StringComparison.OrdinalIgnoreCase)))
                    Store(m.Key, r.GetValue(i));
            }
            return true;
        }

        /// <summary>Typed reads of one column into a member; NULL leaves the member as it is.</summary>
        public static bool ReadUInt(IDataReader r, string name, ref uint v) { object o = r[name]; if (o is DBNull) return false; v = Convert.ToUInt32(o); return true; }
        public static bool ReadULong(IDataReader r, string name, ref ulong v) { object o = r[name]; if (o is DBNull) return false; v = Convert.ToUInt64(o); return true; }
        public static bool ReadFloat(IDataReader r, string name, ref float v) { object o = r[name]; if (o is DBNull) return false; v = Convert.ToSingle(o); return true; }
        public static bool ReadString(IDataReader r, string name, ref string v) { object o = r[name]; if (o is DBNull) return false; v = Convert.ToString(o, CultureInfo.InvariantCulture); return true; }
        public static bool ReadDateTime(IDataReader r, string name, ref DateTime v) { object o = r[name]; if (o is DBNull) return false; v = Convert.ToDateTime(o); return true; }
        public static bool ReadDTime(IDataReader r, string name, ref CMN.DTime v) { DateTime d = default(DateTime); if (!ReadDateTime(r, name, ref d)) return false; v = new CMN.DTime(d); return true; }

        private void Store(string name, object v)
        {
            v = DbValue(v);
            values_[name] = v;
            // Id changes only when the normalised value is a uint, so a negative or non-integer id
            // leaves it as before.
            if (string.Equals(name, "id", StringComparison.OrdinalIgnoreCase) && v is uint)
                id_ = (uint)v;
        }

        /// <summary>Dates become DTime, integers a boxed uint (int when negative), NULL null.</summary>
        public static object DbValue(object v)
        {
            if (v == null || v is DBNull) return null;
            if (v is DateTime) return new CMN.DTime((DateTime)v);
            // For example, long 5 becomes uint 5 and long -3 becomes int -3. A long above
            // uint.MaxValue, or a decimal or double, is left unchanged.
            if (v is sbyte || v is byte || v is short || v is ushort || v is int || v is uint || v is long || v is ulong)
            {
                decimal d = Convert.ToDecimal(v);
                if (d >= 0 && d <= uint.MaxValue) return (uint)d;
                if (d < 0 && d >= int.MinValue) return (int)d;
            }
            return v;
        }

        public static bool LoadList(IDbCommand cmd, List<T> list)
        {
            try
            {
                var items = new List<T>();
                using (IDataReader r = cmd.ExecuteReader())
                {
                    while (r.Read())
                    {
                        T item = new T();
                        item.Read(r);
                        items.Add(item);
                    }
                }
                // MySQL allows one open reader per connection, so the items' own queries in
                // InitMembers must wait until the reader above is disposed.
                foreach (T item in items)
                {
                    item.InitMembers(cmd.Connection, cmd.Transaction);
                    list.Add(item);
                }
                return true;
            }
            catch (Exception e)
            {
                // Any failure is printed and gives false. A failure while reading leaves the list
                // untouched, while a failure in InitMembers can leave it partly filled.
                Console.Error.WriteLine(e.Message);
                return false;
            }
        }

        /// <summary>INSERT of the values into DBTable(); sets Id.</summary>
        public bool Create(IDbConnection conn, IDbTransaction tran, ref string error)
        {
            long id = 0;
            string sql = SqlMacros.InsertQuery(DBTable(), values_, "id");
            if (!Sql.InsertRow(SqlMacros.QueryCommand(sql, conn, tran), ref id, ref error))
                return false;
            id_ = (uint)id;
            // The new id is also stored among the values, so it is written back as a uint like ids
            // read from the database.
            values_["id"] = id_;
            return true;
        }

        /// <summary>Helpers called as Utils.xxx from the derived classes.</summary>
        public static class Utils
        {
            /// <summary>The objects in one text: "Type:value" each, escaped, joined by ';'.</summary>
            public static string PackTypeObjectList(object[] list)
            {
                // A null item becomes ":", an int 5 becomes "Int32:5", and the string "a;b"
                // becomes "String:a%3Bb", so ';' separates only the items.
                return string.Join(";", list.Select(o => o == null ? ":" : o.GetType().Name + ":" +
                    Uri.EscapeDataString(Convert.ToString(o, CultureInfo.InvariantCulture))));
            }
        }

        /// <summary>Helpers called as Sql.xxx from the derived classes.</summary>
        public static class Sql
        {
            /// <summary>
            /// Lets derived classes name the base as Sql.BaseObject from inside this class.
            /// </summary>
            public class BaseObject<U> : global::Sql.BaseObject<U> where U : global::Sql.BaseObject<U>, new() { }

            public static void copy(Dictionary<string, object> src, Dictionary<string, object> dst)
            {
                // Values already in dst under the same key are overwritten.
                foreach (var kv in src) dst[kv.Key] = kv.Value;
            }

            public static bool LoadList<U>(IDbCommand cmd, List<U> list) where U : global::Sql.BaseObject<U>, new()
            {
                return global::Sql.BaseObject<U>.LoadList(cmd, list);
            }

            public static bool LoadList<U>(string sql, List<U> list) where U : global::Sql.BaseObject<U>, new()
            {
                return LoadList(SqlMacros.QueryCommand(sql, DBUtils.OpenConnection, null), list);
            }

            public static int DeleteRows(IDbCommand cmd, ref string error)
            {
                // Returns the number of affected rows, or -1 with the error message set.
                try { return cmd.ExecuteNonQuery(); }
                catch (Exception e) { error = e.Message; return -1; }
            }

            public static bool InsertRow(IDbCommand cmd, ref long id, ref string error)
            {
                try
                {
                    // LAST_INSERT_ID belongs to the connection, so running it in the same command
                    // returns the id of the row this INSERT created.
                    cmd.CommandText += ";select LAST_INSERT_ID();";
                    id = Convert.ToInt64(cmd.ExecuteScalar());
                    return true;
                }
                catch (Exception e) { error = e.Message; return false; }
            }
        }
    }

    public class IdObject<T> : BaseObject<T> where T : IdObject<T>, new()
    {
    }
}
