using System;

/// <summary>
/// The print log: one row of `printlog` for each document printed on paper.
/// </summary>
public class PrintRecord : Sql.IdObject<PrintRecord>
{
    public PrintRecord() { }

    public PrintRecord(string type, uint printId, string printCode)
    {
        set("type", type);
        set("printid", printId);
        set("printcode", printCode);
        set("date", DateTime.Now);
    }

    public string Type { get { return getString("type"); } }
    public uint PrintId { get { return getUInt("printid"); } }
    public string PrintCode { get { return getString("printcode"); } }

    protected override string DBTable() { return "printlog"; }
}
