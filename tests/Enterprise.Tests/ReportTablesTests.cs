/*
 * Tests the report layout classes: loading Element layouts from XML files, parsing styles
 * independently of the culture, and how Rep and RepTable tables place text and renumber rows.
 * PrintedLeft prints a Rep table to a bitmap and finds where its text starts, so alignment is
 * checked by pixels.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

/// <summary>The report layouts: the XML of Element, the tables of Rep and RepTable.</summary>
public class ReportTablesTests
{
    /// <summary>Loads the XML text as a report layout file.</summary>
    private static Element Layout(string xml)
    {
        // LoadXML reads from a path, so the text goes to a temp file, and the finally deletes it
        // even when the load fails.
        string path = Path.GetTempFileName();
        try
        {
            File.WriteAllText(path, xml);
            var root = new Element((Element)null);
            Assert.True(root.LoadXML(path, new ReportData()));
            return root;
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void XmlWithDeclarationAndSelfClosingElements()
    {
        var root = Layout("<?xml version=\"1.0\"?>\n<!-- layout -->\n<report><line/><text>Total</text></report>");
        // The declaration and the comment add no children, which leaves the line and the text.
        Assert.Equal(2, root.Children.Count);
        Assert.Equal("Total", ((LineString)root.Children[1]).Text);
    }

    [Fact]
    public void XmlStyleWithSpacesAndDecimals()
    {
        var culture = Thread.CurrentThread.CurrentCulture;
        // German culture uses a comma as the decimal separator, so "2.5" parses to 2.5 only if the
        // style parser ignores the culture. The finally restores the culture for later tests.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var root = Layout("<report style=\"width:2.5; height:1; \"/>");
            Assert.Equal(2.5f, root.Width);
            Assert.Equal(1f, root.Height);
        }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
    }

    [Fact]
    public void RepCheckBoxTakesTheGivenStyle()
    {
        var t = new Rep.Table();
        Assert.Equal(FontStyle.Italic, t.Add(true, "fontStyle:italic", 0, 0).Font.Style);
    }

    /// <summary>Prints the table on a white bitmap; returns the leftmost dark column of its text (not of its borders).</summary>
    private static int PrintedLeft(Rep.Table t)
    {
        using (var bmp = new Bitmap(400, 60))
        using (var g = Graphics.FromImage(bmp))
        {
            g.Clear(Color.White);
            t.Style.Size = new SizeF(400, 0);
            t.Print(g);
            // Starting at 3 skips the left border. A dark pixel counts only when its row is light
            // near the right edge, which skips rows crossed by horizontal borders. The method
            // returns -1 when no text is found.
            for (int x = 3; x < bmp.Width; x++)
                for (int y = 3; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).R < 128 && bmp.GetPixel(bmp.Width - 2, y).R >= 128) return x;
            return -1;
        }
    }

    [Fact]
    public void RepTablePrintsNestedTablesAndRowAlignment()
    {
        var t = new Rep.Table();
        var inner = new Rep.Table(t, 0, 0);
        inner.Add("Name", 0, 0);
        Assert.InRange(PrintedLeft(t), 3, 50);

        t = new Rep.Table();
        t.Add("Name", 0, 0);
        t.RowStyle(0).ApplyStyle("align:center");
        // Centred in the 400-pixel width, the text starts near the middle at 200, not at the left
        // edge as in the nested table above.
        Assert.InRange(PrintedLeft(t), 150, 250);
    }

    [Fact]
    public void RepTableRemoveRowMovesTheRowsBelow()
    {
        var t = new RepTable.Table();
        t.Add(0, 0, "first");
        t.Add(0, 1, "second");
        t.Add(0, 2, "third");
        t.RemoveRow(0);
        Assert.Equal("second", ((RepTable.Text)t.GetCell(0, 0).Element).Value);
        // The former third row now has index 1. Add without a row appends after the last row, so
        // "fourth" lands at row 2.
        Assert.Equal(1, t.Rows[1].Index);
        t.Add(0, "fourth", "");
        Assert.Equal("fourth", ((RepTable.Text)t.GetCell(0, 2).Element).Value);
    }
}
