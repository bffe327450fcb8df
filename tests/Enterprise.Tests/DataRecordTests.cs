/*
 * Tests DataRecord.Manager, which reads the owner, code and value rows of a table, and the Field
 * template parser. A manager loads all owners into a dictionary of lists, or one owner into a list
 * or into a code-keyed dictionary, and it deletes rows by owner. Column names default to the
 * ccprecords layout and can be set to read another table.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class DataRecordTests
{
    public DataRecordTests()
    {
        TestKit.Reset();
    }

    [Fact]
    public void ManagerLoadsByOwnerAndCodeAndDeletesByOwner()
    {
        // Within owner 1, b2 has sort 1 and s1 has sort 2, so the load order b2 then s1 follows
        // the sort column, not the insert order.
        TestKit.Exec("insert into ccprecords(owner,code,text,sort) values(1,'s1','one',2),(1,'b2','1',1),(2,'s1','two',1)");
        var manager = new DataRecord.Manager("ccprecords");
        var conn = DBUtils.OpenConnection;

        var all = new Dictionary<uint, DataRecord.List_t>();
        Assert.True(manager.Load(conn, all));
        Assert.Equal(new uint[] { 1, 2 }, all.Keys.OrderBy(k => k).ToArray());
        Assert.Equal(new[] { "b2", "s1" }, all[1].Select(r => r.Code).ToArray());

        var byCode = new DataRecord.CodeDict_t();
        Assert.True(manager.Load(2, conn, byCode));
        Assert.Equal("two", byCode["s1"].Value);

        string err = "";
        Assert.True(manager.DeleteByOwner(1, conn, null, ref err), err);
        var left = new DataRecord.List_t();
        Assert.True(manager.Load(1, conn, left));
        Assert.Empty(left);
        // Loading owner 2 into the emptied list shows that its single row survived the delete of
        // owner 1.
        Assert.True(manager.Load(2, conn, left));
        Assert.Single(left);
    }

    [Fact]
    public void AManagerWithItsOwnColumnsLoadsAndCopiesItsRecords()
    {
        TestKit.Exec("insert into medications(profile,name,dose) values(7,'b1','1'),(7,'s2','two')");
        // The initializer points the manager at medications, using profile as owner, name as code,
        // dose as value and id as sort.
        var manager = new DataRecord.Manager("medications") { owner_ = "profile", code_ = "name", value_ = "dose", sort_ = "id" };
        var conn = DBUtils.OpenConnection;
        Assert.True(manager.Load(conn, new Dictionary<uint, DataRecord.List_t>()));
        var list = new DataRecord.List_t();
        Assert.True(manager.Load(7, conn, list));
        Assert.Equal(new[] { "b1", "s2" }, list.Select(r => r.Code).ToArray());

        var byCode = new DataRecord.CodeDict_t();
        Assert.True(manager.Load(7, conn, byCode));
        Assert.Equal("two", byCode["s2"].Value);
        var copy = byCode["b1"].Copy();
        // The text 1 reads back through AsObject as boolean true, and writing false stores the
        // text 0.
        Assert.Equal(true, copy.AsObject);
        copy.AsObject = false;
        Assert.Equal("0", copy.Value);
    }

    [Fact]
    public void RowFormatLaysOutTheCellsOfAFieldTemplate()
    {
        // The template has seven parts separated by bars and yields eight cells, because [s18_1]
        // gives a button bound to cmnt_s18_1 followed by a text cell. Plain text gives a label
        // with a null type, and [x] gives a readonly text cell.
        var cells = new DataRecord.Field("Hearing: | [s18_1] | [smnote] | [b20_bp] | [lst3] | [fb19_1] | [x]").RowFormat.Cells;
        Assert.Equal(new[] { null, "button", "text", "text", "checkbox", "listbox", "charbutton", "text" }, cells.Select(c => c.Type).ToArray());
        Assert.Equal("Hearing:", cells[0].Text);
        Assert.Equal("cmnt_s18_1", cells[1].Member);
        Assert.Equal("s18_1", cells[2].Member);
        Assert.Equal("multi", cells[3].Style);
        Assert.Equal("*12", cells[6].Items);
        Assert.Equal("readonly", cells[7].Style);
    }
}
