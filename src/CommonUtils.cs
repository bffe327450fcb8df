using System.Globalization;

/// <summary>
/// Conversions of the text that the web robot reads off the payer's site.
/// </summary>
public static class CommonUtils
{
    /// <summary>A number written with a point (and maybe thousands commas), whatever the machine's culture; 0 if it is none.</summary>
    public static double ToDouble(string s)
    {
        double d;
        return double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out d) ? d : 0;
    }
}
