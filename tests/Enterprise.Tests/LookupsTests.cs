/*
 * Checks lookup lists loaded from the database: special marks from this and the other databases,
 * member versions, referral sources and case managers.
 */
using System;
using Xunit;

public class LookupsTests
{
    public LookupsTests()
    {
        TestKit.Reset();
    }

    [Fact]
    public void SpecialMarksOfThisAndTheOtherDatabases()
    {
        TestKit.Exec("insert into specialmarks values(3,'Wheelchair'); insert into telbelia__specialmarks values(1,'Fall risk');"
            + "delete from pss.specialmarks; insert into pss.specialmarks values(1,'Diabetic')");
        Assert.True(SpecMark.Load(DBUtils.OpenConnection));
        Assert.Equal("Wheelchair", SpecMark.FindName(3));
        // Load reads only this database's table, so id 1, which exists only in the other two
        // tables, has no name here.
        Assert.Equal("", SpecMark.FindName(1));
        var all = SpecMark.LoadAll(DBUtils.OpenConnection);
        Assert.Equal("TELBELIA: Fall risk", all[1].Name);
        // LoadAll prefixes each name with its source and stores the pss row with id 1 under key
        // 2001, apart from the other row with the same id.
        Assert.Equal("PCS: Diabetic", all[2001].Name);
    }

    [Fact]
    public void MemberVersionsMakeACarePathEntryFromF5588()
    {
        TestKit.Exec("insert into member_versions values(5,2024,'F5588','2024-02-03','f'),(5,2024,'MV','2024-01-01','Version 2')");
        Assert.True(MemberVersion.Load(DBUtils.OpenConnection));
        // The CP entry combines the date of the F5588 row with the text of the MV row for the same
        // member and year.
        var cp = MemberVersion.Get(5, 2024, "CP");
        Assert.Equal(new DateTime(2024, 2, 3), cp.Date.Date);
        Assert.Equal("Version 2", cp.Text);
        Assert.Null(MemberVersion.Get(5, 2023, "CP"));
    }

    [Fact]
    public void ReferralSourcesAndCaseManagers()
    {
        TestKit.Exec("insert into billing__refferals values(4,'Hospital'); insert into casemanagers(id,name) values(6,'Carol Case')");
        // Refs is read with no load call first and must still contain the row just inserted.
        Assert.Equal("Hospital", Ref.Refferal.Refs[4].Name);
        Assert.True(CaseManager.LoadCaseManagers(DBUtils.OpenConnection, null));
        Assert.Equal("Carol Case", CaseManager.FindName(6));
    }
}
