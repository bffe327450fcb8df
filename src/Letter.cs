using System;
using System.Data;
using System.Linq;

/// <summary>
/// A letter about a client: the row of `letters`. Its form is the row `doc` of the table of its kind
/// (`ccnf` for a CCNF, `mif` for a MIF).
/// </summary>
public class Letter : Sql.IdObject<Letter>
{
    public CCNF CCNF { get; private set; }
    public MIF MIF { get; private set; }

    public uint ClientId { get { return getUInt("client"); } }
    public DateTime Date { get { return getDate("date").Date; } }

    public override bool InitMembers(IDbConnection conn, IDbTransaction tran)
    {
        string kind = getString("kind");
        if (kind == "CCNF")
        {
            var list = new global::CCNF.List_t();
            global::CCNF.LoadList(SqlMacros.QueryCommand("select * from ccnf where id = " + getUInt("doc"), conn, tran), list);
            CCNF = list.FirstOrDefault();
        }
        else if (kind == "MIF")
        {
            var list = new global::MIF.List_t();
            global::MIF.LoadList(SqlMacros.QueryCommand("select * from mif where id = " + getUInt("doc"), conn, tran), list);
            MIF = list.FirstOrDefault();
        }
        return true;
    }

    /// <summary>The client's letters of a kind ("CCNF", "MIF"), oldest first.</summary>
    public static List_t ClientLetters(Client c, string kind)
    {
        var list = new List_t();
        LoadList(SqlMacros.QueryCommand(string.Format("select * from letters where client = {0} and kind = {1} order by date, id",
            c.Id, SqlMacros.SqlValue(kind)), DBUtils.OpenConnection, null), list);
        return list;
    }
}
