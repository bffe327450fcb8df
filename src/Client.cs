using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

/// <summary>
/// A client of the center: the row of `clients`, with the enrolments and discharges of `operations`.
/// </summary>
public class Client : Sql.IdObject<Client>
{
    /// <summary>
    /// State holds these values cast to ulong; InitMembers reads operation 1 as Enrolled and any
    /// other as Discharged.
    /// </summary>
    public enum EnrollSate { Discharged = 0, Enrolled = 1 }

    /// <summary>An enrolment (operation 1) or a discharge (operation 2).</summary>
    public class EnrollItem : StateDataItem { }

    // oldest first
    private List<EnrollItem> operations_ = new List<EnrollItem>();

    /// <summary>
    /// A new ClientProfile is built on every read.
    /// </summary>
    public ClientProfile Profile { get { return new ClientProfile(this); } }

    public string FirstName { get { return getString("FirstName"); } }
    public string LastName { get { return getString("LastName"); } }
    public string FullName { get { return LastName + ", " + FirstName; } }
    public string City { get { return getString("City"); } }
    public string Medicaid { get { return getString("Medicaid"); } }

    public override bool InitMembers(IDbConnection conn, IDbTransaction tran)
    {
        // Cleared first so that loading again does not add the same operations twice.
        operations_.Clear();
        // Ordering by date and then id keeps operations of one day in the order they were
        // inserted. Before and IsActive rely on this oldest-first order when they take First() and
        // Last().
        using (IDataReader r = SqlMacros.QueryCommand("select oper, date from operations where client = " + Id + " and oper in (1,2) order by date, id", conn, tran).ExecuteReader())
        {
            while (r.Read())
                operations_.Add(new EnrollItem { Owner = Id, Date = new DTime(r.GetDateTime(1)),
                    State = (ulong)(Convert.ToInt32(r.GetValue(0)) == 1 ? EnrollSate.Enrolled : EnrollSate.Discharged) });
        }
        return true;
    }

    public List<EnrollItem> Operations { get { return operations_; } }

    private List<EnrollItem> Before(DateTime onDate, EnrollSate state)
    {
        // Compares calendar days only, so an operation later in the day of onDate still counts as
        // before it.
        return operations_.Where(o => o.State == (ulong)state && o.Date.Date.Date <= onDate.Date).ToList();
    }

    /// <summary>The last enrolment on or before the date (last), or the first one (!last).</summary>
    public DTime EnrollDate(DateTime onDate, bool last)
    {
        var ops = Before(onDate, EnrollSate.Enrolled);
        // Null when there is no enrolment on or before the date. With enrolments on Jan 5 and Mar
        // 2 and onDate Feb 1, both last and first give Jan 5.
        return ops.Count == 0 ? null : (last ? ops.Last() : ops.First()).Date;
    }

    public DTime DischargeDate(DateTime onDate, bool last)
    {
        var ops = Before(onDate, EnrollSate.Discharged);
        return ops.Count == 0 ? null : (last ? ops.Last() : ops.First()).Date;
    }

    /// <summary>Enrolled at some time between the two dates.</summary>
    public bool IsActive(DateTime from, DateTime to)
    {
        // Active when the latest operation up to from is an enrolment, or when an enrolment falls
        // in (from, to]. For example, enrolled Jan 5 and discharged Jan 20: the range Jan 25 to
        // Jan 31 is inactive unless there is a new enrolment by Jan 31.
        var before = operations_.Where(o => o.Date.Date.Date <= from.Date).ToList();
        if (before.Count > 0 && before.Last().State == (ulong)EnrollSate.Enrolled) return true;
        return operations_.Any(o => o.State == (ulong)EnrollSate.Enrolled && o.Date.Date.Date > from.Date && o.Date.Date.Date <= to.Date);
    }

    public int AgeOnDate(DateTime date)
    {
        DTime birth = getDate("DBirth");
        // No birth date gives 0, the same as a client under one year old.
        if (birth == null) return 0;
        int age = date.Year - birth.Date.Year;
        // Born 1950-06-15, on 2024-06-14 this gives 74 - 1 = 73. For a Feb 29 birth, AddYears
        // gives Feb 28 in other years, so the age goes up on Feb 28.
        if (date.Date < birth.Date.AddYears(age)) age--;
        return age;
    }

