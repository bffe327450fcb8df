using System;

/// <summary>
/// A SOURCE member information form: the row of `mif`.
/// </summary>
public class MIF : Sql.IdObject<MIF>
{
    public enum Types : int { Initial = 1, Change, Discharge, FYI };
    public static string[] CheckTitles = new string[]
    {
        "Request for Service Increase",
        "Request for Information",
        "Request for Service Decrease",
        "Member Request for Provider Change",
        "Member in Hospital",
        "Member Termination",
        "Member Out of Home",
        "Change in Member's Condition",
        "Other",
    };
    public static char[] CheckKeys = "ABCDEFGHI".ToCharArray();

    public Types Type { get { return (Types)getUInt("type"); } }

    protected override string DBTable() { return "mif"; }

    /// <summary>The change box of that index is checked: its key letter is in `c_checks`.</summary>
    public bool CCheck(int index)
    {
        return index >= 0 && index < CheckKeys.Length && getString("c_checks").IndexOf(CheckKeys[index]) >= 0;
    }
}
