/*
 * Prints a full client list to a PDF file, to JPEG images and with a rotated page, then checks the
 * saved files by page count and by the share and position of dark pixels. ClientList fills the
 * database and loads the report, and Print sends it through the report's PrintDocument. Render
 * turns a PDF page into a bitmap, and Ink measures it. All output goes to one temp folder, which
 * the constructor empties before each test.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class PrintOutputsTests
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "print-outputs");

    public PrintOutputsTests()
    {
        TestKit.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        Directory.CreateDirectory(dir);
    }

    // a full client list on the day, with clients enough for the pages
    static Reports.FullClientList ClientList(int clients)
    {
        DateTime day = new DateTime(2026, 3, 2);
        for (int i = 0; i < clients; i++)
            TestKit.AddClient("Client" + i, "Carl", day.AddDays(-1), "r_city", "'Ogdenville'");
        var report = new Reports.FullClientList();
        report.Filter.Day = new CMN.DTime(day);
        Assert.True(report.PreloadData());
        return report;
    }

    static void Print(PrintReport report)
    {
        var doc = TestKit.Document(report);
        // The standard controller prints without the progress dialog that the default controller
        // shows.
        doc.PrintController = new System.Drawing.Printing.StandardPrintController();
        doc.Print();
    }

    // share of dark pixels on the page image, and their mean height (0 top .. 1 bottom)
    static Tuple<double, double> Ink(Bitmap image)
    {
        double n = 0, y = 0;
        for (int j = 0; j < image.Height; j++)
            for (int i = 0; i < image.Width; i++)
                if (image.GetPixel(i, j).GetBrightness() < 0.9) { n++; y += j; }
        // Example: a 10 by 10 image whose only dark pixels fill row 9 gives n = 10, a share of
        // 10/100 = 0.1 and a mean height of 90/10/10 = 0.9. An image with no dark pixels returns 0
        // for both.
        return Tuple.Create(n / image.Width / image.Height, n == 0 ? 0 : y / n / image.Height);
    }

    // a page of a PDF rendered at 20 dpi
    Bitmap Render(string pdf, int page)
    {
        string root = Path.Combine(dir, "page" + page);
        // With -singlefile, pdftoppm writes root.png with no page suffix, so each page gets its
        // own root name.
        Process.Start("pdftoppm", string.Format("-png -r 20 -f {0} -l {0} -singlefile \"{1}\" \"{2}\"", page, pdf, root)).WaitForExit();
        return new Bitmap(root + ".png");
    }

    [Fact]
    public void PrintingToPdfSavesAPdfPageForEachReportPage()
    {
        var report = ClientList(25);
        int pages = TestKit.PreviewPages(report);
        Assert.Equal(2, pages);
        string pdf = Path.Combine(dir, "list.pdf");
        report.PrintToPdf = true;
        var timer = new Timer { Interval = 500 };
        timer.Tick += (s, e) => // answers the save dialog with the file name
        {
            // The save dialog is the last modal form with a control holding the report's default
            // file name. Until that form appears, each tick returns and waits.
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            var name = form?.Controls.Cast<Control>().FirstOrDefault(c => c.Text == report.Name + ".pdf");
            if (name == null) return;
            timer.Stop();
            name.Text = pdf;
            form.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
        };
        timer.Start();
        Print(report);
        // Import mode opens the file only to read its pages; the page count must match the
        // preview.
        Assert.Equal(pages, PdfSharp.Pdf.IO.PdfReader.Open(pdf, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import).PageCount);
        for (int p = 1; p <= pages; p++)
            Assert.True(Ink(Render(pdf, p)).Item1 > 0.01); // the page's table and names
    }

    [Fact]
    public void PrintingAsImagesSavesAJpegForEachReportPage()
    {
        var report = ClientList(25);
        report.PrintToImage = true;
        report.ImageSavePath = dir;
        report.ImagePrefixe = "list";
        Print(report);
        var files = Directory.GetFiles(dir, "*.jpg").Select(Path.GetFileName).OrderBy(f => f);
        // Image files are named prefix_page_N, with pages counted from 1.
        Assert.Equal(new[] { "list_page_1.jpg", "list_page_2.jpg" }, files);
        Assert.True(Ink(new Bitmap(Path.Combine(dir, "list_page_2.jpg"))).Item1 > 0.005);
    }

    [Fact]
    public void ARotatedPageIsPrintedUpsideDown()
    {
        var report = ClientList(1);
        report.RotatedPages.Add(1);
        Assert.Equal("", TestKit.PrintedText(report).Trim()); // the page is an image
        // The PDF just printed is the newest file in the printer's folder.
        var ink = Ink(Render(Directory.GetFiles(TestKit.PdfFolder, "*.pdf").OrderBy(File.GetLastWriteTime).Last(), 1));
        Assert.True(ink.Item1 > 0.001 && ink.Item2 > 0.8, "ink at " + ink.Item2); // the title and the client's row at the bottom
    }
}
