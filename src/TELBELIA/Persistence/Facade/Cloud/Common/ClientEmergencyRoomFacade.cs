using System.Collections.Generic;
using System.Linq;
using TELBELIA.DomainModel.Cloud.Common;
using TELBELIA.Persistence.Facade.LocalCloud;

namespace TELBELIA.Persistence.Facade.Cloud.Common
{
    /// <summary>
    /// The clients' emergency room visits kept in the cloud (table `clientemergencyroom`, by remote client id and
    /// facility), loaded for a list of clients and then read client by client.
    /// </summary>
    public static class ClientEmergencyRoomFacade
    {
        private static List<ClientEmergencyRoom> records_ = new List<ClientEmergencyRoom>();

        public static void Reset()
        {
            records_.Clear();
        }

        public static bool LoadList(List<int> remoteIds, int facility)
        {
            if (remoteIds.Count == 0) return true;
            var list = new ClientEmergencyRoom.List_t();
            bool ok = ClientEmergencyRoom.LoadList(SqlMacros.QueryCommand(BCS.SelectQuery("clientemergencyroom")
                + " where facility = " + facility + " and client in (" + string.Join(",", remoteIds) + ") order by date, id", CMN.Adapt.Open, null), list);
            records_.AddRange(list);
            return ok;
        }

        public static List<ClientEmergencyRoom> GetList(Client client, int facility)
        {
            return records_.Where(r => client.RemoteId.HasValue && r.Client == client.RemoteId.Value && r.Facility == facility).ToList();
        }
    }
}
