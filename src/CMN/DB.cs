using System.Data;

namespace CMN
{
    /// <summary>
    /// Commands of the CMN records.
    /// </summary>
    public static class DB
    {
        public static IDbCommand QueryCommand(string sql, IDbConnection conn)
        {
            return SqlMacros.QueryCommand(sql, conn, null);
        }
    }
}
