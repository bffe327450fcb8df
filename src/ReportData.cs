using System.Collections.Generic;

/// <summary>
/// The style classes of an XML report layout (Element.LoadXML): class name to style string.
/// </summary>
public class ReportData
{
    public Dictionary<string, string> Classes = new Dictionary<string, string>();

    public string GetClass(string name)
    {
        string style;
        return Classes.TryGetValue(name, out style) ? style : "";
    }
}
