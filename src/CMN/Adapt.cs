using System.Data;

namespace CMN
{
    /// <summary>
    /// The connection of the "cloud" lookups: the local database.
    /// </summary>
    public static class Adapt
    {
        public static IDbConnection Open { get { return DBUtils.OpenConnection; } }
    }
}
