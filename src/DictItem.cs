/// <summary>
/// A row of a lookup table: id and name.
/// </summary>
public class DictItem : Sql.IdObject<DictItem>
{
    public string Name { get { return getString("name"); } }

    /// <summary>The name of the item of that id in the list, or "".</summary>
    public static string FindName(uint id, List_t items)
    {
        var item = items.Find(i => i.Id == id);
        return item == null ? "" : item.Name;
    }
}
