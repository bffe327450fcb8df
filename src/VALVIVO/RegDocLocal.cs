/*
 * Supplies local expiry rules to the RegDoc searcher. Three Checker subclasses each load one
 * document type per client and flag documents whose date field is missing, due soon or overdue.
 * Checkers() installs this class's client-name and client-activity lookups into the static
 * delegates on RegDoc.Searcher.Checker, where they are still unset, and then returns one instance
 * of each rule. Each rule's Check consults the activity delegate only when it is set, so until
 * Checkers() or other code installs one, no client is filtered out. Load gathers candidate
 * documents into a caller's list, and Check then tests each one and writes the report text.
 */
using CMN = global::TELBELIA.Common;
using BEntities = global::TELBELIA.DomainModel.Cloud.Common;
using TELBELIA.Persistence.Facade.Cloud.Common;


using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;



namespace VALVIVO {
  public class RegDocLocal {
    public enum DocTypes {
      ReevalZenratro = 1,
      ReevalFaith = 2
    }  

    /// <summary>
    /// Flags Appendix F documents whose 'certified' date is missing or falls within 45 days of
    /// today. The window is measured from today, not from the date the document was received.
    /// </summary>
    class AppendixFExpired : RegDoc.Searcher.Checker {
      public override RemoteUserFacade.ExpiredIncomingFormReportType ReportType {
        get {
          return RemoteUserFacade.ExpiredIncomingFormReportType.AppendixFExpired;
        }
      }
      public override BEntities.ExpiredFormFieldType DayType {
        get {
          return BEntities.ExpiredFormFieldType.Days45Till;
        }
      }
      public override string DateField {
        get {
          return "certified";
        }
      }
      public override int Days { 
        get {
          return 45;
        }
      }
      public AppendixFExpired() : base("Appendix F certification will expired less then 45 days", "app_f") {
      }
      /// <summary>
      /// Appends to result rather than replacing it. For each client, only the documents under the
      /// last date key of that client's inner dictionary are added. If LoadDocuments returns false,
      /// nothing is added and false is passed on.
      /// </summary>
      public override bool Load(IDbConnection conn, RegDoc.Document.List_t result) {
        RegDoc.Document.ClientDict_t docs = new RegDoc.Document.ClientDict_t();
        bool ret = RegDoc.Document.LoadDocuments(conn, docs, new string[] { this.code_ });
        if (ret) {
          foreach (uint client in docs.Keys) {
            DateTime earlierPeriodDate = docs[client].Keys.Last();
            result.AddRange(docs[client][earlierPeriodDate]);
          }
        }

        return ret;
      }
      public override bool Check(RegDoc.Document doc, ref string description) {
        if (doc.DocumentType.Code != this.code_)
          return false;

        // A document type with no 'certified' field, or with one not typed as date, is never
        // reported.
        RegDoc.DocTypeField revisionDate = doc.DocumentType.FieldTypes.ContainsKey(this.DateField) ? doc.DocumentType.FieldTypes[this.DateField] : null;
        if (revisionDate == null || revisionDate.Type != "date")
          return false;

        // Example: with Days at 45, a certification 30 days away falls before till and is
        // reported, while one 60 days away is not. Dates already past are reported too.
        DateTime till = DateTime.Today.AddDays(this.Days);
        // Clients that the installed delegate reports as inactive on the till day are skipped.
        // With no delegate set, every client passes.
        if( RegDoc.Searcher.Checker.ClientIsActive != null && ! RegDoc.Searcher.Checker.ClientIsActive(doc.ClientId, till))
          return false;
        
        DTime date = doc.Data.getDate(this.DateField);

        // Casting to object makes these plain reference null checks, so any equality operator
        // DTime defines is bypassed.
        if ((object)date == null || date.Date < till) {
          if ((object)date != null) {
            description = "'" + revisionDate.Title + "' will expire " + DTime.ToMMddyyyy(date, "/");
          } else {
            description = "'" + revisionDate.Title + "' not inputed ";
          }
          return true;
        }

        return false;
      }
    }
    /// <summary>
    /// Flags care-path documents still missing 'pcp_date' more than 90 days after receipt. Once the
    /// date is filled in, whatever its value, the document is no longer reported.
    /// </summary>
    class CarePathExpired : RegDoc.Searcher.Checker {
      public override RemoteUserFacade.ExpiredIncomingFormReportType ReportType {
        get {
          return RemoteUserFacade.ExpiredIncomingFormReportType.CarePathExpired;
        }
      }
      public override BEntities.ExpiredFormFieldType DayType {
        get {
          return BEntities.ExpiredFormFieldType.NewVersionTill;
        }
      }
      public override string DateField {
        get {
          return "pcp_date";
        }
      }
      public override int Days {
        get {
          return 90;
        }
      }
      public CarePathExpired() : base("PCP Signature in Care Path due in 90 days", "care_path" ) {
      }
      /// <summary>
      /// Uses the same last-key-per-client selection as AppendixFExpired.Load.
      /// </summary>
      public override bool Load(IDbConnection conn, RegDoc.Document.List_t result) {
        RegDoc.Document.ClientDict_t docs = new RegDoc.Document.ClientDict_t();
        bool ret = RegDoc.Document.LoadDocuments(conn, docs, new string[] { this.code_ });
        if (ret) {
          foreach (uint client in docs.Keys) {
            DateTime earlierPeriodDate = docs[client].Keys.Last();
            result.AddRange(docs[client][earlierPeriodDate]);
          }
        }

        return ret;
      }
      public override bool Check(RegDoc.Document doc, ref string description) {
        if (doc.DocumentType.Code != this.code_)
          return false;

        RegDoc.DocTypeField revisionDate = doc.DocumentType.FieldTypes.ContainsKey(this.DateField) ? doc.DocumentType.FieldTypes[this.DateField] : null;
        if (revisionDate == null || revisionDate.Type != "date")
          return false;

        // Unlike AppendixFExpired, the deadline counts from the receipt date. Example: a document
        // received on day 0 gives till on day 90, and an empty pcp_date is reported from day 91
        // on, because the test is strictly greater.
        DateTime till = doc.Received.AddDays(this.Days);
        if( RegDoc.Searcher.Checker.ClientIsActive != null && ! RegDoc.Searcher.Checker.ClientIsActive(doc.ClientId, till))
          return false;

        DTime date = doc.Data.getDate(this.DateField);
        if ((object)date == null && DateTime.Now.Date > till ) {
          // The message shows the receipt date, not the deadline.
          description = "'" + revisionDate.Title + "' due after " + DTime.ToMMddyyyy(doc.Received , "/");
          return true;
        }
        
        return false;
      }
    }
    /// <summary>
    /// Applies the same rule as CarePathExpired to the 'member_date' field of member_version
    /// documents.
    /// </summary>
    class MemberVersionExpired : RegDoc.Searcher.Checker {
      public override RemoteUserFacade.ExpiredIncomingFormReportType ReportType {
        get {
          return RemoteUserFacade.ExpiredIncomingFormReportType.MemberVersionExpired;
        }
      }
      public override BEntities.ExpiredFormFieldType DayType {
        get {
          return BEntities.ExpiredFormFieldType.NewVersionTill;
        }
      }
      public override int Days {
        get {
          return 90;
        }
      }
      public override string DateField {
        get {
          return "member_date";
        }
      }
      public MemberVersionExpired() : base("Client's Signature in Member Version due in 90 days", "member_version" ) {
      }
      public override bool Load(IDbConnection conn, RegDoc.Document.List_t result) {
        RegDoc.Document.ClientDict_t docs = new RegDoc.Document.ClientDict_t();
        bool ret = RegDoc.Document.LoadDocuments(conn, docs, new string[] { this.code_ });
        if (ret) {
          foreach (uint client in docs.Keys) {
            DateTime earlierPeriodDate = docs[client].Keys.Last();
            result.AddRange(docs[client][earlierPeriodDate]);
          }
        }

        return ret;
      }
      public override bool Check(RegDoc.Document doc, ref string description) {
        if (doc.DocumentType.Code != this.code_)
          return false;


        RegDoc.DocTypeField revisionDate = doc.DocumentType.FieldTypes.ContainsKey(this.DateField) ? doc.DocumentType.FieldTypes[this.DateField] : null;
        if (revisionDate == null || revisionDate.Type != "date")
          return false;

        DateTime till = doc.Received.AddDays(this.Days);
        if (RegDoc.Searcher.Checker.ClientIsActive != null && !RegDoc.Searcher.Checker.ClientIsActive(doc.ClientId, till))
          return false;


        DTime date = doc.Data.getDate(this.DateField);
        // Nothing is reported while the date is empty but the deadline has not yet passed.
        if ((object)date == null && DateTime.Now.Date > till) {
          description = "'" + revisionDate.Title + "' due after " + DTime.ToMMddyyyy(doc.Received, "/");
          return true;
        }

        return false;
      }
    }  // MemberVersionExpired

