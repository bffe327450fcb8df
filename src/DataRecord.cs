/*
 * Wraps one database row whose columns for text, sort order, owner and code can be renamed through
 * a Manager. Manager builds the select and delete queries, loads rows grouped by owner, as one
 * owner's list, or keyed by code, and attaches itself to every record it loads so that later
 * property reads use its column names. Field turns a pipe-separated layout string into a
 * RowLayoutFormat of grid cells: bracketed items become cells bound to a member, and other items
 * become plain text cells. AsObject converts the stored text to a typed value chosen by the code
 * prefix.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ALNOTIX.jsGRID;
using System.Data;

public class DataRecord : Sql.IdObject<DataRecord>
{
    /// <summary>
    /// The copy shares this record's manager, so it reads the same column names, and gets its row
    /// values through Sql.copy.
    /// </summary>
    public DataRecord Copy()
    {
        DataRecord ret = new DataRecord();
        ret.manager = manager;

        Sql.copy(DbValues, ret.DbValues);

        return ret;
    }
    #region Field class

    /// <summary>
    /// One layout line, kept as trimmed pipe-separated items, with the page it belongs to.
    /// </summary>
    public class Field
    {
        /// <summary>
        /// Builds a new row on every read. For example, items "Name" and "[s1]" give three cells: a
        /// label "Name", a "..." button bound to "cmnt_s1", and a text cell bound to "s1".
        /// </summary>
        public RowLayoutFormat RowFormat
        {
            get
            {
                RowLayoutFormat rf = new RowLayoutFormat();

                for (int i = 0; i < Items.Count; i++)
                {
                    CellLayoutFormat cf = new CellLayoutFormat();

                    string item = Items[i].Trim();
                    if (item.StartsWith("[") && item.EndsWith("]"))
                    {
                        // value field
                        switch (item.Substring(1, 1))
                        {
                            case "s":
                                // For "[s]" the third character is "]", so it takes the button
                                // branch; only an "m" right after "s" makes a multiline box.
                                if (item.Substring(2, 1) == "m") // [sm
                                {
                                    cf.Type = "text";
                                    cf.Style = "multi";
                                    cf.Height = 100;
                                }
                                else
                                {
                                    // The button cell is added here and cf is replaced, so the
                                    // text cell below is the one added at the end of the loop.
                                    cf.Type = "button";
                                    cf.Width = 20;
                                    cf.Height = 20;
                                    cf.Mask = "...";
                                    cf.Member = "cmnt_" + item.Replace("[", "").Replace("]", "");
                                    rf.Cells.Add(cf);

                                    cf = new CellLayoutFormat();
                                    cf.Type = "text";
                                }
                                cf.Member = item.Replace("[", "").Replace("]", "");
                                break;
                            case "b":
                                cf.Type = "checkbox";
                                cf.Member = item.Replace("[", "").Replace("]", "");
                                break;
                            // "[lst" and "[fb" are tested first; any other bracketed item, such as
                            // "[]" or "[x1]", becomes read-only text.
                            default:
                                if (item.StartsWith("[lst")) { cf.Type = "listbox"; cf.Style = "readonly"; cf.Member = item.Replace("[", "").Replace("]", ""); }
                                else if (item.StartsWith("[fb"))
                                {
                                    cf.Height = 26;
                                    cf.Width = 26;
                                    cf.Type = "charbutton";
                                    cf.Items = "*12";
                                    cf.Member = item.Replace("[", "").Replace("]", "");
                                }
                                else
                                {
                                    cf.Type = "text";
                                    cf.Style = "readonly";
                                    cf.Member = item.Replace("[", "").Replace("]", "");
                                }
                                break;
                        }
                    }
                    else
                    {
                        
                            // Items without brackets become fixed label text with no member.
                            cf.Text = item;
                    }

                    rf.Cells.Add(cf);
                }

                return rf;
            }
        }

        public List<string> Items
        {
            get { return items; }
        }
        
        public Field(string text) : this(-1, text) { }

        private List<string> items = new List<string>();

        /// <summary>
        /// Stays -1 when the single-argument constructor is used.
        /// </summary>
        private int page_ = -1;
        public Field(int page, string text)
        {
            // Empty text still gives one empty item, which RowFormat turns into an empty label
            // cell.
            items = new List<string>(text.Split('|'));

            for (int i = 0; i < items.Count; i++)
            {
                items[i] = items[i].Trim();
            }

            page_ = page;
        }

        public int Page { get { return page_; } }

    }

    #endregion

    /// <summary>
    /// Without a manager, these fall back to the same names as Manager's defaults.
    /// </summary>
    string f_value { get { return (manager != null) ? manager.value_ : "text"; } }
    string f_sort { get { return (manager != null) ? manager.sort_ : "sort"; } }
    string f_owner { get { return (manager != null) ? manager.owner_ : "owner"; } }
    string f_code { get { return (manager != null) ? manager.code_ : "code"; } }

    public DataRecord.Manager manager = null;

    /// <summary>
    /// The manager is still null here, so the values go into the default "text" and "code" columns.
    /// </summary>
    public DataRecord(string value, string code)
    {
        set(f_value, value);
        set(f_code, code);
    }
    public DataRecord() { }

    public string Value
    {
        get { return getString(f_value); }
        set { set(f_value, value); }
    }
    public string Code
    {
        get { return getString(f_code); }
    }
    public uint Owner
    {
        get { return getUInt(f_owner); }
        set { set(f_owner, value); }
    }
    public uint Sort
    {
        get { return getUInt(f_sort); }
        set { set(f_sort, value); }
    }

    /// <summary>
    /// The prefix of Code picks the type. For example, code "b2" with Value "1" gives true, and
    /// code "c3" with "42" gives 42u; an unknown prefix returns the raw string.
    /// </summary>
    public Object AsObject
    {
        get
        {
            if (Code.StartsWith("s") || Code.StartsWith("fb")) return Value;
            else if (Code.StartsWith("b")) return Value == "1";
            else if (Code.StartsWith("c")) return Convert.ToUInt32(Value);
            else return Value;
        }
        // The checks are separate ifs, and a code with no matching prefix leaves Value unchanged.
        // For a "b" code, true converts to 1 and is stored as "1"; any other number is stored as
        // "0".
        set
        {
            if (Code.StartsWith("s")) Value = value as string;
            if (Code.StartsWith("b")) Value = (Convert.ToUInt32(value) == 1) ? "1" : "0";
            if (Code.StartsWith("c")) Value = value.ToString();
            if (Code.StartsWith("fb")) Value = value.ToString();
        }
    }

    #region DataRecord manager

    /// <summary>
    /// Holds the table name and the column names that records it loads will use.
    /// </summary>
    public class Manager
    {
        public void SetDBTable(DataRecord rec)
        {
            rec.SetDBTable(this.table_);
        }

        #region DataRecord manager vars

        public string value_ = "text";
        public string sort_ = "sort";
        public string owner_ = "owner";
        public string code_ = "code";

        public string table_ = "";//!!! need by SetDBTable

        #endregion

        public Manager(string table) { table_ = table; }

        /// <summary>
        /// With table "t" and the default names this gives "select * from t order by owner, sort".
        /// </summary>
        public string LoadQuery()
        {
            string q = "select * from {0} order by {1}, {2}";
            q = String.Format(q, table_, owner_, sort_);

            return q;
        }

        /// <summary>
        /// For owner 5 and the default names: "select * from t where owner=5 order by sort".
        /// </summary>
        public string LoadQuery(uint owner)
        {
            string q = "select * from {0} where {1}={2} order by {3}";
            q = String.Format(q, table_, owner_, owner, sort_);

            return q;
        }

        /// <summary>
        /// Clears the dictionary and then groups the rows by owner. The manager is set before Owner
        /// is read, so the owner value comes from this manager's column.
        /// </summary>
        public bool Load(IDbConnection conn, Dictionary<uint, DataRecord.List_t> records)
        {
            records.Clear();

            var list = new DataRecord.List_t();

            bool res = DataRecord.LoadList(SqlMacros.QueryCommand(LoadQuery(), conn, null), list);

            if (res)
            {
                foreach (var rec in list)
                {
                    rec.manager = this;
                    var owner = rec.Owner;
                    if (!records.ContainsKey(owner))
                        records[owner] = new DataRecord.List_t();

                    records[owner].Add(rec);
                }
            }

            return res;
        }

        /// <summary>
        /// The manager is attached to every row left in the list, even when res is false.
        /// </summary>
        public bool Load(uint owner, IDbConnection conn, DataRecord.List_t records)
        {
            records.Clear();

            bool res = DataRecord.LoadList(SqlMacros.QueryCommand(LoadQuery(owner), conn, null), records);

            foreach (DataRecord item in records)
                item.manager = this;

            return res;
        }

        /// <summary>
        /// Code is read after the manager is set. If two rows share a code, the one later in sort
        /// order replaces the earlier one.
        /// </summary>
        public bool Load(uint owner, IDbConnection conn, CodeDict_t records)
        {
            records.Clear();

            var list = new DataRecord.List_t();

            bool res = DataRecord.LoadList(SqlMacros.QueryCommand(LoadQuery(owner), conn, null), list);

            foreach (DataRecord item in list)
            {
                item.manager = this;
                records[item.Code] = item;
            }

            return res;
        }

        #region Delete DataRecords

        /// <summary>
        /// Owner 0 is treated as nothing to delete and returns success without a query.
        /// </summary>
        public bool DeleteByOwner(uint owner, IDbConnection conn, IDbTransaction tran, ref string err)
        {
            if (owner == 0) return true;

            string q = "delete from " + table_ + " where " + owner_ + " = " + owner;
            int res = Sql.DeleteRows(SqlMacros.QueryCommand(q, conn, tran), ref err);
            // A delete that removes no rows still counts as success; only a negative count fails.
            return res >= 0;
        }
        #endregion
    }

    #endregion

    /// <summary>
    /// Records of one owner keyed by their Code.
    /// </summary>
    public class CodeDict_t : Dictionary<string, DataRecord> { }
}
