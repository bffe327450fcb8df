using System;

/// <summary>
/// The user of the program: the one logged in to the computer.
/// </summary>
public static class User
{
    public static UserInfo Current = new UserInfo { Name = Environment.UserName };
}

public class UserInfo
{
    public string Name;
}
