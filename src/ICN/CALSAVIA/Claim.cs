/*
 * Represents one claim identified by a TCN, loaded either from a CLAIM element of an XML report or
 * from the vicnclaims view. The status is kept as free text and compared against the four status
 * constants after upper-casing. Fill merges a newer status from another instance with the same
 * TCN. UniqueTCN derives an adjusted TCN from the raw one, and Text renders the claim as a
 * tab-separated line.
 */
namespace ICN.CALSAVIA
{
	using System;
	using System.Xml;
	using System.Xml.Xsl;
	using System.Collections.Generic;
	using Sql;
	using CMN;
	using System.Data;
	using System.Linq;

    public class Claim : IdObject<Claim>
    {
        public const string sPaid = "PAID";
        public const string sToBePaid = "TO BE PAID";
        public const string sToBeDenied = "TO BE DENIED";
        public const string sDenied = "DENIED";
        System.DateTime daterecord_;
        public string Error
        {
            get { return error_; }
            set { error_ = value; }
        }

        public CMN.DTime BillDate { get { return billDate_; } set { billDate_ = value; } }

        /// <summary>
        /// Each Is* property upper-cases the stored status, so paid and PAID both match, and
        /// status_ must not be null.
        /// </summary>
        public bool IsDenied { get { return status_.ToUpper() == sDenied; } }
        public bool IsToBeDenied { get { return status_.ToUpper() == sToBeDenied; } }
        public bool IsPaid { get { return status_.ToUpper() == sPaid; } }
        public bool IsToBePaid { get { return status_.ToUpper() == sToBePaid; } }
        public ulong TCN { get { return tcn_; } }
        public string MemberID { get { return memberID_; } set { memberID_ = value; } }
        public string Status { get { return status_; } set { status_ = value; } }
        public float Amount { get { return amount_; } set { amount_ = value; } }
        public CMN.DTime StartDate { get { return startDate_; } set { startDate_ = value; } }
        public CMN.DTime ThroughDate { get { return throughDate_; } set { throughDate_ = value; } }
        public string ProviderId { get { return provider_; } set { provider_ = value; } }
        public ulong UniqueTCN
        {
            get
            {
                // Computed on first use when InitMembers has not already set it; while tcn_ is 0
                // the result stays 0 and is recomputed on each call.
                if (uniqueTCN_ == 0) uniqueTCN_ = UTCN;
                return uniqueTCN_;
            }
        }
        ulong UTCN
        {
            get
            {
                ulong utcn = tcn_;
                // When the 11th and 12th digits are 31, 100000 is subtracted; otherwise the raw
                // TCN is returned. A positive TCN needs at least 12 digits or Substring throws.
                // Example: 123456789031000 has 31 at those positions and becomes 123456788931000.
                if (tcn_ > 0 && tcn_.ToString().Substring(10,2) == "31") {
                    utcn = tcn_ - 100000;
                }
                return utcn;
            }
        }
        public override bool InitMembers(IDbConnection conn, IDbTransaction tran)
        {
            // Caches the derived TCN once the row has been read.
            uniqueTCN_ = UTCN;
            return true;
        }
        public ulong VoidedTCN
        {
            get { return oldtcn_; }
        }
        string error_ = "";
        ulong tcn_ = 0;
        ulong uniqueTCN_ = 0;
        string memberID_ = "";
        float amount_ = 0;
        CMN.DTime startDate_ = null;
        CMN.DTime throughDate_ = null;
        string status_ = "";
        string provider_ = "";
        CMN.DTime billDate_ = null;
        List<string> errors_ = new List<string>();
        //for void claims
        ulong oldtcn_ = 0;

        public bool ReadXml(XmlTextReader r)
        {
            string s = r.GetAttribute("oldtcn");
            // oldtcn is read only when present; Convert throws on non-numeric text.
            if (s != null) oldtcn_ = Convert.ToUInt64(s);
            s = r.GetAttribute("tcn");
            if (s != null) tcn_ = Convert.ToUInt64(s);
            s = r.GetAttribute("startDate");
            startDate_ = DTime.fromMMddyyyy(s, "/");
            s = r.GetAttribute("throughDate");
            throughDate_ = DTime.fromMMddyyyy(s, "/");
            // A missing status becomes empty so that the Is* properties never call ToUpper on
            // null.
            status_ = r.GetAttribute("status") ?? "";
            s = r.GetAttribute("amount");
            if (s != null)
            {
                // Accepts accounting-style amounts: for $(12.50) the dollar sign is removed, the
                // surrounding parentheses mark it as negative and are then trimmed, which gives
                // -12.5.
                s = s.Trim().Replace("$", "");
                bool neg = s.StartsWith("(") && s.EndsWith(")");
                s = s.Trim(new char[] { ')', '(' });
                amount_ = (float)CommonUtils.ToDouble(s) * (neg ? -1 : 1);
            }
            s = r.GetAttribute("error_code");
            if (s != null)
            {
                error_ = s;
            }
            // Consumes the rest of the element up to the closing CLAIM tag, so the caller's reader
            // resumes after this claim; the reader must be positioned on a CLAIM start element
            // when this is called.
            while (r.Read())
            {
                if (r.Name == "CLAIM" && r.NodeType == XmlNodeType.EndElement) break;
            }
            return true;
        }
        bool changed_ = false;
        public System.DateTime Updated { get { return daterecord_; } }
        public override bool Read(IDataReader r)
        {
            try
            {
                ReadUInt(r, "id", ref id_);
                ReadString(r, "provider", ref provider_);
                ReadULong(r, "tcn", ref tcn_);
                ReadString(r, "member", ref memberID_);
                ReadDTime(r, "startDate", ref startDate_);
                ReadDTime(r, "throughDate", ref throughDate_);
                ReadString(r, "status", ref status_);
                ReadFloat(r, "amount", ref amount_);
                ReadDateTime(r, "daterecord", ref daterecord_);
                return true;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
            }
            return false;
        }
        public void Fill(Claim c)
        {
            // Only the status is merged, and only from a claim with the same TCN; changed_ records
            // that the value differed.
            if(c.tcn_ == tcn_)
            {
                if (status_ != c.status_)
                {
                    changed_ = true;
                    status_ = c.status_;
                }
            }
        }

        static public bool LoadList(IDbConnection conn, IDbTransaction tran, System.DateTime from, System.DateTime to, List_t result)
        {
            // Both bounds are inclusive and compare only the date part of startDate, so a claim
            // starting at any time on the to day is included.
            string sql = string.Format("select * from vicnclaims where  date(startDate) >= {0} and date(startDate) <= {1} order by icn", SqlMacros.SqlValue(from.Date), SqlMacros.SqlValue(to.Date));
            IDbCommand cmd = SqlMacros.QueryCommand(sql, conn);
            return LoadList(cmd, result);
        }
        public string Text
        {
            get
            {
                string s = provider_;
                s += "\t";
                s += amount_;
                s += "\t";
                // A negative amount prints VOID in place of the status.
                if(amount_ < 0) {
                    s+= "VOID\t";
                } else {
                    s += status_;
                    // Statuses shorter than five characters get an extra tab, so PAID is followed
                    // by two tabs before the TCN while DENIED is followed by one.
                    if (status_.Length < 5) s += "\t";
                }
                s += "\t";
                s += tcn_;
                s += "    ";
                s += DTime.ToMMddyyyy(startDate_, "/");
                s += "    ";
                // The bill date is appended only when it is set; otherwise the line ends with the
                // spaces after the start date.
                if (billDate_ != null)
                {
                    s += DTime.ToMMddyyyy(billDate_, "/");
                }
                return s;
            }
        }
    }
}
