/*
 * Keeps special marks (an id and a name) in a static dictionary filled by Load, and Find and
 * FindName look ids up there. LoadAll instead returns a new dictionary merged from two mark
 * tables.
 */
#pragma warning disable 1591

using System.Data;
using System.Data.Common;
using System.Net.Mail;
using System.Net.Mime;
using System.Windows.Forms;
using System.Linq;
using CMN;

public class SpecMark : CMN.DBItem<SpecMark>
{
    public string Name { get { return getString("name"); } }

    static private Dict_t items_ = new Dict_t();
    
    static public SpecMark Find( uint id )
    {
        return items_.ContainsKey(id) ? items_[id] : null;
    }
    
    static public string FindName(uint id)
    {
        var mark = Find(id);
        // An unknown id gives an empty name rather than null.
        return mark == null ? "" : mark.Name;
    }
    
    static public Dict_t Items { get { return items_; } }

    static public bool Load(IDbConnection conn)
    {
        items_.Clear();
        return LoadDict(DB.QueryCommand("select * from specialmarks", conn), items_);
    }

    static public Dict_t LoadAll(IDbConnection conn)
    {
        var items = new Dict_t();
        string sql = "select id,concat('TELBELIA: ',name) as name from telbelia__specialmarks";
        // The second table's ids are shifted by 2000 and names get a source prefix, so both sets
        // fit in one dictionary as long as first-table ids stay below 2000.
        sql += " union select 2000 + id,concat('PCS: ',name) as name from pss.specialmarks";
        LoadDict(DB.QueryCommand(sql, conn), items);
        return items;
    }
}
