/*
 * Lays out StaffReport tables on a page-sized bitmap and checks the column widths, row heights and
 * inherited styles the layout computes. Each test prints its table 4 inches wide through one
 * shared Graphics and reads the sizes afterwards.
 */
using System.Drawing;
using StaffReport;
using Xunit;

public class StaffReportTests
{
    /// <summary>
    /// Shared by all tests; Print sets its unit to inches, so the widths below are in inches.
    /// </summary>
    static readonly Graphics g = Graphics.FromImage(new Bitmap(850, 1100)); // a page image

    // prints the table, 4 inches wide
    static void Print(Table table)
    {
        g.PageUnit = GraphicsUnit.Inch;
        table.Style.Size = new SizeF(4, 0);
        table.Print(g);
    }

    [Fact]
    public void ANestedTableIsLaidOutInItsCell()
    {
        var table = new Table();
        var inner = new Table(table, 0, 0);
        inner.Add("Carl", 0, 0);
        Print(table);
        Assert.Equal(4, inner.ColumnWidth(0), 3);
        Assert.True(inner.RowHeight(0) > 0);
        Assert.Equal(inner.RowHeight(0), table.RowHeight(0), 3);
    }

    [Fact]
    public void ACellWiderThanItsColumnWidensIt()
    {
        var table = new Table();
        var wide = table.Add("Carl", 0, 0);
        wide.Style.WidthPolicy = Style.SizePolicy.Fixed;
        wide.Style.Size = new SizeF(3, 0);
        table.Add("Ogdenville", 0, 1);
        Print(table);
        Assert.Equal(3, table.ColumnWidth(0), 3);
        // The fixed cell forces column 0 to 3 inches, and column 1 takes the remaining 4 - 3 = 1.
        Assert.Equal(1, table.ColumnWidth(1), 3);
    }

    [Fact]
    public void AColumnSetBackToAutoSharesTheWidth()
    {
        var table = new Table();
        table.Add("Carl", 0, 0);
        table.Add("Ogdenville", 0, 1);
        table.ColumnStyle(0).WidthPolicy = Style.SizePolicy.Fixed;
        table.ColumnStyle(0).WidthPolicy = Style.SizePolicy.Auto;
        Print(table);
        // Once back on Auto, the two columns split the 4 inches evenly, 2 each.
        Assert.Equal(2, table.ColumnWidth(0), 3);
    }

    [Fact]
    public void TheRowStyleAndTheDefaultCellStyleReachTheCell()
    {
        var table = new Table();
        table.DefaultColumnStyle.ApplyStyle("fontSize:8");
        table.DefaultCellStyle.ApplyStyle("fontStyle:bold");
        table.RowStyle(0).ApplyStyle("fontSize:20");
        var cell = table.Add("Carl", 0, 0);
        var same = new Table().Add("Carl", "fontSize:20;fontStyle:bold", 0, 0);
        // The row style's fontSize 20 overrides the column default of 8, and the default cell
        // style adds bold. The cell therefore measures like one given both styles directly. Both
        // cells are measured on the same Graphics, so its current unit does not matter.
        Assert.Equal(same.MaximumWidth(g), cell.MaximumWidth(g), 3);
    }
}
