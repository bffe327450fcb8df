/// <summary>
/// A row of a lookup table: id and name.
/// </summary>
public class DictItem : Sql.IdObject<DictItem>
{
    public string Name { get { return getString("name"); } }
}