    /// <summary>The client's diagnoses on the date: the latest `clienticd` row from before it, or null.</summary>
    public TELBELIA.DomainModel.Common.ClientICD ICDOnDate(DateTime date, bool reload)
    {
        return LatestOnDate<TELBELIA.DomainModel.Common.ClientICD>("clienticd", Id, date);
    }

    /// <summary>The client's row of a dated table in effect on the date: the latest from before it, or null.</summary>
    private static U LatestOnDate<U>(string table, uint client, DateTime date) where U : global::Sql.BaseObject<U>, new()
    {
        var list = new List<U>();
        // The date goes in as 'yyyy-MM-dd 00:00:00', so a row whose date column holds a later time
        // on that same day is left out. Ties on date go to the highest id.
        global::Sql.BaseObject<U>.LoadList(SqlMacros.QueryCommand(string.Format("select * from {0} where client = {1} and date <= {2} order by date desc, id desc limit 1",
            table, client, SqlMacros.SqlValue(date.Date)), DBUtils.OpenConnection, null), list);
        return list.FirstOrDefault();
    }

    /// <summary>The ICD-10 codes and descriptions of the client's diagnoses on the date.</summary>
    public List<KeyValuePair<string, string>> ICDCodes(DateTime date, bool reload)
    {
        var icd = ICDOnDate(date, reload);
        // An empty list, not null, when there are no diagnoses on the date.
        return icd == null ? new List<KeyValuePair<string, string>>()
            : icd.Codes.Select(c => new KeyValuePair<string, string>(c.Code, c.Description)).ToList();
    }

    /// <summary>
    /// A medication profile of the client from a date on: the row of `medprofiles`, with its `medications`.
    /// </summary>
    public class MedProfile : global::Sql.IdObject<MedProfile>
    {
        public List<MedicationRecord> Records = new List<MedicationRecord>();

        public override bool InitMembers(IDbConnection conn, IDbTransaction tran)
        {
            var records = new MedicationRecord.List_t();
            // Medications come back in id order.
            bool res = MedicationRecord.LoadList(SqlMacros.QueryCommand("select * from medications where profile = " + Id + " order by id", conn, tran), records);
            Records.AddRange(records);
            return res;
        }

        /// <summary>The client's profile on the date: the latest from before it, or null.</summary>
        public static MedProfile ItemOnDate(DateTime date, ClientProfile profile, bool reload)
        {
            return LatestOnDate<MedProfile>("medprofiles", profile.Client.Id, date);
        }
    }

    #region Documents of one client

    public string Info { get { return getString("Info"); } }
    public string CountyName { get { return DictName("county", getUInt("County")); } }
    public string RealCountyName { get { return DictName("county", getUInt("r_county")); } }
    public string MaritalName { get { return DictName("marital", getUInt("Marital")); } }
    public string RaceName { get { return DictName("race", getUInt("Race")); } }

    /// <summary>The SSN for printing: 123-45-6789.</summary>
    public string SSNReport
    {
        get
        {
            string ssn = getString("SSN");
            // Formatted only when the value is exactly 9 digits, so 123456789 gives 123-45-6789.
            // Any other value, for example one already holding dashes, is returned as stored.
            return ssn.Length == 9 && ssn.All(char.IsDigit) ? ssn.Substring(0, 3) + "-" + ssn.Substring(3, 2) + "-" + ssn.Substring(5) : ssn;
        }
    }

    private static string DictName(string table, uint id)
    {
        var list = new DictItem.List_t();
        DictItem.LoadList(SqlMacros.QueryCommand("select * from " + table + " where id = " + id, DBUtils.OpenConnection, null), list);
        // Gives "" when the table has no row of that id, for example for the 0 that Program gives
        // when there is no program.
        return list.Count > 0 ? list[0].Name : "";
    }

    /// <summary>The name of the client's program on the date (`clientprograms`, `programs`), or "".</summary>
    public string ProgramName(DateTime date)
    {
        return DictName("programs", Program(date));
    }

    /// <summary>A column, or through a dotted path a member of the client's doctor ("Doctor.Name").</summary>
    public override object get(string name)
    {
        // The prefix test is case-sensitive. "Doctor.Name" gives the doctor's "Name", or null when
        // the client has no doctor.
        if (!name.StartsWith("Doctor.")) return base.get(name);
        var doctor = global::Doctor.GetByClient(this);
        return doctor == null ? null : doctor.get(name.Substring("Doctor.".Length));
    }

