/// <summary>
/// A medication of a client's medication profile.
/// </summary>
public class MedicationRecord : Sql.IdObject<MedicationRecord>
{
    public string Name { get { return getString("name"); } }
    public string Dose { get { return getString("dose"); } }
    public string Route { get { return getString("route"); } }
    public string Comment { get { return getString("comment"); } }
}
