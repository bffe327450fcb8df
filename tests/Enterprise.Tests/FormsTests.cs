/*
 * Prints each paper form for one client through the PDF printer and checks the extracted text. The
 * constructor resets the database, adds a doctor and a client whose Doctor column points at that
 * doctor, and keeps the loaded client. Printed then selects the client, sets the report day, loads
 * the data and prints. It checks the page count, the client's name and whether the center's header
 * appears. Helpers insert program and schedule rows before printing for the reports that read
 * them.
 */
using System;
using System.Linq;
using Xunit;

public class FormsTests
{
    private Client client_;

    public FormsTests()
    {
        TestKit.Reset();
        TestKit.Exec("insert into doctors(id,name) values(7,'Dr. Grey')");
        // The extra columns give the client a Medicaid number and point its Doctor at id 7; the
        // consent and TB forms print both.
        client_ = Client.Get(TestKit.AddClient("Abbott", "Alice", new DateTime(2026, 1, 5), "Medicaid,Doctor", "'111222333',7"), false);
    }

    /// <summary>Prints the report for the client checked in the main window; checks its pages, header and the client's name.</summary>
    private string Printed(PrintReport report, int pages = 1, bool header = true)
    {
        report.Filter.SelectedClients.Add(client_);
        report.Filter.Day = new CMN.DTime(new DateTime(2026, 3, 2));
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        // pdftotext ends every page with a form feed, so counting form feeds gives the number of
        // printed pages.
        Assert.Equal(pages, text.Count(ch => ch == '\f'));
        Assert.Contains("Abbott, Alice", text);
        // The header holds the center's name from the company row that Reset inserts; schedule
        // reports pass false and expect no header.
        Assert.Equal(header, text.Contains("SUNRISE DAY CARE"));
        return text;
    }

    /// <summary>
    /// Each one-line test looks for a phrase only its form prints. ConsentTreatmentReport looks for
    /// the Medicaid number, InvestigationOfComplaints for the fax from the company row and TbTest
    /// for the doctor's name. Forms passing 2 must print two pages.
    /// </summary>
    [Fact] public void AddendumToSwimmingPoolPolicy() { Assert.Contains("ADDENDUM TO SWIMMING POOL PARTICIPATION POLICY", Printed(new Reports.AddendumToSwimmingPoolPolicy())); }
    [Fact] public void AdvanceDirectiveChecklist() { Assert.Contains("ADVANCE DIRECTIVE CHECKLIST", Printed(new Reports.AdvanceDirectiveChecklist())); }
    [Fact] public void BillOfRight() { Assert.Contains("have the following responsibilities", Printed(new Reports.BillOfRight(), 2)); }
    [Fact] public void ChartCheckList() { Assert.Contains("Comprehensive Care Plan", Printed(new Reports.ChartCheckList(), 2)); }
    [Fact] public void ConsentPhotograph() { Assert.Contains("CONSENT TO PHOTOGRAPH", Printed(new Reports.ConsentPhotograph())); }
    [Fact] public void ConsentTreatmentReport() { Assert.Contains("111222333", Printed(new Reports.ConsentTreatmentReport())); }
    [Fact] public void DesignatingARepresentative() { Assert.Contains("DESIGNATING A REPRESENTATIVE", Printed(new Reports.DesignatingARepresentative())); }
    [Fact] public void HIPAANotice() { Assert.Contains("HIPAA NOTICE OF PRIVACY", Printed(new Reports.HIPAANotice(), 2)); }
    [Fact] public void InvestigationOfComplaints() { Assert.Contains("217-555-0101", Printed(new Reports.InvestigationOfComplaints())); }
    [Fact] public void ParticipantConsentForm1() { Assert.Contains("Notice of Privacy Practices", Printed(new Reports.ParticipantConsentForm(1))); }
    [Fact] public void ParticipantConsentForm2() { Assert.Contains("Sunrise Day Care provides health and social services", Printed(new Reports.ParticipantConsentForm(2))); }
    [Fact] public void PersonnelCodeOfethics() { Assert.Contains("Any employee of Sunrise Day Care should not", Printed(new Reports.PersonnelCodeOfethics(false))); }
    [Fact] public void PersonnelCodeOfethicsRussian() { Assert.Contains("ЭТИЧЕСКИЙ КОДЕКС СОТРУДНИКА", Printed(new Reports.PersonnelCodeOfethics(true))); }
    [Fact] public void TbTest() { Assert.Contains("Dr. Grey", Printed(new Reports.TbTest())); }

