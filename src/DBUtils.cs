using System.Configuration;
using System.Data;
using MySqlConnector;

/// <summary>
/// The program's database: one shared open connection, set in the program's .config file.
/// </summary>
public static class DBUtils
{
    private static IDbConnection conn_ = null;

    public static IDbConnection OpenConnection
    {
        get
        {
            if (conn_ == null || conn_.State != ConnectionState.Open)
            {
                conn_ = new MySqlConnection(ConfigurationManager.ConnectionStrings["Enterprise"].ConnectionString);
                conn_.Open();
            }
            return conn_;
        }
    }

    public static IDbTransaction BeginTransaction(IDbConnection conn)
    {
        return conn.BeginTransaction();
    }
}
