using System.Collections.Generic;
using CMN;
using System.Linq;
using System.Data;

/// <summary>
/// Holds case manager rows in a static list. LoadCaseManagers must run before Find, FindName or
/// CaseManagers is used, because the list stays null until then.
/// </summary>
public class CaseManager : Sql.IdObject<CaseManager>
{
	// Static Members
	//
	private static Dictionary<string, string> memberFields = null; // assigned in constructor

	#region Load & Init
	/// <summary>
	/// Shared by all instances, and replaced as a whole by each LoadCaseManagers call.
	/// </summary>
	private static Sql.BaseObject<CaseManager>.List_t caseManagers_ = null;
	public override bool InitMembers(IDbConnection conn, IDbTransaction tran) { return true; }

	public override bool Read(IDataReader r)
	{
		return ReadMembers(r, memberFields);
	}
	/// <summary>
	/// Builds the member-to-column map before any instance exists, so every Read can hand it to
	/// ReadMembers.
	/// </summary>
	static CaseManager()
	{
		memberFields = null;
		caseManagers_ = null;
		InitFieldNames();
	}
	#endregion Load & Init

	public string Name { get { return (getString("Name")); } }
	/// <summary>
	/// Formats whatever get returns with "{0}", so a null value yields an empty string rather than
	/// null.
	/// </summary>
	public string Phone { get { return string.Format("{0}", get("Phone")); } }
	public string PhoneExt { get { return string.Format("{0}", get("PhoneExt")); } }
	public string Fax { get { return string.Format("{0}", get("Fax")); } }

	private static void InitFieldNames()
	{
		//  Map object member names to column names for Templates using members
		memberFields = new Dictionary<string, string>();
		// Keys are the member names passed to get and getString, and values are the column names.
		// For example, "Phone" reads column "phone".
		memberFields.Add("Name", "name");
		memberFields.Add("Phone", "phone");
		memberFields.Add("Fax", "fax");
		memberFields.Add("PhoneExt", "phoneext");
		memberFields.Add("FaxExt", "faxext");
		memberFields.Add("cellphone", "cellphone");
	}

	/// <summary>
	/// An unmapped member gives an empty string, e.g. FieldName("Email") returns "".
	/// </summary>
	public static string FieldName(string memberName) { return memberFields.ContainsKey(memberName) ? memberFields[memberName] : ""; }

	// Case Managers
	static public bool LoadCaseManagers(IDbConnection conn, IDbTransaction tran)
	{
		caseManagers_ = new Sql.BaseObject<CaseManager>.List_t();
		// Starts from a new list, so a reload drops objects from any earlier load.
		return Sql.LoadList<CaseManager>(SqlMacros.QueryCommand("select * from casemanagers", conn, tran), caseManagers_);
	}

	public static string FindName(uint id) {
		CaseManager cm = CaseManager.Find(id);
		// Gives an empty string, not null, when no case manager has this id.
		return (cm == null) ? "" : cm.getString("Name");
	}

	static public CaseManager Find(uint id)
	{
		// Linear scan by id over the loaded list, returning the first match or null.
		foreach (CaseManager casemanager in CaseManagers)
		{
			if (casemanager.id_ == id)
				return casemanager;
		}
		return null;
	}

	static public Sql.BaseObject<CaseManager>.List_t CaseManagers
	{
		get { return caseManagers_;}
	}
}

/// <summary>
/// Loads doctors on first use and keeps them cached until Reset.
/// </summary>
public class Doctor : Sql.IdObject<Doctor>
{
	// Static Members
	//
	private static Dictionary<string, string> memberFields = null; // assigned in constructor

	#region Load & Init
	private static Sql.BaseObject<Doctor>.List_t doctors_ = null;
	public override bool InitMembers(IDbConnection conn, IDbTransaction tran) { return true; }

	public override bool Read(IDataReader r)
	{
		return ReadMembers(r, memberFields);
	}

