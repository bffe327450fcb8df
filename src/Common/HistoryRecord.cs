using System;

namespace Common
{
    /// <summary>
    /// A row of the change history (table history): the object and its type (1: users), the changed values
    /// ("col&lt;=&gt;value&lt;;&gt;..."; null when the object was deleted), the user and the time.
    /// </summary>
    public class HistoryRecord
    {
        private uint object_, type_, user_;
        private string text_;
        private int flags_;

        public HistoryRecord(uint objectId, uint historyType, string text, uint userId, int flags)
        {
            object_ = objectId;
            type_ = historyType;
            text_ = text;
            user_ = userId;
            flags_ = flags;
        }

        public string DBInsertQuery
        {
            get
            {
                return string.Format("insert into history(object,type,text,user,flags,date) values({0},{1},{2},{3},{4},now())",
                    object_, type_, SqlMacros.SqlValue(text_), user_, flags_);
            }
        }
    }
}
