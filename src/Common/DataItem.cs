namespace Common
{
    /// <summary>
    /// An item of a client's history, dated.
    /// </summary>
    public class DataItem
    {
        public DTime Date;
    }
}
