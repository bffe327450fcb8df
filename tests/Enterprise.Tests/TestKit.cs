/*
 * Shared helpers for the tests: running SQL against the program's database, resetting it to a
 * known state and adding clients. They also print reports to a preview or to the cups-pdf printer,
 * whose folder is watched for the new PDF. Tests run one at a time because they all share this
 * database and that folder.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The test database and the PDF printer.
/// </summary>
public static class TestKit
{
    /// <summary>
    /// PrintedText and the rotated-page test look here for newly printed PDFs.
    /// </summary>
    public const string PdfFolder = "/tmp/cups-pdf";

    public static void Exec(string sql)
    {
        SqlMacros.QueryCommand(sql, DBUtils.OpenConnection, null).ExecuteNonQuery();
    }

    /// <summary>Empties the tables of the program's database and adds the center's row.</summary>
    public static void Reset()
    {
        var tables = new System.Collections.Generic.List<string>();
        // Only base tables of the current schema are listed, so views are never deleted from.
        using (var r = SqlMacros.QueryCommand("select table_name from information_schema.tables where table_schema = database() and table_type = 'BASE TABLE'", DBUtils.OpenConnection, null).ExecuteReader())
            while (r.Read()) tables.Add(r.GetString(0));
        foreach (var table in tables)
            Exec("delete from " + table);
        Doctor.Reset();
        // Printed reports read the center's name, phone and fax from this row.
        Exec("insert into company(name,address,city,state,zip,phone,fax) values('Sunrise Day Care','12 Main St','Springfield','IL','62701','217-555-0100','217-555-0101')");
    }

    /// <summary>A client enrolled on the date; returns its id.</summary>
    public static uint AddClient(string last, string first, DateTime enrolled, string columns = "", string values = "")
    {
        // Extra column names and their SQL values are appended as matching lists. For example,
        // columns "r_city" and values "'X'" give insert into clients(LastName,FirstName,r_city)
        // values('Last','First','X').
        Exec(string.Format("insert into clients(LastName,FirstName{0}) values('{1}','{2}'{3})",
            columns.Length > 0 ? "," + columns : "", last, first, values.Length > 0 ? "," + values : ""));
        // MySQL keeps LAST_INSERT_ID per connection, so this returns the new id only when
        // OpenConnection returns the connection the insert ran on.
        uint id = Convert.ToUInt32(SqlMacros.QueryCommand("select LAST_INSERT_ID()", DBUtils.OpenConnection, null).ExecuteScalar());
        Exec(string.Format("insert into operations(client,oper,date) values({0},1,{1})", id, SqlMacros.SqlValue(enrolled)));
        return id;
    }

    public static PrintDocument Document(PrintReport report)
    {
        // The report's PrintDocument is a private field, so it is read by reflection.
        return (PrintDocument)typeof(PrintReport).GetField("doc_", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(report);
    }

    /// <summary>The pages of the report's preview.</summary>
    public static int PreviewPages(PrintReport report)
    {
        var doc = Document(report);
        var controller = new PreviewPrintController();
        doc.PrintController = controller;
        doc.Print();
        // PreviewPrintController renders the pages in memory without a printer and keeps one page
        // info per page.
        return controller.GetPreviewPageInfo().Length;
    }

    /// <summary>Prints the report on the PDF printer and returns the text of the PDF.</summary>
    public static string PrintedText(PrintReport report)
    {
        Directory.CreateDirectory(PdfFolder);
        var before = Directory.GetFiles(PdfFolder);
        var doc = Document(report);
        doc.PrintController = new StandardPrintController();
        doc.Print();
        // Polls every 100 ms, up to 300 times or about 30 seconds, for a PDF missing from the
        // earlier listing, then throws.
        for (int i = 0; i < 300; i++)
        {
            var added = Directory.GetFiles(PdfFolder, "*.pdf").Except(before).ToList();
            if (added.Count > 0)
            {
                Thread.Sleep(500); // cups-pdf writes the file in steps
                return PdfText(added[0]);
            }
            Thread.Sleep(100);
        }
        throw new TimeoutException("no PDF from the printer");
    }

    public static string PdfText(string path)
    {
        var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
        // Standard output is read to the end before WaitForExit, so a full pipe cannot block
        // pdftotext.
        string text = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return text;
    }
}
