using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A record of another system ("native"): its values by name.
/// </summary>
public class Record : Dictionary<string, object>
{
    public object get(string name)
    {
        object v;
        return TryGetValue(name, out v) ? v : null;
    }

    public void set(string name, object v) { this[name] = v; }

    public string getString(string name)
    {
        return Convert.ToString(get(name), CultureInfo.InvariantCulture) ?? "";
    }

    public int getInt(string name)
    {
        int r;
        return int.TryParse(getString(name), out r) ? r : 0;
    }
}
