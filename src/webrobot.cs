using System;
using System.Collections.Generic;
using ICN.CALSAVIA;
using CMN;
using System.Data;
using System.Xml;

public class WebRobotRequest
{
	/// <summary>
	/// Each instance starts with a new GUID. The field constructors that take a provider append an
	/// underscore and the provider ID, and parsing replaces the value with the uid attribute.
	/// </summary>
	protected string uid_ = Guid.NewGuid().ToString();
	string type_ = null;
	string result_ = null;
	string errorText_ = null;
	string requestXml_ = "";
	string answerXml_ = "";
	public WebRobotRequest() { }
	public bool ParseType()
	{
		var ok = false;
		try
		{
			// The string is parsed as XML content, not as a file path; with the resolver set to
			// null, no external entities or DTDs are fetched.
			var r = new System.Xml.XmlTextReader(RequestXml, XmlNodeType.Document, null);
			r.XmlResolver = null;
			while (r.Read() )
			{
				if( r.Name == "TODO")
				{
					Type = r.GetAttribute("type");
					ok = true;
					break;
				}
			}
		}
		catch (Exception e)
		{
			ok = false;
		}
		return ok;
	}
	public string UID
	{
		get { return uid_; }
		set { uid_ = value; }
	}
	public string Type { get { return type_; } set { type_ = value; } }
	public string Result { get { return result_; } set { result_ = value; } }
	public string ErrorText { get { return errorText_; } set { errorText_ = value; } }
	/// <summary>
	/// For example, a UID of g_12 gives g_12.req and g_12.ans; both names follow UID, so set UID
	/// before using them.
	/// </summary>
	public string RequestFileName { get { return string.Format("{0}.req", uid_); } }
	public string AnswerFileName { get { return string.Format("{0}.ans", uid_); } }

	static string billingPath_ = @"webrobot\base";
	public static string BillingPath { get { return billingPath_; } set { billingPath_ = value; } }

	public string RequestXml { get { return requestXml_; } set { requestXml_ = value; } }
	public string AnswerXml { get { return answerXml_; } set { answerXml_ = value; } }

	/// <summary>
	/// Opens its own billing connection and transaction, inserts one tasks row with status 0 and
	/// the given sort order, commits only if the insert succeeded, then closes the connection.
	/// </summary>
	public bool CreateTask(string provider, string task, int order)
	{
		string sql = "insert into tasks(provider,task,sort,status) values({0},{1},{2},{3});";
		sql = string.Format(sql, SqlMacros.SqlValue(provider), SqlMacros.SqlValue(task), order, 0);
		string lastError = "";
		var conn = BillingDBUtils.OpenBillingConnection;
		var tran = conn.BeginTransaction();
		bool bResult = UI.Sql.ExecuteOnRow( SqlMacros.QueryCommand(sql, conn, tran), ref lastError);
		if (bResult) tran.Commit(); else tran.Rollback();
		conn.Close();
		return bResult;
	}
}


public class DistanceRequest
{
	/// <summary>
	/// Replaced by the wrapped request when the object is constructed from one; the address
	/// constructor keeps this new instance.
	/// </summary>
	WebRobotRequest request_ = new WebRobotRequest();
	string source_ = "";
	string dest_ = "";
	string result_ = "";

	public string Source { get { return source_; } }
	public string Dest { get { return dest_; } }

	public DistanceRequest(WebRobotRequest r) { request_ = r; }
	public bool ParseRequest()
	{
		var bResult = false;
		var r = new System.Xml.XmlTextReader(Request.RequestXml, XmlNodeType.Document, null);
		r.XmlResolver = null;
		while (r.Read())
		{
			if (r.Name == "TODO")
			{
				Request.UID = r.GetAttribute("uid");
				Request.Type = r.GetAttribute("type");
				source_ = r.GetAttribute("source");
				dest_ = r.GetAttribute("dest");
				if (request_.Type == "distance") { bResult = true; }
				break;
			}
		}
		r.Close();
		return bResult;
	}

	public DistanceRequest(string addr1, string city1, string addr2, string city2)
	{
		// Each endpoint is stored as address, comma, city; for example, 1 Main St and Springfield
		// give 1 Main St, Springfield.
		source_ = addr1 + ", " + city1;
		dest_ = addr2 + ", " + city2;
	}

	public void Save()
	{
		// Escape turns quotes and other XML special characters into entities, so an address that
		// contains an apostrophe stays inside the single-quoted attribute.
		request_.RequestXml = string.Format(@"<?xml version=""1.0""?><TODO type='distance' uid='{0}' source='{1}' dest='{2}' ></TODO>", request_.UID, System.Security.SecurityElement.Escape(source_), System.Security.SecurityElement.Escape(dest_));
	}

