using System.Configuration;
using System.Data;
using MySqlConnector;

/// <summary>
/// The billing database (eligibility, claims, the web robot's tasks): a new connection each time, closed by the caller.
/// </summary>
public static class BillingDBUtils
{
    public static IDbConnection OpenBillingConnection
    {
        get
        {
            var conn = new MySqlConnection(ConfigurationManager.ConnectionStrings["Billing"].ConnectionString);
            conn.Open();
            return conn;
        }
    }

    public static void CloseBillingConnection(IDbConnection conn)
    {
        conn.Close();
    }
}
