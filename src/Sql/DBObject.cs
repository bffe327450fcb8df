namespace Sql
{
    /// <summary>
    /// A row of any query: its values under the names of the selected columns.
    /// </summary>
    public class DBObject : BaseObject<DBObject>
    {
    }
}
