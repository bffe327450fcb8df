using System;
using System.Data;

namespace ICN
{
    /// <summary>
    /// Statements of the billing side.
    /// </summary>
    public static class Sql
    {
        /// <summary>Runs the command in the caller's transaction; false, with the message in error, when it fails.</summary>
        public static bool ExecuteOnRow(IDbCommand cmd, ref string error)
        {
            try
            {
                cmd.ExecuteNonQuery();
                return true;
            }
            catch (Exception e)
            {
                error = e.Message;
                return false;
            }
        }
    }
}
