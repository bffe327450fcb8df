namespace TELBELIA.DomainModel.Cloud.Common
{
    /// <summary>
    /// A client's doctor or pharmacy as the reports show it.
    /// </summary>
    public class Doctor
    {
        public string Name;
        public string Phone;
    }

    public class Pharmacy
    {
        public string Name;
        public string Phone;
    }
}
