/*
 * Drives reports whose PreloadData or Export blocks in a modal dialog, so a test arms Answer
 * before making the call. Answer starts a WinForms timer on the test thread, and its ticks only
 * run while a message loop pumps, which here means inside the dialog's own loop. Once a visible
 * form of the wanted type exists, the tick stops the timer and acts on that form once. Choose
 * ticks one item and accepts, while SaveAs uses reflection on the save dialog to type a path and
 * press Save. The Excel tests read the sheet of the last Excel instance after Export has run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using Xunit;
using DTime = CMN.DTime;

/// <summary>The client lists with dialogs, the billing eligibility, the ER reports and the CSV/Excel exports.</summary>
public class ClientExportsTests
{
    /// <summary>
    /// A fixed day keeps the enrollment offsets, ages and filter ranges the same from run to run.
    /// </summary>
    static readonly DateTime Day = new DateTime(2026, 3, 2);

    public ClientExportsTests()
    {
        TestKit.Reset();
        // The eligibility table lives in the billing schema and is emptied here, so LoadList and
        // the eligibility report see only the rows that each test adds.
        TestKit.Exec("delete from billing.eligibility");
    }

    /// <summary>Answers the first dialog that the report opens on this thread (from a timer of its modal loop).</summary>
    static void Answer<T>(Action<T> answer) where T : Form
    {
        // When no visible form of type T is open yet, the tick returns and tries again after 100
        // ms. Stopping the timer before answering makes sure one armed Answer acts on only one
        // dialog.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form == null) return;
            timer.Stop();
            answer(form);
        };
        timer.Start();
    }

    static void Choose(Form form, string item)
    {
        // Single requires exactly one CheckedListBox on the form. If the label is missing, IndexOf
        // gives -1 and SetItemChecked throws, so a changed label fails the test right here.
        var list = form.Controls.OfType<CheckedListBox>().Single();
        list.SetItemChecked(list.Items.IndexOf(item), true);
        ((Button)form.AcceptButton).PerformClick();
    }

    /// <summary>Types the path into the open save dialog and presses Save.</summary>
    static void SaveAs(string path)
    {
        // Form matches any visible form, so SaveAs must be armed right before the call that opens
        // the save dialog. The private owner field leads back to the FileDialog, whose private
        // file name box and save button are then driven.
        Answer<Form>(form =>
        {
            var dialog = (FileDialog)form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            Func<string, object> field = name => typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            ((ComboBox)field("fileNameComboBox")).Text = path;
            ((Button)field("openSaveButton")).PerformClick();
        });
    }

    static uint AddICD(uint client, string codes)
    {
        TestKit.Exec("insert into clienticd(client,date) values(" + client + ",'2026-01-01')");
        uint icd = Convert.ToUInt32(SqlMacros.QueryCommand("select LAST_INSERT_ID()", DBUtils.OpenConnection, null).ExecuteScalar());
        // Each semicolon-separated code gets a row whose description is the code followed by text,
        // which is the label form the choosers list, for example I10 - I10 text.
        foreach (var code in codes.Split(';'))
            TestKit.Exec("insert into clienticd10(icd,code,description) values(" + icd + ",'" + code + "','" + code + " text')");
        return icd;
    }

    [Fact]
    public void DiagnosisListShowsTheCodesOfTheActiveClients()
    {
        AddICD(TestKit.AddClient("Alpha", "Ann", Day.AddDays(-10)), "I10;E11");
        var report = new Reports.ClientsDiagnosisList();
        report.Filter.Day = new DTime(Day);
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Alpha, Ann", text);
        // Two codes stored on separate rows come back joined by a semicolon and a space.
        Assert.Contains("I10; E11", text);
    }

    [Fact]
    public void ClientsByICDListsTheClientsWithTheChosenCode()
    {
        AddICD(TestKit.AddClient("Alpha", "Ann", Day.AddDays(-10)), "I10");
        AddICD(TestKit.AddClient("Beta", "Ben", Day.AddDays(-10)), "E11");
        var report = new Reports.ClientsByICD();
        report.Filter.Day = new DTime(Day);
        // The code chooser opens inside PreloadData, so Answer is armed first. Only I10 is ticked,
        // which leaves out Beta, who has only E11.
        Answer<Utils.Dialog.AskItemList>(f => Choose(f, "I10 - I10 text"));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("ICD9 REPORT", text);
        Assert.Contains("Alpha", text);
        Assert.DoesNotContain("Beta", text);
    }

    [Fact]
    public void DiagnosisListOfGivenClientsShowsOnlyThem()
    {
        var alpha = TestKit.AddClient("Alpha", "Ann", Day.AddDays(-10));
        AddICD(TestKit.AddClient("Beta", "Ben", Day.AddDays(-10)), "E11");
        AddICD(alpha, "I10");
        // This constructor takes the clients and the day directly, and PrintedText alone produces
        // the text without PreloadData being called.
        var report = new Reports.ClientsDiagnosisList(new Client.List_t { Client.Get(alpha, false) }, Day);
        string text = TestKit.PrintedText(report);
        Assert.Contains("Alpha, Ann", text);
        Assert.DoesNotContain("Beta", text);
    }

    [Fact]
    public void ClientsByICDStopsOnCancel()
    {
        AddICD(TestKit.AddClient("Alpha", "Ann", Day.AddDays(-10)), "I10");
        var report = new Reports.ClientsByICD();
        report.Filter.Day = new DTime(Day);
        Answer<Utils.Dialog.AskItemList>(f => ((Button)f.CancelButton).PerformClick());
        // Cancelling the code chooser makes PreloadData return false.
        Assert.False(report.PreloadData());
    }

    [Fact]
    public void ClientsByMedicationStopsOnCancelAndListsTheChosenMedication()
    {
        foreach (var c in new[] { "Alpha:Aspirin", "Beta:Insulin" })
        {
            uint id = TestKit.AddClient(c.Split(':')[0], "X", Day.AddDays(-10));
            TestKit.Exec("insert into medprofiles(client,date) values(" + id + ",'2026-01-01')");
            // LAST_INSERT_ID() inside the SQL links each medication to the profile that was
            // inserted just before it on the same connection.
            TestKit.Exec("insert into medications(profile,name,dose) values(LAST_INSERT_ID(),'" + c.Split(':')[1] + "','10 mg')");
        }
        var report = new Reports.ClientsByMedication();
        report.Filter.Day = new DTime(Day);
        // The same report is asked twice: the first answer cancels and gets false, and a second
        // Answer is armed for the retry. The chooser lists the medication in lower case with its
        // dose, so the stored Aspirin row is offered as aspirin 10 mg.
        Answer<Utils.Dialog.AskItemList>(f => ((Button)f.CancelButton).PerformClick());
        Assert.False(report.PreloadData());
        Answer<Utils.Dialog.AskItemList>(f => Choose(f, "aspirin 10 mg"));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("SEARCH CLIENTS BY MEDICATION", text);
        Assert.Contains("aspirin 10 mg", text);
        Assert.Contains("Alpha", text);
        Assert.DoesNotContain("Beta", text);
    }

    [Fact]
    public void PhoneListTakesTheClientsOfTheFilter()
    {
        TestKit.AddClient("Alpha", "Ann", new DateTime(2026, 2, 10), "Phone1,EmName1,EmPhone1H,r_address,r_city,r_state,r_zip",
            "'555-0101','Sis','555-0102','1 Elm St','Ogdenville','IL','62702'");
        TestKit.AddClient("Beta", "Ben", new DateTime(2026, 1, 10));
        var report = new Reports.ClientsPhoneList();
        report.Filter.Day = new DTime(Day);
        // The test relies on the third entry of the filter form's only combo box keeping Alpha,
        // who enrolled later, and dropping Beta.
        Answer<VALVIVO.ClientSearchFilterForm>(f => { f.Controls.OfType<ComboBox>().Single().SelectedIndex = 2; ((Button)f.AcceptButton).PerformClick(); });
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        // The emergency contact prints as name:phone, and the real address as street, then city
        // and state, then zip.
        Assert.Contains("Enrolled: 02/10/2026", text);
        Assert.Contains("555-0101", text);
        Assert.Contains("Sis:555-0102", text);
        Assert.Contains("1 Elm St, Ogdenville IL, 62702", text);
        Assert.DoesNotContain("Beta", text);
    }

    [Fact]
    public void EligibilityReadsTheRobotsAnswerSavesAndFindsIt()
    {
        var conn = BillingDBUtils.OpenBillingConnection;
        // Two answers for one member are saved, first not eligible and then eligible. LoadList
        // ends with a single entry, and Find reports it eligible, so the later save replaces the
        // earlier one.
        foreach (var eligible in new[] { "no", "yes" })
        {
            var r = new System.Xml.XmlTextReader(new StringReader("<answer memberID='M77' dob='01/02/1950' lastname='Ray' firstname='Rita' middle='' address1='1 A %%AMP%% B' address2='' city='Ogdenville' state='IL' zip='62702' eligible='" + eligible + "' provider_name='Acme Health'/>"));
            // MoveToContent places the reader on the answer element, so ReadXml starts at its
            // attributes.
            r.MoveToContent();
            var e = new CALSAVIA.Eligibility();
            Assert.True(e.ReadXml(r));
            Assert.True(e.Save(conn, null));
        }
        var all = new System.Collections.Generic.Dictionary<string, CALSAVIA.Eligibility>();
        Assert.True(CALSAVIA.Eligibility.LoadList(conn, null, all));
        BillingDBUtils.CloseBillingConnection(conn);
        Assert.Single(all);
        // Find is called after the billing connection is closed and takes no connection of its
        // own. The asserts show that %%AMP%% becomes & on reading, dob is parsed month first, and
        // a date is filled in.
        var found = CALSAVIA.Eligibility.Find("M77");
        Assert.True(found.IsEligible);
        Assert.Equal("1 A & B", found.getString("address1"));
        Assert.Equal(new DateTime(1950, 1, 2), found.getDate("dob").Date);
        Assert.NotNull(found.getDate("date"));
    }

    [Fact]
    public void ClientsEligibilityShowsTheBillingAnswers()
    {
        TestKit.AddClient("Alpha", "Ann", Day.AddDays(-10), "Medicaid", "'M1'");
        TestKit.AddClient("Beta", "Ben", Day.AddDays(-10), "Medicaid", "'M2'");
        // Only M1 has a billing row, so Alpha prints yes with its date and provider, and Beta with
        // M2 prints unknown.
        TestKit.Exec("insert into billing.eligibility(member,eligible,provider_name,date) values('M1',1,'Acme Health','2026-02-20')");
        var report = new Reports.ClientsEligibility();
        report.Filter.Day = new DTime(Day);
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Client's Eligibility", text);
        Assert.Matches(@"Alpha\s+Ann\s+M1\s+yes\s+02/20/2026\s*Acme Health", text);
        Assert.Matches(@"Beta\s+Ben\s+M2\s+unknown", text);
    }

    [Fact]
    public void MonthAdmittedClientsListsTheClientsAdmittedInThatMonth()
    {
        // Alpha's admission falls in the same month as the filter month, two years earlier, and is
        // listed. Beta's falls two months later and is left out.
        TestKit.AddClient("Alpha", "Ann", new DateTime(2024, 3, 10));
        TestKit.AddClient("Beta", "Ben", new DateTime(2024, 5, 10));
        var report = new Reports.MonthAdmittedClients();
        report.Filter.Month = new DTime(new DateTime(2026, 3, 1));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Renew Personal Information List", text);
        Assert.Matches(@"Alpha\s+Ann\s+03/10/2024", text);
        Assert.DoesNotContain("Beta", text);
    }

    [Fact]
    public void BirthdaysAreSortedByDateOrByName()
    {
        // Zoe and Al are born in the filter month and May in the month after, so May is left out.
        // The age column counts years up to the filter year: a birth year 86 years earlier prints
        // 86.
        TestKit.AddClient("Zed", "Zoe", Day.AddDays(-10), "DBirth,Phone1", "'1940-03-05','555-0111'");
        TestKit.AddClient("Abel", "Al", Day.AddDays(-10), "DBirth", "'1950-03-20'");
        TestKit.AddClient("Mid", "May", Day.AddDays(-10), "DBirth", "'1950-04-20'");
        foreach (bool byDate in new[] { true, false })
        {
            var report = new Reports.ClientsBirthdays(byDate);
            report.Filter.Month = new DTime(new DateTime(2026, 3, 1));
            Assert.True(report.PreloadData());
            string text = TestKit.PrintedText(report);
            Assert.Contains("Client's Birthday", text);
            Assert.Matches(@"Zed\s+Zoe\s+03/05/1940\s+86\s+555-0111", text);
            // Sorted by date, Zoe's earlier birthday puts Zed first. Sorted by name, Abel comes
            // first, so the order flips with byDate.
            Assert.Equal(byDate, text.IndexOf("Zed") < text.IndexOf("Abel"));
            Assert.DoesNotContain("Mid", text);
        }
    }

    [Fact]
    public void DischargeReportListsTheDischargesOfThePeriod()
    {
        uint id = TestKit.AddClient("Alpha", "Ann", new DateTime(2025, 1, 10), "Medicaid", "'M1'");
        // Alpha has an operations row with oper 2 inside the period and is listed with its
        // comment. Beta's row of the same kind falls in the month before and is left out.
        TestKit.Exec("insert into operations(client,oper,date,comment) values(" + id + ",2,'2026-02-15','Moved away')");
        id = TestKit.AddClient("Beta", "Ben", new DateTime(2025, 1, 10));
        TestKit.Exec("insert into operations(client,oper,date,comment) values(" + id + ",2,'2026-01-15','Earlier')");
        var report = new Reports.DischargeReport();
        report.Filter.DateFrom = new DTime(new DateTime(2026, 2, 1));
        report.Filter.DateTo = new DTime(new DateTime(2026, 2, 28));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Desist", text);
        Assert.Matches(@"Alpha\s+Ann\s+M1\s+02/15/2026\s*Moved away", text);
        Assert.DoesNotContain("Beta", text);
    }

    [Fact]
    public void EmergencyRoomReportListsTheVisitsOfThePeriod()
    {
        uint id = TestKit.AddClient("Alpha", "Ann", new DateTime(2025, 1, 10));
        // The header shows the filter range, and the visit from the month before the range is left
        // out.
        TestKit.Exec("insert into emergencyroom(client,date,hospital,notes) values(" + id + ",'2026-02-15','St. Mary','Fall'),(" + id + ",'2026-01-15','Old Visit','')");
        var report = new Reports.EmergencyRoomReport();
        report.Filter.DateFrom = new DTime(new DateTime(2026, 2, 1));
        report.Filter.DateTo = new DTime(new DateTime(2026, 2, 28));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Emergency Room Visits on 02/01/2026 - 02/28/2026", text);
        Assert.Matches(@"Alpha, Ann\s+02/15/2026\s*St. Mary\s+Fall", text);
        Assert.DoesNotContain("Old Visit", text);
    }

    [Fact]
    public void ClientEmergencyRoomReportReadsTheCloudVisitsOfTheFacility()
    {
        TestKit.AddClient("Alpha", "Ann", new DateTime(2025, 1, 10), "remoteId", "501");
        // Rows in this table are keyed by the client's remoteId, 501, not its local id. Only the
        // row with facility 0 prints, and the row with facility 9 is left out.
        TestKit.Exec("insert into clientemergencyroom(client,facility,date,hospital,note) values(501,0,'2026-02-15','St. Mary','Fall'),(501,9,'2026-02-16','Other Facility','')");
        var report = new Reports.ClientEmergencyRoomReport();
        report.Filter.DateFrom = new DTime(new DateTime(2026, 2, 1));
        report.Filter.DateTo = new DTime(new DateTime(2026, 2, 28));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Matches(@"Alpha, Ann\s+02/15/2026\s*St. Mary\s+Fall", text);
        Assert.DoesNotContain("Other Facility", text);
    }

    [Fact]
    public void LevelOfCareReportPrintsItsTable()
    {
        TestKit.AddClient("Alpha", "Ann", Day.AddDays(-10));
        var report = new Reports.LevelOfCareReport();
        report.Filter.Day = new DTime(Day);
        Assert.True(report.PreloadData());
        Assert.Contains("Level Updated", TestKit.PrintedText(report));
    }

    [Fact]
    public void LevelOfCareReportListsTheClientsWithAnOldMemberVersion()
    {
        uint alpha = TestKit.AddClient("Alpha", "Ann", Day.AddDays(-900));
        uint beta = TestKit.AddClient("Beta", "Ben", Day.AddDays(-900));
        // Both clients have a member version for the year before Day. Beta also has one for Day's
        // year, so only Alpha is listed, with the date of its older version.
        TestKit.Exec("insert into member_versions(client,year,code,date) values(" + alpha + ",2025,'MV','2025-01-10'),(" + beta + ",2025,'MV','2025-01-10'),(" + beta + ",2026,'MV','2026-01-10')");
        var report = new Reports.LevelOfCareReport();
        report.Filter.Day = new DTime(Day);
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Matches(@"Alpha, Ann\s+01/10/2025", text);
        Assert.DoesNotContain("Beta", text);
    }

    [Fact]
    public void PeggyLetterIsAPagePerActiveClient()
    {
        TestKit.AddClient("Alpha", "Ann", Day.AddDays(-10), "Medicaid", "'M1'");
        TestKit.AddClient("Beta", "Ben", Day.AddDays(-10), "Medicaid", "'M2'");
        var report = new Reports.PeggyLetter();
        report.Filter.Day = new DTime(Day);
        Assert.True(report.PreloadData());
        // Two active clients give two preview pages, one letter each.
        Assert.Equal(2, TestKit.PreviewPages(report));
        string text = TestKit.PrintedText(report);
        Assert.Contains("SUNRISE DAY CARE", text);
        Assert.Matches(@"Alpha, Ann\s+Medicaid #\s*M1", text);
        Assert.Contains("UniHealth SOURCE", text);
    }

    [Fact]
    public void ClientsCSVWritesTheActiveClients()
    {
        TestKit.AddClient("Alpha", "Ann", new DateTime(2026, 1, 5), "Medicaid,Phone1,Phone2,r_address,r_city,r_state,r_zip",
            "'M1','555-0101','555-0102','1 Elm St','Ogdenville','IL','62702'");
        // A fresh file name in the temp folder keeps a run from reading an earlier export, and
        // SaveAs is armed right before Export opens the save dialog.
        string path = Path.Combine(Path.GetTempPath(), "clients-" + Guid.NewGuid() + ".csv");
        var report = new Reports.ClientsCSV();
        Assert.True(report.PreloadData());
        SaveAs(path);
        report.Export();
        // Rows are numbered from 1, and fields containing commas are quoted. The two phones are
        // joined by a comma into one quoted field, as is the address.
        Assert.Equal(new[] { "Number,Name,Medicaid,Enrolled,Phone,Real Address",
            "1,\"Alpha, Ann\",M1,01/05/2026,\"555-0101, 555-0102\",\"1 Elm St, Ogdenville IL, 62702\"" }, File.ReadAllLines(path));
        File.Delete(path);
    }

    [Fact]
    public void ClientEnrollCSVWritesTheEnrolledOrTheDischargedClients()
    {
        TestKit.AddClient("Alpha", "Ann", new DateTime(2026, 2, 5));
        uint id = TestKit.AddClient("Beta", "Ben", new DateTime(2025, 2, 5));
        TestKit.Exec("insert into operations(client,oper,date) values(" + id + ",2,'2026-02-10')");
        foreach (bool enrolled in new[] { true, false })
        {
            string path = Path.Combine(Path.GetTempPath(), "enroll-" + Guid.NewGuid() + ".csv");
            var report = new Reports.ClientEnrollCSV(enrolled);
            report.Filter.DateFrom = new DTime(new DateTime(2026, 2, 1));
            report.Filter.DateTo = new DTime(new DateTime(2026, 2, 28));
            Assert.True(report.PreloadData());
            SaveAs(path);
            report.Export();
            var lines = File.ReadAllLines(path);
            Assert.Equal(enrolled ? "Number,Name,Medicaid,Enrolled,Phone,Real Address" : "Number,Name,Medicaid,Discharged,Phone,Real Address", lines[0]);
            // Only Alpha enrolled inside the range, and only Beta has an oper 2 row in it, dated
            // by that row. Missing Medicaid and phone values leave empty fields.
            Assert.Equal(enrolled ? "1,\"Alpha, Ann\",,02/05/2026,," : "1,\"Beta, Ben\",,02/10/2026,,", lines.Skip(1).Single());
            File.Delete(path);
        }
    }

    [Fact]
    public void ClientsExcelFillsTheSheet()
    {
        TestKit.AddClient("Alpha", "Ann", new DateTime(2026, 1, 5), "Medicaid,Phone1", "'M1','(555)0101'");
        var report = new Reports.ClientsExcel();
        Assert.True(report.PreloadData());
        report.Export();
        // Excel.Application.Last reaches the workbook that Export filled. Headers are in row 1 and
        // data starts at row 2.
        var sheet = (Excel.Worksheet)Excel.Application.Last.Workbooks[1].ActiveSheet;
        Assert.Equal("Name", sheet.Cells[1, 2]);
        // The cells are read back with a space on each side of every value.
        Assert.Equal(new object[] { " 1 ", " Alpha, Ann ", " M1 ", " 01/05/2026 ", " 555)0101 " },
            Enumerable.Range(1, 5).Select(c => sheet.Cells[2, c]).ToArray());
    }

    [Fact]
    public void ClientEnrollExcelFillsTheSheetWithTheDischargedClients()
    {
        TestKit.AddClient("Alpha", "Ann", new DateTime(2026, 2, 5));
        uint id = TestKit.AddClient("Beta", "Ben", new DateTime(2025, 2, 5));
        TestKit.Exec("insert into operations(client,oper,date) values(" + id + ",2,'2026-02-10')");
        var report = new Reports.ClientEnrollExcel(false);
        report.Filter.DateFrom = new DTime(new DateTime(2026, 2, 1));
        report.Filter.DateTo = new DTime(new DateTime(2026, 2, 28));
        Assert.True(report.PreloadData());
        report.Export();
        var sheet = (Excel.Worksheet)Excel.Application.Last.Workbooks[1].ActiveSheet;
        Assert.Equal("Discharged", sheet.Cells[1, 4]);
        Assert.Equal(" Beta, Ben ", sheet.Cells[2, 2]);
        Assert.Equal(" 02/10/2026 ", sheet.Cells[2, 4]);
        // Row 3 is empty, so Alpha, who was enrolled but not discharged, is not written.
        Assert.Null(sheet.Cells[3, 2]);
    }
}
