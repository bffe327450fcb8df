using System.Configuration;

/// <summary>
/// The program's settings (appSettings of its .config file).
/// </summary>
public static class Global
{
    /// <summary>Printing saves the pages as JPEG files.</summary>
    public static bool ReportsAsImage = Setting("ReportsAsImage");

    public static bool Setting(string name)
    {
        bool v;
        return bool.TryParse(ConfigurationManager.AppSettings[name], out v) && v;
    }
}