    public object getValue(string name) { return get(name); }

    /// <summary>
    /// A care plan of the client from a date on: the row of `ccp`, with its values as DataRecord rows of `ccprecords`.
    /// </summary>
    public class CCP : global::Sql.IdObject<CCP>
    {
        private DataRecord.CodeDict_t records_ = new DataRecord.CodeDict_t();

        public uint Owner { get { return getUInt("client"); } }
        public DTime Date { get { return getDate("date"); } }

        public override bool InitMembers(IDbConnection conn, IDbTransaction tran)
        {
            return new DataRecord.Manager("ccprecords").Load(Id, conn, records_);
        }

        public DataRecord Record(string code)
        {
            DataRecord r;
            return records_.TryGetValue(code, out r) ? r : null;
        }

        public string RecordValue(string code)
        {
            var r = Record(code);
            return r == null ? "" : r.Value;
        }

        /// <summary>The value of the code: its text, the lines of a list (lst...), or null when it has none.</summary>
        public object getValue(string code)
        {
            var r = Record(code);
            if (r == null || r.Value == "") return null;
            // Lines are split on '\n' only, so "a\nb" gives ["a","b"], and text with "\r\n" keeps
            // a '\r' at each line end. An empty value gives null here, unlike RecordValue, which
            // gives "".
            return code.StartsWith("lst") ? (object)r.Value.Split('\n') : r.Value;
        }

        /// <summary>The client's care plan on the date: the latest from before it, or null.</summary>
        public static CCP ItemOnDate(DateTime date, ClientProfile profile, bool reload)
        {
            return LatestOnDate<CCP>("ccp", profile.Client.Id, date);
        }
    }

    #endregion

    #region Client lists and exports

    /// <summary>The real address in one line: "address, APT: room, city state, zip".</summary>
    public string FullRealAddress
    {
        get
        {
            string address = getString("r_address") + ", ";
            if (getString("r_room").Length > 0) address += "APT: " + getString("r_room") + ", ";
            address += getString("r_city") + " " + getString("r_state") + ", " + getString("r_zip");
            // Trimming removes separators left at the ends by empty parts: with only a zip of
            // 33139, this gives "33139". Empty parts in the middle still leave ",  ,".
            return address.Trim(new char[] { ' ', ',' });
        }
    }

    /// <summary>The client's id in the cloud (column `remoteId`), or null.</summary>
    public int? RemoteId { get { return get("remoteId") == null ? (int?)null : getInt("remoteId"); } }

    /// <summary>Where the client's dated items are kept.</summary>
    public ClientProfile Storage { get { return Profile; } }

    /// <summary>
    /// A visit of the client to an emergency room: the row of `emergencyroom`.
    /// </summary>
    public class EmergencyRoom : CMN.DBItem<EmergencyRoom>
    {
        public DTime Date { get { return getDate("date"); } }
        public string Hospital { get { return getString("hospital"); } }
        public string Notes { get { return getString("notes"); } }

        /// <summary>The client's visits from one date to the other.</summary>
        public static List_t Get(ClientProfile storage, DateTime from, DateTime to)
        {
            var list = new List_t();
            // between includes both ends. Dates are sent at midnight, so a visit timed later on
            // the to day falls out if the column holds times.
            LoadList(SqlMacros.QueryCommand(string.Format("select * from emergencyroom where client = {0} and date between {1} and {2} order by date, id",
                storage.Client.Id, SqlMacros.SqlValue(from.Date), SqlMacros.SqlValue(to.Date)), DBUtils.OpenConnection, null), list);
            return list;
        }
    }

    /// <summary>
    /// Which clients to take: those enrolled in a month (1-12; 0: any).
    /// </summary>
    public class SearchFilter
    {
        public int EnrollInMonth = 0;

        public bool Check(Client client)
        {
            if (EnrollInMonth == 0) return true;
            // Looks at the latest enrolment as of today, not at any report date. Only the month is
            // matched, so EnrollInMonth 3 takes an enrolment on 2019-03-10.
            DTime enrolled = client.EnrollDate(DateTime.Now.Date, true);
            return enrolled != null && enrolled.Date.Month == EnrollInMonth;
        }
    }

    #endregion

    #region Forms

