/*
 * Keeps an in-memory cache of member_versions rows indexed by client, then year, then code; Load
 * fills it and Get queries it. Each row exposes its columns through typed getters of the database
 * object base. Load clears and refills the cache, adding a derived CP entry for certain rows from
 * the MV entry of the same client and year.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sql;

public class MemberVersion : Sql.IdObject<MemberVersion> {

	public string Code {
	  get { 
	    return getString("code");
	  }
	}

	public DTime Date {
	  get { 
        return getDate("date");
	  }
	}

	public string Text {
	  get { 
	    return getString("text");
	  }
	}

	public uint Year {
	  get { 
	    return getUInt("year");
	  }
	}

	public uint ClientId {
	  get { 
	    return getUInt("client");
	  }
	}

    public class CodeDict_t : Dictionary<string, MemberVersion> {
        public CodeDict_t() {
        }
    }

    public class YearDict_t : Dictionary<uint, CodeDict_t> {
        public YearDict_t() {
        }
    }
    
    public class ClientDict_t : Dictionary<uint, YearDict_t> {
        public ClientDict_t() {
        }
    }

    /// <summary>
    /// Static and shared; Load clears it, so entries added before a Load are dropped.
    /// </summary>
    static private ClientDict_t cd_ = new ClientDict_t();

    static public void Remove(MemberVersion mv) {
        if (cd_.ContainsKey(mv.ClientId) && cd_[mv.ClientId].ContainsKey(mv.Year) && cd_[mv.ClientId][mv.Year].ContainsKey(mv.Code)) {
            cd_[mv.ClientId][mv.Year].Remove(mv.Code);
        }
    }
    
    /// <summary>
    /// Creates missing year and code levels; when the code already exists for that client and year,
    /// the first entry stays and the new one is ignored.
    /// </summary>
    static public void Add(MemberVersion mv) {
        if (!cd_.ContainsKey(mv.ClientId)) cd_[mv.ClientId] = new YearDict_t();
        if (!cd_[mv.ClientId].ContainsKey(mv.Year)) cd_[mv.ClientId][mv.Year] = new CodeDict_t();
        if (!cd_[mv.ClientId][mv.Year].ContainsKey(mv.Code)) cd_[mv.ClientId][mv.Year][mv.Code] = mv;
    }

    static public MemberVersion Get(uint client, uint year, string code) {
        YearDict_t yd = cd_.ContainsKey(client) ? cd_[client] : null;
        if (yd != null) {
            CodeDict_t cdd = yd.ContainsKey(year) ? yd[year] : null;
            if (cdd != null) {
                return cdd.ContainsKey(code) ? cdd[code] : null;
            }
        }
        return null;
    }

    public override bool Read(System.Data.IDataReader r) {
     	return ReadAllMembers(r);
    }
 
	override public bool InitMembers(IDbConnection conn, IDbTransaction tran) {
      	return true;
	}

    protected override string DBTable() {
   	   return "member_versions";
    }

    static public bool Load(IDbConnection conn) {
        cd_.Clear();
        BaseObject<MemberVersion>.List_t list = new BaseObject<MemberVersion>.List_t();
        // Ordering by code = 'MV' descending puts MV rows first, so each MV entry is cached before
        // a matching F5588 row looks it up.
        bool succes = LoadList(SqlMacros.QueryCommand("select * from member_versions order by code = 'MV' desc", conn, null), list);
        foreach (var v in list) {
            Add(v);
            // The CP entry copies client, date and year, takes text only when an MV entry exists,
            // and is skipped by Add if a CP entry is already cached.
            if (v.Id == 0 && v.Code == "F5588") {
                var ncp = new MemberVersion();
                ncp.set("client", v.ClientId);
                ncp.set("code", "CP");
                ncp.set("date", v.Date);
                ncp.set("year", v.Year);
                var mv = Get(v.ClientId, v.Year, "MV");
                if (mv != null) ncp.set("text", mv.Text);
                Add(ncp);
            }
        }
        return succes;
    }
};
