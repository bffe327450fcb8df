namespace TELBELIA.Persistence.Facade.Common.Services
{
    /// <summary>The client's addresses and phones as one line each.</summary>
    public static class ClientAddressService
    {
        /// <summary>The client's phones: "Phone1, Phone2", without the empty ones.</summary>
        public static string GetPhonesString(Client client)
        {
            return (client.getString("Phone1") + ", " + client.getString("Phone2")).Trim(new char[] { ' ', ',' });
        }
    }
}
