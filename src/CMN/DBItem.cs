namespace CMN
{
    /// <summary>
    /// A database record of the CMN classes: the Sql record with its id.
    /// </summary>
    public class DBItem<T> : Sql.IdObject<T> where T : DBItem<T>, new()
    {
    }
}
