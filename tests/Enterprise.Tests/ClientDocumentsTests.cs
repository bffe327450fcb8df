/*
 * Exercises the per-client document reports against a freshly reset database. Each test inserts
 * the rows a report reads, builds the report for one client, calls PreloadData and then checks the
 * text the report prints. Id runs an insert and reads LAST_INSERT_ID on a connection taken from
 * DBUtils.OpenConnection. MySQL keeps that value per connection, so the id belongs to the new row
 * only when TestKit.Exec and OpenConnection share a session. The CCNF and MIF tests also count
 * printlog rows, to show that a preview logs nothing and a print logs one row.
 */
using System;
using System.Linq;
using Xunit;

public class ClientDocumentsTests
{
    /// <summary>
    /// Every test starts from TestKit.Reset, so rows inserted by an earlier test cannot leak into
    /// the printed text that is asserted on.
    /// </summary>
    public ClientDocumentsTests()
    {
        TestKit.Reset();
    }

    static uint Id(string sql)
    {
        TestKit.Exec(sql);
        // ExecuteScalar returns the driver's numeric type, and Convert.ToUInt32 turns it into the
        // uint that the tests concatenate into later SQL as a foreign key.
        return Convert.ToUInt32(SqlMacros.QueryCommand("select LAST_INSERT_ID()", DBUtils.OpenConnection, null).ExecuteScalar());
    }

    static int PrintLogRows(string type, uint id)
    {
        // The tests read this count once before PreviewPages and again after PrintedText, which
        // tells a preview apart from a real print of the same letter.
        return Convert.ToInt32(SqlMacros.QueryCommand("select count(*) from printlog where type = '" + type + "' and printid = " + id, DBUtils.OpenConnection, null).ExecuteScalar());
    }

    [Fact]
    public void ClientInformationShowsTheClientsSheet()
    {
        uint cm = Id("insert into casemanagers(name,phone) values('Mona Case','555-0300')");
        // The case manager list is loaded only after the insert, so the report can turn the
        // client's CaseManager id into the name asserted below.
        CaseManager.LoadCaseManagers(DBUtils.OpenConnection, null);
        uint county = Id("insert into county(name) values('Sangamon')");
        uint marital = Id("insert into marital(name) values('Widowed')");
        // AddClient takes a comma-separated column list and a matching SQL values fragment: ids
        // are concatenated unquoted, and strings carry their own quotes.
        uint c = TestKit.AddClient("Ellis", "Edna", new DateTime(2026, 1, 5), "SSN,r_county,Marital,CaseManager,Medicare",
            "'123456789'," + county + "," + marital + "," + cm + ",'MC-77'");
        uint program = Id("insert into programs(name) values('Adult Day Health')");
        TestKit.Exec("insert into clientprograms(client,date,program) values(" + c + ",'2026-01-05'," + program + ")");
        var report = new Reports.ClientInformation(Client.Get(c, false), new DateTime(2026, 2, 1));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        // SSN is stored as nine bare digits but is expected back in dashed groups, so this line
        // checks the report's formatting as well as its lookup.
        foreach (var s in new[] { "CLIENT INFORMATION", "Ellis", "Edna", "01/05/2026", "123-45-6789", "Sangamon", "Widowed", "Adult Day Health", "Mona Case", "MC-77" })
            Assert.Contains(s, text);
    }

    [Fact]
    public void ClientEmergencyInformationShowsDoctorHospitalsContactsAndDiagnoses()
    {
        uint doctor = Id("insert into doctors(name,upin,phone,phoneext) values('Dr. Hart','U123','555-0400','12')");
        // Doctor.Reset comes after the insert so that the new doctor can be resolved by the
        // report, and global:: selects the top-level Doctor type.
        global::Doctor.Reset();
        uint h = Id("insert into hospitals(name) values('Memorial')");
        uint c = TestKit.AddClient("Foster", "Fay", new DateTime(2026, 1, 5), "Doctor,Hospital1,allergies,EmName1,Info",
            doctor + "," + h + ",'Latex','Sam Foster','Had a stroke in 2020'");
        // Diagnosis codes hang off a clienticd header row, so the header's id is taken first and
        // then used as the icd key of the code row.
        uint icd = Id("insert into clienticd(client,date) values(" + c + ",'2026-01-05')");
        TestKit.Exec("insert into clienticd10(icd,code,description) values(" + icd + ",'I10','Essential hypertension')");
        var report = new Reports.ClientEmergencyInformation(Client.Get(c, false), new DateTime(2026, 2, 1));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        // Phone and extension are expected joined by one space, and the description is expected in
        // upper case although it is stored in mixed case.
        foreach (var s in new[] { "CLIENT EMERGENCY INFORMATION", "Foster, Fay", "Dr. Hart", "U123", "555-0400 12", "Memorial", "Latex", "Sam Foster", "I10", "ESSENTIAL HYPERTENSION", "Had a stroke in 2020" })
            Assert.Contains(s, text);
    }

