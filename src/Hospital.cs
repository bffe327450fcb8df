/// <summary>
/// The hospitals a client may prefer: the rows of `hospitals`.
/// </summary>
public static class Hospital
{
    public static DictItem.List_t Items
    {
        get
        {
            var list = new DictItem.List_t();
            DictItem.LoadList(SqlMacros.QueryCommand("select * from hospitals order by name", DBUtils.OpenConnection, null), list);
            return list;
        }
    }
}
