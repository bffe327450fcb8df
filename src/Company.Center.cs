using System.Data;

/// <summary>
/// The center's identity for the report headers: the row of `company`.
/// </summary>
public static class Company
{
    private static DictItem row_ = null;

    private static string Value(string column)
    {
        if (row_ == null)
        {
            var list = new DictItem.List_t();
            DictItem.LoadList(SqlMacros.QueryCommand("select * from company limit 1", DBUtils.OpenConnection, null), list);
            row_ = list.Count > 0 ? list[0] : new DictItem();
        }
        return row_.getString(column);
    }

    public static string Name { get { return Value("name"); } }
    public static string Address { get { return Value("address"); } }
    public static string City { get { return Value("city"); } }
    public static string State { get { return Value("state"); } }
    public static string Zip { get { return Value("zip"); } }
    public static string Phone { get { return Value("phone"); } }
    public static string Fax { get { return Value("fax"); } }
}