    [Fact]
    public void CCPReportPrintsTheCarePlanValuesOfItsRecords()
    {
        uint c = TestKit.AddClient("Grant", "Gus", new DateTime(2026, 1, 5));
        uint ccp = Id("insert into ccp(client,date) values(" + c + ",'2026-01-10')");
        // The last record's owner is ccp + 1, which points at no care plan, so its text must stay
        // off the report. The sort column orders the other records.
        TestKit.Exec("insert into ccprecords(owner,code,text,sort) values(" + ccp + ",'l1','Grant, Gus',1),(" + ccp + ",'s18_1','Hard of hearing',2),(" +
            ccp + ",'s20_aa','Mobility',3),(" + ccp + ",'s16','Low salt',4),(" + (ccp + 1) + ",'s16','Not this one',1)");
        var client = Client.Get(c, false);
        // ItemOnDate picks the care plan in force on the report day, and the only plan is dated
        // before that day.
        var report = new Reports.CCPReport(client, Client.CCP.ItemOnDate(new DateTime(2026, 2, 1), client.Profile, false));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        // Falls/Injures is never inserted, so it can only come from the report's own layout text.
        foreach (var s in new[] { "CLIENT CARE PLAN", "Grant, Gus", "Hard of hearing", "Mobility", "Low salt", "Falls/Injures" })
            Assert.Contains(s, text);
        Assert.DoesNotContain("Not this one", text);
    }

    [Fact]
    public void CCNFReportPrintsEachLetterAndLogsOnlyARealPrint()
    {
        uint c = TestKit.AddClient("Hale", "Hugo", new DateTime(2026, 1, 5), "Phone1,Address,City", "'555-0500','9 Oak St','Springfield'");
        var ccnf = new CCNF(Client.Get(c, false), new DateTime(2026, 2, 3), CCNF.Types.Change);
        // Values are put on the form with set before Create stores it, and ccnf.Id is only read
        // afterwards to serve as the letter's doc.
        ccnf.set("sTo", "County Case Management");
        ccnf.set("newAddress", 1u);
        string err = "";
        Assert.True(ccnf.Create(DBUtils.OpenConnection, null, ref err), err);
        // The letters row links the client to the stored form through its kind and doc, and those
        // are the rows that Letter.ClientLetters returns.
        uint letter = Id("insert into letters(client,date,kind,doc) values(" + c + ",'2026-02-03','CCNF'," + ccnf.Id + ")");
        var report = new Reports.CCNFReport(Letter.ClientLetters(Client.Get(c, false), "CCNF"));
        Assert.True(report.PreloadData());
        // A preview gives one page for the single letter and must leave printlog untouched.
        // PrintedText then counts as a real print, so exactly one log row follows.
        Assert.Equal(1, TestKit.PreviewPages(report));
        Assert.Equal(0, PrintLogRows("CCNF", letter));
        string text = TestKit.PrintedText(report);
        // The agency name is never set on this form, so it comes from the program's settings. The
        // V mark reflects the newAddress value of 1u set above.
        foreach (var s in new[] { "COMMUNITY CARE NOTIFICATION", "County Case Management", "02/03/2026", "Hale, Hugo", "555-0500", "9 Oak St", "Sunrise Day Care", "V Check if new address" })
            Assert.Contains(s, text);
        Assert.Equal(1, PrintLogRows("CCNF", letter));
    }

    [Fact]
    public void MIFReportPrintsEachLetterAndLogsOnlyARealPrint()
    {
        uint c = TestKit.AddClient("Ives", "Ida", new DateTime(2026, 1, 5));
        uint mif = Id("insert into mif(direction,type,resp,provider,member,medicaid,c_checks,comment,date) values(1,1,1,'Sunrise','Ives, Ida','MD-42','B','Moved in','2026-02-04')");
        uint letter = Id("insert into letters(client,date,kind,doc) values(" + c + ",'2026-02-04','MIF'," + mif + ")");
        var report = new Reports.MIFReport(Letter.ClientLetters(Client.Get(c, false), "MIF"));
        Assert.True(report.PreloadData());
        Assert.Equal(1, TestKit.PreviewPages(report));
        Assert.Equal(0, PrintLogRows("MIF", letter));
        string text = TestKit.PrintedText(report);
        // The provider prints in upper case, and the client's enrollment date appears although the
        // mif row does not hold it.
        foreach (var s in new[] { "SOURCE MEMBER INFORMATION FORM", "SUNRISE", "Ives, Ida", "MD-42", "01/05/2026", "Moved in", "02/04/2026" })
            Assert.Contains(s, text);
        Assert.Equal(1, PrintLogRows("MIF", letter));
    }