    /// <summary>A CCSP program from 02/01: the CCSP box is marked on both forms, the SOURCE one is not.</summary>
    private void CcspFrom0201()
    {
        TestKit.Exec("insert into programs(id,name,providertype) values(3,'CCSP',2),(4,'SOURCE',1)");
        // The client is in SOURCE at enrolment, then CCSP, then SOURCE again. The report day falls
        // between the second and third rows, so CCSP is the program in effect and SOURCE stays
        // unmarked.
        TestKit.Exec("insert into clientprograms(client,date,program) values(" + client_.Id + ",'2026-01-05',4),(" + client_.Id + ",'2026-02-01',3),(" + client_.Id + ",'2026-04-01',4)");
    }

    [Fact]
    public void CostShareCollection()
    {
        CcspFrom0201();
        string text = Printed(new Reports.CostShareCollection());
        // The V mark must stand between CCSP and SOURCE, with only whitespace around it.
        Assert.Matches(@"through the CCSP\s+V\s+SOURCE\s+program", text);
    }

    [Fact]
    public void SwimmingPoolParticipationPolicy()
    {
        CcspFrom0201();
        string text = Printed(new Reports.SwimmingPoolParticipationPolicy());
        Assert.Matches(@"through the CCSP\s*_____V_____\s*SOURCE\s*__________\s", text);
    }

    /// <summary>Schedule changes of 01/05 (3 days) and 03/09 (2 days).</summary>
    private void Schedules()
    {
        // The client's only operation here is the enrolment row from AddClient, so this attaches
        // the three-unit plan '-M-W-F-' to it.
        TestKit.Exec("insert into schedule_daycare_week(operation,units,weekplan) select id, 3, '-M-W-F-' from operations where client = " + client_.Id);
        TestKit.Exec("insert into operations(client,oper,date) values(" + client_.Id + ",3,'2026-03-09')");
        // LAST_INSERT_ID is the id of the operation just inserted, so the two-unit plan belongs to
        // the later change.
        TestKit.Exec("insert into schedule_daycare_week(operation,units,weekplan) values(LAST_INSERT_ID(), 2, '-M---F-')");
    }

    [Fact]
    public void ScheduleChangesFromTheDay()
    {
        Schedules();
        string text = Printed(new Reports.ScheduleChanges(true), 1, false);
        // Passing true drops changes before the report day: the enrolment plan is left out and the
        // later change is numbered 1.
        Assert.DoesNotContain("01/05/2026", text);
        Assert.Matches(@"1\s+03/09/2026\s+2\s+x Week\s+-\s+M\s+-\s+-\s+-\s+F\s+-", text);
    }

    [Fact]
    public void ScheduleChangesAll()
    {
        Schedules();
        string text = Printed(new Reports.ScheduleChanges(false), 1, false);
        Assert.Matches(@"1\s+01/05/2026\s+3\s+x Week", text);
        Assert.Matches(@"2\s+03/09/2026\s+2\s+x Week", text);
    }

    [Fact]
    public void ScheduleChangesOfOneClient()
    {
        Schedules();
        var other = Client.Get(TestKit.AddClient("Other", "Oscar", new DateTime(2026, 1, 5)), false);
        // A report built for one client ignores clients added to its filter, so the other client's
        // name must not appear.
        var report = new Reports.ScheduleChanges(client_);
        report.Filter.SelectedClients.Add(other);
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Abbott, Alice", text);
        Assert.Contains("03/09/2026", text);
        Assert.DoesNotContain("Other", text);
    }
}
