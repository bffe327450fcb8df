/*
 * Holds member eligibility records keyed by member ID, filled either from XML attributes through
 * ReadXml or from rows of the eligibility table. Find loads the whole table into a static
 * dictionary on its first call and answers later lookups from that cache. Save replaces a member's
 * row by deleting it and inserting the current values.
 */
namespace CALSAVIA
{
	using System;
	using System.Xml;
	using System.Xml.Xsl;
	using System.Collections.Generic;
	using Sql;
	using CMN;
	using System.Data;
	using System.Linq;

    public class Eligibility : IdObject<Eligibility>
    {
        /// <summary>
        /// Null until the first Find call, and never reloaded after that, so rows written later by
        /// Save are not seen by Find.
        /// </summary>
        static Dictionary<string, Eligibility> eligibilities_ = null;
        static public Eligibility Find(string member)
        {
            if (eligibilities_ == null)
            {
                eligibilities_ = new Dictionary<string, Eligibility>();
                var conn = BillingDBUtils.OpenBillingConnection;
                LoadList(conn, null, eligibilities_);
                BillingDBUtils.CloseBillingConnection(conn);
            }
            // Unknown members give null rather than an exception.
            return (eligibilities_.ContainsKey(member)) ? eligibilities_[member] : null;
        }
        public string MemberID { get { return getString("member"); } }

        public override bool InitMembers(IDbConnection conn, IDbTransaction tran)
        {
            return true;
        }

        public bool ReadXml(XmlTextReader r)
        {
            // Keys are used as column names, because Save hands values_ directly to InsertQuery
            // for the eligibility table.
            values_["member"] = r.GetAttribute("memberID");
            string s = r.GetAttribute("dob");
            // The birth date is expected as MM/dd/yyyy with slash separators.
            values_["dob"] = DTime.fromMMddyyyy(s, "/");
            values_["lastname"] = r.GetAttribute("lastname");
            values_["firstname"] = r.GetAttribute("firstname");
            values_["middle"] = r.GetAttribute("middle");
            // address1 and address2 must be present, since a missing attribute gives null and
            // Replace would then throw; the %%AMP%% marker is turned back into a literal
            // ampersand.
            values_["address1"] = r.GetAttribute("address1").Replace("%%AMP%%","&");
            values_["address2"] = r.GetAttribute("address2").Replace("%%AMP%%","&");
            values_["city"] = r.GetAttribute("city");
            values_["state"] = r.GetAttribute("state");
            values_["zip"] = r.GetAttribute("zip");
            // Only the exact lowercase value yes counts as eligible; any other value, including a
            // missing attribute, stores 0, which IsEligible reads back as false.
            values_["eligible"] = r.GetAttribute("eligible") == "yes" ? 1 : 0;
            values_["provider_name"] = r.GetAttribute("provider_name");
            return true;
        }
        public bool IsEligible
        {
            get { return getUInt("eligible") == 1; }
        }
        public override bool Read(IDataReader r)
        {
            try
            {
                return ReadAllMembers(r);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
            return false;
        }

        static public bool LoadList(IDbConnection conn, IDbTransaction tran, Dictionary<string, Eligibility> result)
        {
            var list = new List_t();
            IDbCommand cmd = SqlMacros.QueryCommand("select * from eligibility", conn, tran);
            var bResult = LoadList(cmd, list);
            if (bResult)
                foreach (var c in list) result[c.MemberID] = c;
            return bResult;
        }

        public bool Save(IDbConnection conn, IDbTransaction tran)
        {
            bool bResult = false;
            try
            {
                // Both statements run in one command, so the member's old row is removed before
                // the new one is inserted, and saving the same member twice leaves a single row.
                string sql = "DELETE from eligibility where member = " + SqlMacros.SqlValue(MemberID) + ";"; 
                sql += SqlMacros.InsertQuery("eligibility", values_, "id");
                IDbCommand cmd = SqlMacros.QueryCommand(sql, conn, tran);
                string lastError = "";
                long id = 0;
                bResult = Sql.InsertRow(cmd, ref id, ref lastError);
                if (!bResult) Console.Error.WriteLine(lastError);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
            return bResult;
        }

    }

}