	static Doctor()
	{
		memberFields = null;
		doctors_ = null;
		InitFieldNames();
	}
	#endregion Load & Init


	public string Name { get { return (getString("Name")); } }
	
	public string Phone { get { return (getString("Phone")); } }

	private static void InitFieldNames()
	{
		//  Map object member names to column names for Templates using members
		memberFields = new Dictionary<string, string>();
		memberFields.Add("Name", "name");
		memberFields.Add("Phone", "phone");
		memberFields.Add("Fax", "fax");
		memberFields.Add("PhoneExt", "phoneext");
		memberFields.Add("FaxExt", "faxext");
		memberFields.Add("Upin",     "upin");
		memberFields.Add("Address",  "address");
	}

	// A streamlined way to load, e.g. for a drop down list
	public static List<Doctor> All { get { init(); return doctors_;  } }
	/// <summary>
	/// Loads only when the cache is null, so repeated calls reuse the same list.
	/// </summary>
	private static void init() {
		if (doctors_ == null) {
			doctors_ = new Sql.BaseObject<Doctor>.List_t();
			// Runs on the connection from CMN.Adapt.Open with no transaction.
			Sql.LoadList<Doctor>(SqlMacros.QueryCommand(TELBELIA.Persistence.Facade.LocalCloud.BCS.SelectQuery("doctors"), CMN.Adapt.Open, null), doctors_);
		}
	}	

	public static Doctor GetById(uint id) {
		init();
		// Returns null when no doctor has this id.
		return doctors_.FirstOrDefault(x => x.Id == id);
	}

	public static Doctor GetByClient(Client client) {
		// The client's "Doctor" field holds the doctor's id.
		return GetById(client.getUInt("Doctor"));
	}
	public static void Reset() {
		// Clearing the cache makes the next All or GetById read the table again.
		doctors_ = null;
	}
}

/// <summary>
/// Loads pharmacies lazily on the first read of Pharmacys, unlike CaseManager, which needs an
/// explicit load.
/// </summary>
public class Pharmacy : Sql.IdObject<Pharmacy>
{
	// Static Members
	//
	private static Dictionary<string, string> memberFields = null; // assigned in constructor

	#region Load & Init
	private static Sql.BaseObject<Pharmacy>.List_t pharmacies_ = null;
	public override bool InitMembers(IDbConnection conn, IDbTransaction tran) { return true; }

	public override bool Read(IDataReader r)
	{
		return ReadMembers(r, memberFields);
	}

	static Pharmacy()
	{
		memberFields = null;
		pharmacies_ = null;
		InitFieldNames();
	}
	#endregion Load & Init

	private static void InitFieldNames()
	{
		//  Map object member names to column names for Templates using members
		memberFields = new Dictionary<string, string>();
		memberFields.Add("Name", "name");
		memberFields.Add("Phone", "phone");
		memberFields.Add("Fax", "fax");
		memberFields.Add("PhoneExt", "phoneext");
		memberFields.Add("FaxExt", "faxext");
	}

	public static string FieldName(string memberName) { return memberFields.ContainsKey(memberName) ? memberFields[memberName] : ""; }

	static public bool LoadPharmacys()
	{
		pharmacies_ = new Sql.BaseObject<Pharmacy>.List_t();
		// Passes the query text alone, with no connection or transaction.
		return Sql.LoadList<Pharmacy>("select * from pharmacy", pharmacies_);
	}

	static public Pharmacy Find(uint id)
	{
		// Goes through Pharmacys, so the first Find triggers the load.
		foreach (Pharmacy pharmacy in Pharmacys)
		{
			if (pharmacy.id_ == id)
				return pharmacy;
		}
		return null;
	}

	static public Sql.BaseObject<Pharmacy>.List_t Pharmacys
	{
		get
		{
			// Loads only while the list is null; a later LoadPharmacys call replaces it.
			if (pharmacies_ == null)
				LoadPharmacys();
			return pharmacies_;
		}
	}

}
