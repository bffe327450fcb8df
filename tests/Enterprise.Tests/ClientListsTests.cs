/*
 * Checks the plain client list reports against a reset database. Enrollment and operations dates
 * are set relative to today, so reports that have no day filter see the clients as active. Each
 * test adds clients with chosen column values, sometimes adds an operations row with oper 2 to
 * drop one of them, and asserts on the printed text.
 */
using System;
using Xunit;

public class ClientListsTests
{
    public ClientListsTests()
    {
        TestKit.Reset();
    }

    [Fact]
    public void AllergiesReportListsActiveClientsWithTheirAllergies()
    {
        TestKit.AddClient("Abbott", "Alice", DateTime.Today.AddDays(-10), "allergies", "'Penicillin'");
        var report = new Reports.AllergiesReport();
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Clients with Allergies", text);
        Assert.Contains("Abbott", text);
        Assert.Contains("Penicillin", text);
    }

    [Fact]
    public void ClientsByCityGroupsTheActiveClientsByCity()
    {
        TestKit.AddClient("Baker", "Bob", DateTime.Today.AddDays(-10), "City,Phone1", "'Shelbyville','555-0123'");
        uint gone = TestKit.AddClient("Gone", "Gary", DateTime.Today.AddDays(-30), "City", "'Shelbyville'");
        // Gone gets an oper 2 row five days ago, after its enrollment, and must be left off the
        // list.
        TestKit.Exec("insert into operations(client,oper,date) values(" + gone + ",2,'" + DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd") + "')");
        var report = new Reports.ClientsByCity();
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("City", text);
        Assert.Contains("Baker", text);
        Assert.Contains("Shelbyville", text);
        Assert.Contains("555-0123", text);
        Assert.DoesNotContain("Gone", text);
    }

    [Fact]
    public void ClientsByDoctorListsOnlyThatDoctorsClients()
    {
        // The explicit id 7 lets the clients' Doctor column name this doctor, while id 8 matches
        // no doctor row at all.
        TestKit.Exec("insert into doctors(id,name) values(7,'Dr. Grey')");
        TestKit.AddClient("Carter", "Cora", DateTime.Today.AddDays(-10), "Doctor", "7");
        TestKit.AddClient("Other", "Oscar", DateTime.Today.AddDays(-10), "Doctor", "8");
        var report = new Reports.ClientsByDoctor();
        report.Filter.Doctor = 7;
        // Doctor selects the clients, and DoctorText is the name the heading prints.
        report.Filter.DoctorText = "Dr. Grey";
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Clients for PCP: Dr. Grey", text);
        Assert.Contains("Carter", text);
        Assert.DoesNotContain("Other", text);
    }

    [Fact]
    public void ClientsByDoctorTakesTheClientsActiveOnTheDay()
    {
        TestKit.Exec("insert into doctors(id,name) values(7,'Dr. Grey')");
        uint gone = TestKit.AddClient("Gone", "Gary", DateTime.Today.AddDays(-30), "Doctor", "7");
        TestKit.Exec("insert into operations(client,oper,date) values(" + gone + ",2,'" + DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd") + "')");
        TestKit.AddClient("Later", "Lou", DateTime.Today.AddDays(-3), "Doctor", "7");
        var report = new Reports.ClientsByDoctor();
        // With Day ten days back, Gone counts as active: enrolled thirty days back and leaving
        // five days back. Later, enrolled three days back, is not active yet.
        report.Filter.Day = new CMN.DTime(DateTime.Today.AddDays(-10));
        report.Filter.Doctor = 7;
        Assert.True(report.PreloadData());
        string text = TestKit.PrintedText(report);
        Assert.Contains("Gone", text);
        Assert.DoesNotContain("Later", text);
    }

    [Fact]
    public void FullClientListShowsTheClientsActiveOnTheDay()
    {
        DateTime day = new DateTime(2026, 3, 2);
        TestKit.AddClient("Dalton", "Dora", day.AddDays(-1), "Phone1,r_address,r_city,r_state,r_zip", "'555-0199','1 Elm St','Ogdenville','IL','62702'");
        // Later enrolls the day after the filter day, so the list leaves them out.
        TestKit.AddClient("Later", "Lou", day.AddDays(1));
        var report = new Reports.FullClientList();
        report.Filter.Day = new CMN.DTime(day);
        Assert.True(report.PreloadData());
        Assert.Equal(1, TestKit.PreviewPages(report));
        string text = TestKit.PrintedText(report);
        Assert.Contains("Client's List on 03/02/2026", text);
        Assert.Contains("Dalton", text);
        Assert.Contains("1 Elm St", text);
        Assert.Contains("Ogdenville", text);
        Assert.DoesNotContain("Later", text);
    }
}
