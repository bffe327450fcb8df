using System.Collections.Generic;
using System.Data;

namespace CMN
{
    /// <summary>
    /// A record of a lookup table: its values by column name, loaded into a list or a dictionary by id.
    /// </summary>
    public class DBItem<T> : Sql.BaseObject<T> where T : DBItem<T>, new()
    {
        public class Dict_t : Dictionary<uint, T> { }

        /// <summary>The table of T, set by the class itself.</summary>
        public static new string DBTable { get; set; }

        public static bool LoadDict(IDbCommand cmd, Dict_t dict)
        {
            var list = new List_t();
            if (!LoadList(cmd, list)) return false;
            foreach (var item in list) dict[item.Id] = item;
            return true;
        }
    }
}
