using System;
using System.Collections.Generic;
using System.Data;

namespace DataModel
{
    /// <summary>
    /// Помощь при заполнении
    /// </summary>
    public class Comment
    {
        /// <summary>
        /// Типы
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// Доктор, Маммографии 
            /// </summary>
            CCNF_MIF = 1,
            /// <summary>
            /// Памятка сотруднику
            /// </summary>
            ProgressNotes,
            /// <summary>
            /// Причина АПР
            /// </summary>
            APR,
            /// <summary>
            /// Помошь при заполнении AssMonth
            /// </summary>
            AssMonth,
            /// <summary>
            /// Помошь при заполнении CarePlan
            /// </summary>
            CarePlan
        };

        /// <summary>
        /// Соответсвие типов их именам
        /// </summary>
        public static Dictionary<Type, string> Types
        {
            get
            {
                // Built on first read and reused afterwards; every enum member has exactly one
                // display label here.
                if (types_ == null)
                {
                    types_ = new Dictionary<Type, string>();
                    types_.Add(Type.CCNF_MIF, "CCNF / MIF");
                    types_.Add(Type.ProgressNotes, "Progress Notes");
                    types_.Add(Type.APR, "APR");
                    types_.Add(Type.AssMonth, "AssMonth");
                    types_.Add(Type.CarePlan, "CarePlan");
                }
                return types_;
            }
        }
        private static Dictionary<Type, string> types_ = null;

        /// <summary>
        /// Создает список, загружая его из базы
        /// </summary>
        /// <param name="type"></param>
        /// <param name="conn"></param>
        /// <param name="tran"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        public static bool LoadList(Type type, IDbConnection conn, IDbTransaction tran, Sql.BaseObject<DictItem>.List_t res)
        {
            // The enum is formatted as its integer, so the stored type column must hold these
            // numbers (CCNF_MIF is 1, CarePlan is 5). Rows come back grouped by gr, then by id.
            string strSQL = string.Format("select id,text as name from comments where type = {0} order by gr,id asc", (int)type);
            // Rows are added to res; the result is whatever the shared list loader reports.
            return Sql.BaseObject<DictItem>.LoadList(SqlMacros.QueryCommand(strSQL, conn, tran), res);
        }
    }
}
