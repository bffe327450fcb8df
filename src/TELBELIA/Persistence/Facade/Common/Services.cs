/*
 * Looks up a client's case manager, primary care physician and pharmacy from the client's row,
 * returning null when none is found. Doctor and pharmacy are copied into the cloud model's Name
 * and Phone objects for the reports.
 */
namespace TELBELIA.Persistence.Facade.Common
{
    /// <summary>The client's case manager (column `CaseManager` of `clients`), or null.</summary>
    public static class CaseManagerService
    {
        public static CaseManager Get(Client client)
        {
            // The case manager list is loaded on the first call that finds it unloaded; later
            // calls reuse it without going back to the database.
            if (CaseManager.CaseManagers == null)
                CaseManager.LoadCaseManagers(DBUtils.OpenConnection, null);
            return CaseManager.Find(client.getUInt("CaseManager"));
        }

        public static string GetName(Client client)
        {
            var cm = Get(client);
            // Gives null instead of throwing when the client has no matching case manager.
            return cm == null ? null : cm.Name;
        }
    }

    /// <summary>The client's primary care physician (column `Doctor`), or null.</summary>
    public static class DoctorService
    {
        public static DomainModel.Cloud.Common.Doctor Get(Client client)
        {
            var doctor = global::Doctor.GetByClient(client);
            return doctor == null ? null : new DomainModel.Cloud.Common.Doctor { Name = doctor.Name, Phone = doctor.Phone };
        }
    }

    /// <summary>The client's pharmacy (column `Pharmacy`), or null.</summary>
    public static class PharmacyService
    {
        public static DomainModel.Cloud.Common.Pharmacy Get(Client client)
        {
            var pharmacy = global::Pharmacy.Find(client.getUInt("Pharmacy"));
            return pharmacy == null ? null : new DomainModel.Cloud.Common.Pharmacy { Name = pharmacy.getString("Name"), Phone = pharmacy.getString("Phone") };
        }
    }
}
