using System.Configuration;

namespace CMN
{
    /// <summary>
    /// The program's user: the row of table users named by the setting "User" of the program's .config file.
    /// </summary>
    public class User : Sql.IdObject<User>
    {
        public string Name { get { return getString("name"); } }

        /// <summary>The user of the setting; a user not yet in the table has Id 0.</summary>
        public static User Current
        {
            get
            {
                string name = ConfigurationManager.AppSettings["User"];
                var list = new Sql.BaseObject<User>.List_t();
                Sql.BaseObject<User>.LoadList(SqlMacros.QueryCommand("select * from users where name = " + SqlMacros.SqlValue(name), DBUtils.OpenConnection), list);
                if (list.Count > 0)
                    return list[0];
                var user = new User();
                user.set("name", name);
                return user;
            }
        }
    }
}
