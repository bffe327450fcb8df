namespace Common
{
    /// <summary>
    /// The shift of a visit (IVisit.GetShift).
    /// </summary>
    public class Shift
    {
    }
}