	public WebRobotRequest Request { get { return request_; } }

	public bool Save(IDbConnection conn, IDbTransaction tran)
	{
		bool bResult = true;
		// Deletes any stored distance for the same address pair before inserting, so the table
		// keeps one row per pair; the method returns true, and database errors propagate as
		// exceptions.
		string sql = "delete from distances where address1={0} and address2={1};";
		sql += "insert into distances(address1,address2,distance) values({0},{1},{2});";
		sql = string.Format(sql, SqlMacros.SqlValue(source_), SqlMacros.SqlValue(dest_), SqlMacros.SqlValue(result_));
		SqlMacros.QueryCommand(sql, conn, tran).ExecuteNonQuery();
		return bResult;
	}
}

public class ViewClaimsRequest
{
	WebRobotRequest request_ = new WebRobotRequest();
	string providerId_ = "";
	string memberID_ = "";
	string tcn_ = "";
	DTime dFrom_ = null;
	DTime dTo_ = null;
	public string MemberID { get { return memberID_; } }

	public ViewClaimsRequest(WebRobotRequest r) { request_ = r; }
	public bool ParseRequest()
	{
		var bResult = false;
		var r = new System.Xml.XmlTextReader(Request.RequestXml, XmlNodeType.Document, null);
		r.XmlResolver = null;
		while (r.Read())
		{
			if (r.Name == "TODO")
			{
				Request.UID = r.GetAttribute("uid");
				Request.Type = r.GetAttribute("type");
				memberID_ = r.GetAttribute("memberID");
				tcn_ = r.GetAttribute("tcn");
				providerId_ = r.GetAttribute("providerID");
				string s = r.GetAttribute("fromDate");
				// Dates are read as MM/dd/yyyy with slash separators, the same form that Save
				// writes.
				dFrom_ = DTime.fromMMddyyyy(s, "/");
				s = r.GetAttribute("throughDate");
				dTo_ = DTime.fromMMddyyyy(s, "/");
				if (request_.Type == "view_claims") { bResult = true; }
				break;
			}
		}
		r.Close();
		return bResult;
	}
	public string ProviderId { get { return providerId_; } }
	public string TCN { get { return tcn_; } }
	public DTime StartDate { get { return dFrom_; } }
	public DTime ThroughDate { get { return dTo_; } }
	public ViewClaimsRequest(string memberID, string tcn, DTime from, DTime to, string providerId)
	{
		dFrom_ = from;
		dTo_ = to;
		tcn_ = tcn;
		memberID_ = memberID;
		providerId_ = providerId;
		request_.UID += "_" + providerId_;

	}

	public void Save()
	{
		request_.RequestXml = string.Format(@"<?xml version=""1.0""?><TODO type='view_claims' uid='{0}' memberID='{1}' tcn='{2}' fromDate='{3}' throughDate='{4}' providerID='{5}'></TODO>"
			, request_.UID, memberID_, tcn_, DTime.ToMMddyyyy(dFrom_, "/"), DTime.ToMMddyyyy(dTo_, "/"), providerId_);
	}

