namespace TELBELIA.Persistence.Facade.LocalCloud
{
    /// <summary>
    /// SQL of the "cloud" tables, kept in the local database under the same names.
    /// </summary>
    public static class BCS
    {
        public static string SelectQuery(string table)
        {
            return "select * from " + table;
        }
    }
}
