/// <summary>
/// The center's identity for the report headers: the row of `company` that the application service reads.
/// </summary>
public static class Company
{
    private static string Value(string column)
    {
        return TELBELIA.Persistence.Facade.Common.ApplicationService.Current.Company.getString(column);
    }

    public static string Name { get { return Value("name"); } }
    public static string Address { get { return Value("address"); } }
    public static string City { get { return Value("city"); } }
    public static string State { get { return Value("state"); } }
    public static string Zip { get { return Value("zip"); } }
    public static string Phone { get { return Value("phone"); } }
    public static string Fax { get { return Value("fax"); } }
}