	public WebRobotRequest Request { get { return request_; } }
}

	public class CreateClaimsRequest
	{
		public DTime StartDate { get { return dFrom_; } }
		public DTime ThroughDate { get { return dTo_; } }
		public string MemberID { get { return memberID_; } }
		WebRobotRequest request_ = new WebRobotRequest();
		string memberID_ = "";
		string account_ = "";
		DTime dBirth_ = null;
		string sex_ = "U";
		string lastName_ = "";
		string firstName_ = "";
		bool signatureFile_ = true;
		string providerId_ = "";
		string renProviderId_ = "";
		string refProviderId_ = "";
		string refNumber_ = "";
		List<string> diaglist_ = new List<string>();
		string proccode_ = "";
		string mod1_ = "";
		DTime dFrom_ = null;
		DTime dTo_ = null;
		string amount_ = "";
		string leveltext_ = "";
		uint units_ = 0;
		public CreateClaimsRequest(WebRobotRequest r) { request_ = r; }
		public string LastName { get { return lastName_; } }
		public string FirstName { get { return firstName_; } }
		public string Amount { get { return amount_; } }
		/// <summary>
		/// Gives an empty string when the leveltext attribute was missing.
		/// </summary>
		public string LevelText { get { return leveltext_ == null ? "" : leveltext_; } }
		public bool ParseRequest()
		{
			var bResult = false;
			try
			{
				var r = new System.Xml.XmlTextReader(Request.RequestXml, XmlNodeType.Document, null);
				r.XmlResolver = null;
				while (r.Read())
				{
					if (r.Name == "TODO")
					{
						Request.UID = r.GetAttribute("uid");
						Request.Type = r.GetAttribute("type");
						leveltext_ = r.GetAttribute("leveltext");
						memberID_ = r.GetAttribute("memberID");
						account_ = r.GetAttribute("account");
						string s = r.GetAttribute("fromDate");
						dFrom_ = DTime.fromMMddyyyy(s, "/");
						s = r.GetAttribute("throughDate");
						dTo_ = DTime.fromMMddyyyy(s, "/");
						s = r.GetAttribute("birth");
						dBirth_ = DTime.fromMMddyyyy(s, "/");
						sex_ = r.GetAttribute("sex");
						lastName_ = r.GetAttribute("lastname");
						firstName_ = r.GetAttribute("firstname");
						providerId_ = r.GetAttribute("providerID");
						renProviderId_ = r.GetAttribute("renProviderID");
						refProviderId_ = r.GetAttribute("refProviderID");
						refNumber_ = r.GetAttribute("refNumber");
						// Reads diagnosis1 through diagnosis8 and keeps only those present, so
						// diagnosis1 and diagnosis3 become the first two entries; entries are
						// appended, so parsing twice duplicates them.
						for (var i = 1; i <= 8; ++i)
						{
							string diag = r.GetAttribute("diagnosis" + i);
							if (diag != null) { diaglist_.Add(diag); }
						}
						proccode_ = r.GetAttribute("proccode");
						mod1_ = r.GetAttribute("mod1");
						amount_ = r.GetAttribute("amount");
						// A missing units attribute converts to 0; non-numeric text throws, and
						// the catch below makes the method return false.
						units_ = Convert.ToUInt32(r.GetAttribute("units"));
						if (request_.Type == "create_claim") { bResult = true; }
						break;
					}
				}
				r.Close();
			}
			catch (Exception e)
			{
				bResult = false;
			}
			return bResult;
		}

		public CreateClaimsRequest(string memberID, string lastName, string firstName, float amount, string refNumber, string providerId, string renProviderId, string refProviderId, DTime birth, DTime from, DTime to, string mod1, string proccode, uint sex, List<string> diaglist, string lt, uint units)
		{
			units_ = units;
			leveltext_ = lt;
			// The account joins the member ID and the birth date with a dash; for example, member
			// 9A born 03/04/1950 gives 9A-03/04/1950.
			account_ = string.Format("{0}-{1}", memberID, DTime.ToMMddyyyy(birth, "/"));
			dFrom_ = from;
			dTo_ = to;
			dBirth_ = birth;
			memberID_ = memberID;
			lastName_ = lastName;
			firstName_ = firstName;
			providerId_ = providerId;
			renProviderId_ = renProviderId;
			refProviderId_ = refProviderId;
			refNumber_ = refNumber;
			// Zero becomes 00.00; other values get at least two integer digits and exactly two
			// decimals, so 5.5 gives 05.50. A comma decimal separator from the current culture is
			// turned into a dot.
			amount_ = amount == 0 ? "00.00" : string.Format("{0:00.00}", amount).Replace(",", ".");
			proccode_ = proccode;
			mod1_ = mod1;
			if (amount_.Length == 2) amount_ += ".";
			while (amount_.Length < 5) amount_ += "0";
			// Sex code 1 maps to M and 2 maps to F; any other value keeps the default U.
			if (sex == 1) { sex_ = "M"; } else if (sex == 2) { sex_ = "F"; }
			// The caller's list is held by reference, so later changes to that list show up in
			// Save.
			diaglist_ = diaglist;
			request_.UID += "_" + providerId_;
		}

		public void Save()
		{
			List<string> list = new List<string>();
			for (var i = 0; i < diaglist_.Count; ++i)
			{
				// Diagnosis codes containing a space are left out, but numbering follows the list
				// index, so a skipped entry leaves a gap in the diagnosisN attribute names.
				if (diaglist_[i].Contains(" ")) { }
				else list.Add(string.Format("diagnosis{0}='{1}'", i + 1, diaglist_[i]));
			}

			request_.RequestXml = string.Format(@"<?xml version=""1.0""?><TODO type='create_claim' uid='{0}' memberID='{1}' account='{2}' fromDate='{3}' throughDate='{4}' providerID='{5}' refProviderID='{6}' refNumber='{7}' renProviderID='{8}' birth='{9}' lastname='{10}' firstname='{11}' amount='{12}' proccode='{13}' mod1='{14}' sex='{15}' {16} leveltext='{17}' units='{18}'></TODO>"
			, request_.UID, memberID_, account_, DTime.ToMMddyyyy(dFrom_, "/"), DTime.ToMMddyyyy(dTo_, "/"), providerId_, refProviderId_, refNumber_, renProviderId_, DTime.ToMMddyyyy(dBirth_, "/"), System.Security.SecurityElement.Escape(lastName_), System.Security.SecurityElement.Escape(firstName_), amount_, proccode_, mod1_, sex_, string.Join(" ", list.ToArray()), leveltext_, units_
			);
		}

		public WebRobotRequest Request { get { return request_; } }
	}


	public class VoidClaimRequest
	{
		WebRobotRequest request_ = new WebRobotRequest();
		ulong tcn_ = 0;
		string providerId_ = "";
		public ulong TCN { get { return tcn_; } }
		public string ProviderId { get { return providerId_; } }

		public VoidClaimRequest(WebRobotRequest r) { request_ = r; }
		public bool ParseRequest()
		{
			var bResult = false;
			var r = new System.Xml.XmlTextReader(Request.RequestXml, XmlNodeType.Document, null);
			r.XmlResolver = null;
			while (r.Read())
			{
				if (r.Name == "TODO")
				{
					Request.UID = r.GetAttribute("uid");
					Request.Type = r.GetAttribute("type");
					// A missing tcn attribute converts to 0; non-numeric text throws out of this
					// method because nothing here catches it.
					tcn_ = Convert.ToUInt64(r.GetAttribute("tcn"));
					providerId_ = r.GetAttribute("providerID");
					if (request_.Type == "void_claim") { bResult = true; }
					break;
				}
			}
			r.Close();
			return bResult;
		}

		public VoidClaimRequest(ulong tcn, string providerId)
		{
			tcn_ = tcn;
			providerId_ = providerId;
			request_.UID += "_" + providerId_;

		}

		public void Save()
		{
			request_.RequestXml = string.Format(@"<?xml version=""1.0""?><TODO type='void_claim' uid='{0}' tcn='{1}' providerID='{2}'></TODO>"
			, request_.UID, tcn_, providerId_);
		}

		public WebRobotRequest Request { get { return request_; } }
	}

	public class ViewEligibilityRequest
	{
		WebRobotRequest request_ = new WebRobotRequest();
		string memberID_ = "";
		string provider_ = "";
		CALSAVIA.Eligibility el_ = null;
		public string MemberID { get { return memberID_; } }

		public ViewEligibilityRequest(WebRobotRequest r) { request_ = r; }
		public bool ParseRequest()
		{
			var bResult = false;
			var r = new System.Xml.XmlTextReader(Request.RequestXml, XmlNodeType.Document, null);
			r.XmlResolver = null;
			while (r.Read())
			{
				if (r.Name == "TODO")
				{
					Request.UID = r.GetAttribute("uid");
					Request.Type = r.GetAttribute("type");
					memberID_ = r.GetAttribute("memberID");
					provider_ = r.GetAttribute("providerID");
					if (request_.Type == "view_eligibility") { bResult = true; }
					break;
				}
			}
			r.Close();
			return bResult;
		}

		/// <summary>
		/// Unlike the other field constructors, this one does not add the provider to the UID.
		/// </summary>
		public ViewEligibilityRequest(string memberID, string provider)
		{
			memberID_ = memberID;
			provider_ = provider;
		}

		public void Save()
		{
			request_.RequestXml = string.Format(@"<?xml version=""1.0""?><TODO type='view_eligibility' uid='{0}' memberID='{1}' providerID='{2}'></TODO>"
				, request_.UID, memberID_, provider_);
		}

		public WebRobotRequest Request { get { return request_; } }
		public bool Save(IDbConnection conn, IDbTransaction tran)
		{
			// Returns false when no eligibility record is attached; otherwise it delegates to
			// Eligibility.Save, which replaces the member's row.
			if (el_ == null) return false;
			return el_.Save(conn, tran);
		}
	}

	public class LoadCALSAVIAReportsRequest
	{
		WebRobotRequest request_ = new WebRobotRequest();
		public LoadCALSAVIAReportsRequest(WebRobotRequest r) { request_ = r; }
		public LoadCALSAVIAReportsRequest()
		{
		}
		public bool ParseRequest()
		{
			var bResult = false;
			var r = new System.Xml.XmlTextReader(Request.RequestXml, XmlNodeType.Document, null);
			r.XmlResolver = null;
			while (r.Read())
			{
				if (r.Name == "TODO")
				{
					Request.UID = r.GetAttribute("uid");
					Request.Type = r.GetAttribute("type");
					if (request_.Type == "calsavia_reports") { bResult = true; }
					break;
				}
			}
			r.Close();
			return bResult;
		}

		public void Save()
		{
			request_.RequestXml = string.Format(@"<?xml version=""1.0""?><TODO type='calsavia_reports' uid='{0}'></TODO>"
				, request_.UID);
		}

		public WebRobotRequest Request { get { return request_; } }
		public bool Save(IDbConnection conn, IDbTransaction tran)
		{
			// Nothing is stored for this request type, so the method reports success.
			return true;
		}
	}
