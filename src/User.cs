using System.Configuration;

/// <summary>
/// The user of the program: the row of `users` named by the setting "User" of the program's .config file.
/// </summary>
public static class User
{
    /// <summary>The user of the setting; a user not yet in the table has Id 0.</summary>
    public static UserInfo Current
    {
        get
        {
            string name = ConfigurationManager.AppSettings["User"];
            var list = new UserInfo.List_t();
            UserInfo.LoadList(SqlMacros.QueryCommand("select * from users where name = " + SqlMacros.SqlValue(name), DBUtils.OpenConnection), list);
            if (list.Count > 0)
                return list[0];
            var user = new UserInfo();
            user.set("name", name);
            return user;
        }
    }
}

public class UserInfo : Sql.IdObject<UserInfo>
{
    public string Name { get { return getString("name"); } }
}
