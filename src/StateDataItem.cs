/// <summary>
/// A dated change of a client's state.
/// </summary>
public class StateDataItem : Common.DataItem
{
    /// <summary>
    /// Client's enrolment items hold the client's Id here.
    /// </summary>
    public uint Owner;
    public ulong State;
}