    /// <summary>A change of the client's program (table `clientprograms`); the programs are the rows of `programs`.</summary>
    public class ProgramItem : StateDataItem
    {
        /// <summary>The Medicaid provider type of the program.</summary>
        public static TELBELIA.DomainModel.Billing.MedicaidProviderType ProviderType(uint program)
        {
            object type = SqlMacros.QueryCommand("select providertype from programs where id = " + program, DBUtils.OpenConnection, null).ExecuteScalar();
            // A missing program or a NULL type becomes 0 cast to the enum.
            return (TELBELIA.DomainModel.Billing.MedicaidProviderType)(type == null || type is DBNull ? 0 : Convert.ToInt32(type));
        }
    }

    /// <summary>The client's program on the date: the latest change from before it, or 0.</summary>
    public uint Program(DateTime date)
    {
        object program = SqlMacros.QueryCommand(string.Format("select program from clientprograms where client = {0} and date <= {1} order by date desc, id desc limit 1",
            Id, SqlMacros.SqlValue(date.Date)), DBUtils.OpenConnection, null).ExecuteScalar();
        // ExecuteScalar gives null when there is no row, so a client with no change on or before
        // the date gets 0.
        return program == null ? 0 : Convert.ToUInt32(program);
    }

    /// <summary>
    /// A change of the client's week schedule: an operation (its date) with its row of `schedule_daycare_week`
    /// (the days a week, and the plan: one letter a week day from Sunday, as MOW's EVNENIAScheduleInfo reads it).
    /// </summary>
    public class Schedule : Common.DataItem
    {
        public int UnitsPerWeek;
        private string plan_;

        public string WeekPlan(int day)
        {
            // day counts from 0 for Sunday. A day past the end of the plan gives "", and a
            // negative day makes Substring throw ArgumentOutOfRangeException.
            return plan_.Length <= day ? "" : plan_.Substring(day, 1);
        }

        /// <summary>The client's schedule changes, oldest first.</summary>
        public static List<Schedule> Load(Client client)
        {
            var list = new List<Schedule>();
            using (IDataReader r = SqlMacros.QueryCommand("select o.date, w.units, w.weekplan from schedule_daycare_week w inner join operations o on o.id = w.operation where o.client = "
                + client.Id + " order by o.date, o.id", DBUtils.OpenConnection, null).ExecuteReader())
            {
                while (r.Read())
                    list.Add(new Schedule { Date = new DTime(r.GetDateTime(0)), UnitsPerWeek = r.IsDBNull(1) ? 0 : Convert.ToInt32(r.GetValue(1)), plan_ = r.IsDBNull(2) ? "" : r.GetString(2) });
            }
            return list;
        }
    }

    #endregion

    #region Lists

    private static bool Load(string where, IDbConnection conn, List_t list)
    {
        // where is placed before the ordering, so it must be empty or a complete "where ..."
        // clause.
        return LoadList(SqlMacros.QueryCommand("select * from clients " + where + " order by LastName, FirstName", conn, null), list);
    }

    public static List_t AllClients()
    {
        var list = new List_t();
        Load("", DBUtils.OpenConnection, list);
        return list;
    }

    public static bool LoadActiveClients(DateTime date, IDbConnection conn, List_t list)
    {
        var all = new List_t();
        bool res = Load("", conn, all);
        // With from equal to to, the (from, to] check is empty, so a client counts only when the
        // latest operation up to that day is an enrolment.
        list.AddRange(all.Where(c => c.IsActive(date, date)));
        return res;
    }

    public static List_t ActiveClients(DateTime date)
    {
        var list = new List_t();
        LoadActiveClients(date, DBUtils.OpenConnection, list);
        return list;
    }

    public static List_t ActiveClients()
    {
        return ActiveClients(DateTime.Now.Date);
    }

    /// <summary>The client of that id, or null.</summary>
    public static Client Get(uint id, bool reload)
    {
        var list = new List_t();
        Load("where id = " + id, DBUtils.OpenConnection, list);
        return list.FirstOrDefault();
    }

    public static List_t NameOrdered(Client[] clients)
    {
        var list = new List_t();
        // The sort is ordinal and ignores case, on "Last, First". OrderBy is stable, so equal
        // names keep their input order.
        list.AddRange(clients.OrderBy(c => c.FullName, StringComparer.OrdinalIgnoreCase));
        return list;
    }

    #endregion
}