    /// <summary>
    /// Returns '???' when no client is found for the id, so report text still gets a name.
    /// </summary>
    public static string ClientName(uint id) {
      Client client = Client.Get(id, false);
      return client == null ? "???" : client.FullName;
    }
    /// <summary>
    /// A missing client counts as inactive. The same dt is passed as both arguments of IsActive.
    /// </summary>
    public static bool ClientIsActive(uint id, DateTime dt) {
      Client client = Client.Get(id, false);
      return client != null && client.IsActive(dt, dt);
    }
    /// <summary>
    /// Installs each lookup only where it is still null, so delegates set elsewhere beforehand are
    /// kept. Each call returns fresh checker instances in a fixed order.
    /// </summary>
    public static RegDoc.Searcher.Checker[] Checkers() {
      if (RegDoc.Searcher.Checker.ClientName == null)
        RegDoc.Searcher.Checker.ClientName = ClientName;
      if (RegDoc.Searcher.Checker.ClientIsActive == null)
        RegDoc.Searcher.Checker.ClientIsActive = ClientIsActive;

      List<RegDoc.Searcher.Checker> result = new List<RegDoc.Searcher.Checker>();
      result.Add(new AppendixFExpired());
      result.Add(new CarePathExpired());
      result.Add(new MemberVersionExpired());
      return result.ToArray();
    }
    /// <summary>
    /// Copies the package types that RegDoc.DocType.Packages yields for the subgroup into an array,
    /// keeping their enumeration order.
    /// </summary>
    public static RegDoc.DocType[] Packages(uint client , RegDoc.DocType.SubGroup subgroup) {
      Client m = Client.Get(client, false);
      RegDoc.DocType.List_t types = new RegDoc.DocType.List_t();
      foreach (var type in RegDoc.DocType.Packages(subgroup)){
        types.Add(type);
      }

      return types.ToArray();
    }
  }

}
