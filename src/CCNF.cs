/*
 * Copies a client contact form between this database-backed record and a Record of external field
 * names, in both directions. The shared imported string lists the one-to-one field pairs. The
 * extra steps handle fields whose values are recoded, merged or looked up. One constructor fills a
 * new form from a Client. The CCheck overloads read the lettered checkboxes kept in c_checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sql;
using CMN;


public class CCNF: Sql.IdObject<CCNF>
{
	/// <summary>
	/// Values start at 1, so TypeNames[(int)type - 1] gives a type's display name; for example,
	/// Transfer (4) gives "Transfer".
	/// </summary>
	public enum Types: int  { Initial = 1, Change, ComplaintConcern , Transfer, Discharge };
	public static string[] TypeNames = new string[] { "Initial", "Change", "Complaint / Concern", "Transfer", "Discharge" };
	/// <summary>
	/// Matched by position with CheckKeys: "Client in Hospital" (index 4) is checked when c_checks
	/// contains 'E'.
	/// </summary>
	public static string[] CheckTitles = new string[]
	{
		"Request for Service Increase",
		"Request for Information",
		"Request for Service Decrease",
		"Client Request for Provider Change",
		"Client in Hospital",
		"Client Termination",
		"Client Out of Home",
		"Other",
	};
	public static char[] CheckKeys = "ABCDEFGH".ToCharArray();

	/// <summary>
	/// Space-separated pairs, each written as externalName,localName.
	/// </summary>
	const string imported = 
		"to,sTo "+
		"date,date "+
		"from,sFrom "+
		"phone,fromPhone "+
		"clientname,clientName "+
		"clientphone,clientPhone "+
		"city,city "+
		"zip,zip "+
		"county,county "+
		"services_no_reason,no_reason "+ 
		"date_began,yes_date "+
		"initial_date,i_date "+
		"discharge,d_text "+
		"discharge_letter,d_sent "+
		"discharge_date,d_date "+
		"complain,cc_text";

	/// <summary>
	/// Splitting on both separators gives an alternating list such as "to","sTo","date","date".
	/// Even slots are native names and odd slots are local names.
	/// </summary>
	public void ExportToNative(string fields, Record native)
	{
		var values = fields.Split(new char[] { ',', ' ' });
		for (int i = 0; i < values.Length; i += 2)	
			native.set(values[i], get(values[i+1]));
	}	
	
	public void ImportFromNative(string fields, Record native)
	{
		var values = fields.Split(new char[] { ',', ' ' });
		for (int i = 0; i < values.Length; i += 2)	
			set(values[i + 1], native.get(values[i]));
	}

	/// <summary>
	/// Imports the mapped pairs, then recodes flags: newaddress 1 becomes 1 and anything else 0,
	/// while services_accepted 1 becomes 1 and anything else 2.
	/// </summary>
	public void ImportFromNative(Record native)
	{
		ImportFromNative(imported, native);

		int t = native.getInt("reason");		
		set("type", (uint)t);

		set("clientAddress", native.getString("address"));
		set("newAddress", native.getInt("newaddress") == 1 ? 1u : 0u);
		set("i_accepted", native.getInt("services_accepted") == 1 ? 1u : 2u);
		set("ask12", native.getInt("30daynotice") == 1 ? 1u : 0u);


		// Every native key and value is stored as alternating entries in data, so the whole native
		// record is kept packed alongside the mapped fields.
		var data = new List<object>();

		foreach (string key in native.Keys)
		{
			data.Add(key);
			data.Add(native[key]);
		}
		set("data", Utils.PackTypeObjectList(data.ToArray()));
	}

	public void ExportToNative(Record native)
	{
		ExportToNative(imported, native);

		native["reason"] = getInt("type");

		// Address and room are merged, giving "12 Main St, 4B".
		native["address"] = getString("clientAddress") + ", " + getString("room");
		native["newaddress"] = getBool("newAddress") ? 1 : 0;

		// An unset value exports as 0, stored 1 as 1, and any other value as 2.
		native["services_accepted"] = base.get("i_accepted") == null ? 0 : (getInt("i_accepted") == 1 ? 1 : 2);
		native["30daynotice"] = base.get("ask12") == null? 0 : (getInt("ask12") == 1? 1 : 2);
		
		
		uint cid = getUInt("client");
		Client c = Client.Get(cid, false);
		// Medicaid is exported only when the client can be loaded.
		if (c != null)
		{
			native.set("medicaid", c.Medicaid);
		}
	}

	public override uint GetHistoryType()
	{
		return 9u;
	}




	public int Version 
	{
		// -1 is passed as the fallback for an absent version.
		get { return this.getInt("version", -1); }
		set { this.set("version", value);}
	}
	
	protected override string DBTable() 
	{
		return "ccnf";
	}

	public CCNF()
	{
	}

	public CCNF(Client c, DateTime date, Types type)
	{
		this.set("type", (uint) type);
		this.set("client", c.Id);
		this.set("casemanager", TELBELIA.Persistence.Facade.Common.CaseManagerService.GetName(c) ?? "");
		this.set("date", new DTime(date));
		this.set("sFrom", Company.Name);
		this.set("fromPhone", Company.Phone);			
		this.set("clientName", String.Format("{0}, {1}", c.LastName, c.FirstName));
		string clientPhones = c.getString("Phone1");
		// Phone2 is used only when Phone1 is empty.
		if (clientPhones == "") clientPhones = c.getString("Phone2");
		this.set("clientPhone", clientPhones);			
		this.set("clientAddress", c.getString("Address"));
		this.set("room", c.getString("Room"));
		this.set("city", c.get("City"));
		this.set("state", c.get("State"));
		this.set("zip", c.get("Zip"));
		this.set("county", c.CountyName);
		// An empty c_checks means no checkbox is set.
		this.set("c_checks", "");
	}

	public bool CCheck(int index)
	{
		// Indexes outside 0–7 report unchecked rather than throwing.
		if (index >= 0 && index < CheckKeys.Length)
		{
			return CCheck(CheckKeys[index]);
		} else return false;
	}

	public bool CCheck(char c)
	{
		var str = get("c_checks") as string;
		if (str != null && str.Contains(c))
		{
			return true;
		}
		else return false;
	}
}
