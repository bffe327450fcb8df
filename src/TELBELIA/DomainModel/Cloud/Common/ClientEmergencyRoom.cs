using System;

namespace TELBELIA.DomainModel.Cloud.Common
{
    /// <summary>
    /// A client's visit to an emergency room, as the cloud keeps it.
    /// </summary>
    public class ClientEmergencyRoom : Sql.IdObject<ClientEmergencyRoom>
    {
        public int Client { get { return getInt("client"); } }
        public int Facility { get { return getInt("facility"); } }
        public DateTime Date { get { return getDate("date").Date; } }
        public string Hospital { get { return getString("hospital"); } }
        public string Note { get { return getString("note"); } }
    }
}
