/*
 * Tests the billing layer against the billing database. Each web robot request is saved, parsed
 * back from its XML and saved again, and must give the same XML. Tasks and distances are written
 * to their tables, and the 270 eligibility form is checked segment by segment. Stored claims are
 * matched with a robot answer. xUnit builds a new instance for each test, so the constructor
 * clears the kit and the tasks, distances and icnclaims tables before every test, and row counts
 * start from zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CMN;
using Xunit;

public class BillingTests
{
    public BillingTests()
    {
        TestKit.Reset();
        Billing("delete from tasks; delete from distances; delete from icnclaims");
    }

    static object Billing(string sql)
    {
        // The connection is closed in finally even when the statement throws; ExecuteScalar gives
        // the first column of the first row, or null when there are no rows.
        var conn = BillingDBUtils.OpenBillingConnection;
        try { return SqlMacros.QueryCommand(sql, conn).ExecuteScalar(); }
        finally { BillingDBUtils.CloseBillingConnection(conn); }
    }

    /// <summary>
    /// Only the type is parsed and checked here; the caller hands the request to the typed
    /// constructor, whose ParseRequest reads the fields.
    /// </summary>
    static WebRobotRequest Parsed(string xml, string type)
    {
        var r = new WebRobotRequest { RequestXml = xml };
        Assert.True(r.ParseType());
        Assert.Equal(type, r.Type);
        return r;
    }

    [Fact]
    public void EachRequestKindParsesBackFromItsXml()
    {
        var from = new DTime(new DateTime(2024, 1, 1));
        var to = new DTime(new DateTime(2024, 1, 31));
        var distance = new DistanceRequest("12 Main St", "Springfield", "5 Oak Ave", "Shelbyville");
        distance.Save();
        // Saving the parsed copy must rebuild the original XML exactly, so every value the
        // constructor took has to survive ParseRequest.
        var d = new DistanceRequest(Parsed(distance.Request.RequestXml, "distance"));
        Assert.True(d.ParseRequest());
        d.Save();
        Assert.Equal(distance.Request.RequestXml, d.Request.RequestXml);
        var claims = new ViewClaimsRequest("91234567A", "1234567890312", from, to, "P77034");
        claims.Save();
        var c = new ViewClaimsRequest(Parsed(claims.Request.RequestXml, "view_claims"));
        Assert.True(c.ParseRequest());
        c.Save();
        Assert.Equal(claims.Request.RequestXml, c.Request.RequestXml);
        var voided = new VoidClaimRequest(1234567890312, "P77034");
        voided.Save();
        var v = new VoidClaimRequest(Parsed(voided.Request.RequestXml, "void_claim"));
        Assert.True(v.ParseRequest());
        v.Save();
        Assert.Equal(voided.Request.RequestXml, v.Request.RequestXml);
        var eligibility = new ViewEligibilityRequest("91234567A", "P77034");
        eligibility.Save();
        var e = new ViewEligibilityRequest(Parsed(eligibility.Request.RequestXml, "view_eligibility"));
        Assert.True(e.ParseRequest());
        e.Save();
        Assert.Equal(eligibility.Request.RequestXml, e.Request.RequestXml);
        var reports = new LoadCALSAVIAReportsRequest();
        reports.Save();
        // Only the parse is checked for the reports request.
        Assert.True(new LoadCALSAVIAReportsRequest(Parsed(reports.Request.RequestXml, "calsavia_reports")).ParseRequest());

        var create = new CreateClaimsRequest("91234567A", "Abbott", "Alice", 150f, "R1", "P77034", "P1", "P2",
            new DTime(new DateTime(1940, 5, 6)), from, to, "U1", "S5102", 2, new List<string> { "I10", "E119" }, "Level 1", 3);
        create.Save();
        var n = new CreateClaimsRequest(Parsed(create.Request.RequestXml, "create_claim"));
        Assert.True(n.ParseRequest());
        // The float amount 150 is read back with two decimals, as "150.00".
        Assert.Equal("150.00", n.Amount);
        Assert.Equal("91234567A Abbott Alice Level 1", n.MemberID + " " + n.LastName + " " + n.FirstName + " " + n.LevelText);
        // Only the date part of the through date is compared.
        Assert.Equal(to.Date, n.ThroughDate.Date);
    }

    [Fact]
    public void CreateTaskQueuesARowInTheBillingDatabase()
    {
        // The concat reads task, sort and status as one string: the task is queued with sort 2 and
        // status 0.
        Assert.True(new WebRobotRequest().CreateTask("P77034", "view_claims", 2));
        Assert.Equal("view_claims 2 0", Billing("select concat(task,' ',sort,' ',status) from tasks where provider = 'P77034'"));
    }

    [Fact]
    public void DistanceSaveReplacesTheRowOfItsAddresses()
    {
        // A row for the same address pair already exists, with distance '9 mi'.
        Billing("insert into distances values('12 Main St, Springfield','5 Oak Ave, Shelbyville','9 mi')");
        var conn = BillingDBUtils.OpenBillingConnection;
        var tran = conn.BeginTransaction();
        // The save runs in an explicit transaction and is committed before the counts are read
        // over a new connection.
        Assert.True(new DistanceRequest("12 Main St", "Springfield", "5 Oak Ave", "Shelbyville").Save(conn, tran));
        tran.Commit();
        conn.Close();
        // One row remains and its distance is empty, so the save replaced the old row rather than
        // adding one.
        Assert.Equal(1L, Convert.ToInt64(Billing("select count(*) from distances where distance = ''")));
        Assert.Equal(1L, Convert.ToInt64(Billing("select count(*) from distances")));
    }

    [Fact]
    public void Form270HoldsTheClientAndTheLoginInItsHeader()
    {
        uint id = TestKit.AddClient("Abbott", "Alice", DateTime.Today, "Medicaid", "'91234567A'");
        var form = new EDI.Form270(Client.Get(id, false), DateTime.Today) { Login = "user", Password = "secret" };
        string[] lines = form.ToText().Split(new[] { "\r\n" }, StringSplitOptions.None);
        // ISA fields have fixed widths: the login and password are padded to 10 characters and the
        // sender and receiver to 15. That makes the whole segment 106 characters long.
        Assert.StartsWith("ISA*03*user      *01*secret    *ZZ*SENDER         *ZZ*RECEIVER       *", lines[0]);
        Assert.EndsWith("*00401*000000001*0*T*:~", lines[0]);
        Assert.Equal(106, lines[0].Length);
        // The NM1 segment carries the last name, the first name and the member id of the client
        // added above.
        Assert.Contains("NM1***Abbott*Alice****MI*91234567A~", lines);
        Assert.Contains("ST*270*1~", lines);
    }

    [Fact]
    public void Form270CountsItsSegmentsAndAsksForTheDate()
    {
        uint id = TestKit.AddClient("Abbott", "Alice", DateTime.Today, "Medicaid", "'91234567A'");
        string[] lines = new EDI.Form270(Client.Get(id, false), new DateTime(2024, 3, 5)).ToText().Split(new[] { "\r\n" }, StringSplitOptions.None);
        // The second line splits into nine parts on '*' and ends with the version 004010X092A1.
        Assert.Equal(9, lines[1].Split('*').Length);
        Assert.EndsWith("*1*X*004010X092A1~", lines[1]);
        // The date is written as D8, CCYYMMDD: 5 March 2024 becomes 20240305.
        Assert.Contains("DTP*307*D8*20240305~", lines);
        // SE counts the segments from ST to SE inclusive, seven here, and repeats ST's control
        // number 1.
        Assert.Contains("SE*7*1~", lines);
    }

    [Fact]
    public void RequestsKeepNamesAndAddressesWithQuotesAndTheUnits()
    {
        // The apostrophe and the ampersand must survive the XML round trip unchanged.
        var distance = new DistanceRequest("12 O'Neil St", "Springfield", "5 Oak & Elm", "Shelbyville");
        distance.Save();
        var d = new DistanceRequest(Parsed(distance.Request.RequestXml, "distance"));
        Assert.True(d.ParseRequest());
        Assert.Equal("12 O'Neil St, Springfield", d.Source);
        Assert.Equal("5 Oak & Elm, Shelbyville", d.Dest);

        var day = new DTime(new DateTime(2024, 1, 1));
        var create = new CreateClaimsRequest("91234567A", "O'Brien", "Ann & Jo", 150f, "R1", "P77034", "P1", "P2",
            day, day, day, "U1", "S5102", 2, new List<string> { "I10" }, "Level 1", 3);
        create.Save();
        var n = new CreateClaimsRequest(Parsed(create.Request.RequestXml, "create_claim"));
        Assert.True(n.ParseRequest());
        Assert.Equal("O'Brien Ann & Jo", n.LastName + " " + n.FirstName);
        n.Save();
        Assert.Equal(create.Request.RequestXml, n.Request.RequestXml);
    }

    [Fact]
    public void ClaimsOfTheRangeTakeTheStatusOfTheRobotsAnswer()
    {
        // Only the first claim lies inside January 2024; the second, in March, must not load.
        Billing("insert into icnclaims(icn,provider,tcn,member,startDate,throughDate,status,amount) values"
            + "(1,'P77034',1234567890312,'91234567A','2024-01-01','2024-01-31','TO BE PAID',120.50),"
            + "(2,'P77034',1234567890411,'91234567A','2024-03-01','2024-03-31','PAID',80)");
        var list = new ICN.CALSAVIA.Claim.List_t();
        var conn = BillingDBUtils.OpenBillingConnection;
        Assert.True(ICN.CALSAVIA.Claim.LoadList(conn, null, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), list));
        conn.Close();
        Assert.Single(list);
        // The stored tcn 1234567890312 is read back as UniqueTCN 1234567790312.
        Assert.Equal(1234567790312ul, list[0].UniqueTCN);

        // The amount in parentheses, $(12.34), is read as negative, -12.34 in the answer's Text.
        var r = new System.Xml.XmlTextReader("<ANSWER><CLAIM tcn='1234567890312' startDate='01/01/2024' throughDate='01/31/2024'"
            + " status='DENIED' amount='$(12.34)' error_code='E7'></CLAIM></ANSWER>", System.Xml.XmlNodeType.Document, null);
        r.ReadToFollowing("CLAIM");
        var answer = new ICN.CALSAVIA.Claim();
        Assert.True(answer.ReadXml(r));
        // Fill takes the robot's status onto the stored claim, so it becomes DENIED while its
        // amount stays 120.5.
        list[0].Fill(answer);
        Assert.True(list[0].IsDenied);
        Assert.Equal("E7", answer.Error);
        Assert.Equal("P77034\t120.5\tDENIED\t1234567890312    01/01/2024    ", list[0].Text);
        Assert.StartsWith("\t-12.34\tVOID\t\t1234567890312", answer.Text);
    }
}