    [Fact]
    public void LettersWhoseFormIsGoneAreSkipped()
    {
        uint c = TestKit.AddClient("Ives", "Ida", new DateTime(2026, 1, 5));
        uint mif = Id("insert into mif(direction,type,resp,provider,member,medicaid,date) values(1,2,1,'Sunrise','Ives, Ida','MD-42','2026-02-04')");
        var ccnf = new CCNF(Client.Get(c, false), new DateTime(2026, 2, 3), CCNF.Types.Change);
        string err = "";
        Assert.True(ccnf.Create(DBUtils.OpenConnection, null, ref err), err);
        // Each kind gets one letter whose doc is one past a stored form and so has no form behind
        // it. The reports must still print the letters that do have one.
        TestKit.Exec("insert into letters(client,date,kind,doc) values(" + c + ",'2026-02-01','MIF'," + (mif + 1) + "),(" + c + ",'2026-02-04','MIF'," + mif + "),(" +
            c + ",'2026-02-01','CCNF'," + (ccnf.Id + 1) + "),(" + c + ",'2026-02-03','CCNF'," + ccnf.Id + ")");
        Assert.Contains("MD-42", TestKit.PrintedText(new Reports.MIFReport(Letter.ClientLetters(Client.Get(c, false), "MIF"))));
        Assert.Contains("Ives, Ida", TestKit.PrintedText(new Reports.CCNFReport(Letter.ClientLetters(Client.Get(c, false), "CCNF"))));
    }

    [Fact]
    public void MedProfileReportListsTheMedicationsOfTheProfileOnTheDay()
    {
        uint doctor = Id("insert into doctors(name,phone) values('Dr. Ivy','555-0600')");
        global::Doctor.Reset();
        uint pharmacy = Id("insert into pharmacy(name,phone) values('Main Pharmacy','555-0700')");
        uint c = TestKit.AddClient("Jones", "Jill", new DateTime(2026, 1, 5), "Doctor,Pharmacy,allergies", doctor + "," + pharmacy + ",'Sulfa'");
        uint p = Id("insert into medprofiles(client,date) values(" + c + ",'2026-01-10')");
        TestKit.Exec("insert into medications(profile,name,dose,route) values(" + p + ",'Metformin','500 mg','twice a day')");
        var client = Client.Get(c, false);
        var report = new Reports.MedProfileReport(client, Client.MedProfile.ItemOnDate(new DateTime(2026, 2, 1), client.Profile, false));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        foreach (var s in new[] { "MEDICATION PROFILE", "Jones, Jill", "Dr. Ivy", "Main Pharmacy", "555-0700", "Sulfa", "Metformin", "500 mg", "twice a day" })
            Assert.Contains(s, text);
    }

    [Fact]
    public void CCNFMapsToAndFromANativeRecord()
    {
        uint c = TestKit.AddClient("King", "Kim", new DateTime(2026, 1, 5), "Medicaid,Phone2,Room", "'MD-9','555-0800','12B'");
        var ccnf = new CCNF(Client.Get(c, false), new DateTime(2026, 2, 5), CCNF.Types.Discharge);
        // The constructor fills the client fields from the client record, while sFrom is the
        // agency's name rather than anything stored on the client.
        Assert.Equal("King, Kim", ccnf["clientName"]);
        Assert.Equal("555-0800", ccnf["clientPhone"]);
        Assert.Equal("Sunrise Day Care", ccnf["sFrom"]);

        // Native keys map to form names: to to sTo, reason to type, newaddress to newAddress,
        // services_accepted to i_accepted and 30daynotice to ask12. The whole record is also kept
        // in data, which contains the key reason.
        var native = new Record { { "to", "Agency" }, { "reason", 3 }, { "address", "1 Pine St" }, { "newaddress", 1 }, { "services_accepted", 1 }, { "30daynotice", 1 } };
        ccnf.ImportFromNative(native);
        Assert.Equal("Agency", ccnf["sTo"]);
        Assert.Equal(3u, ccnf["type"]);
        Assert.Equal(1u, ccnf["newAddress"]);
        Assert.Equal(1u, ccnf["i_accepted"]);
        Assert.Equal(1u, ccnf["ask12"]);
        Assert.Contains("reason", (string)ccnf["data"]);

        var back = new Record();
        // Exported values come back as int, not uint. The address gets the client's Room appended
        // after a comma, and medicaid is added from the client although the native input had none.
        ccnf.ExportToNative(back);
        Assert.Equal("Agency", back["to"]);
        Assert.Equal(3, back["reason"]);
        Assert.Equal("1 Pine St, 12B", back["address"]);
        Assert.Equal(1, back["newaddress"]);
        Assert.Equal(1, back["services_accepted"]);
        Assert.Equal(1, back["30daynotice"]);
        Assert.Equal("MD-9", back["medicaid"]);
    }
}
