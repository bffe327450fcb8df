/*
 * Turns a list of page images into a PDF with one page per image. Each page is sized so that its
 * image appears at the image's own recorded resolution. SaveWithDialog first asks for a path and
 * writes nothing if the dialog is cancelled; Save writes straight to the given path.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

/// <summary>
/// Saves printed pages as a PDF file: one page a page image, sized from the image.
/// </summary>
public static class PdfService
{
    /// <summary>Printing saves the pages as a PDF file instead of paper.</summary>
    public static bool SaveReportsToPdf = Global.Setting("SaveReportsToPdf");

    public static void SaveWithDialog(List<Image> pages, string name, int dpi, bool overwritePrompt)
    {
        var dialog = new SaveFileDialog();
        dialog.Filter = "PDF files (*.pdf)|*.pdf";
        dialog.FileName = name + ".pdf";
        dialog.OverwritePrompt = overwritePrompt;
        if (dialog.ShowDialog() == DialogResult.OK)
            Save(pages, dialog.FileName);
    }

    public static void Save(List<Image> pages, string path)
    {
        var document = new PdfDocument();
        foreach (Image image in pages)
        {
            PdfPage page = document.AddPage();
            // The page size is pixels divided by dots per inch, so 2550 pixels at 300 dpi gives a
            // page 8.5 inches wide.
            page.Width = XUnit.FromInch(image.Width / image.HorizontalResolution);
            page.Height = XUnit.FromInch(image.Height / image.VerticalResolution);
            var stream = new MemoryStream();
            // Each image is encoded as PNG in memory and read back by PdfSharp; rewinding the
            // stream makes that read start at the first byte.
            image.Save(stream, ImageFormat.Png);
            stream.Position = 0;
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
            using (XImage ximage = XImage.FromStream(stream))
                gfx.DrawImage(ximage, 0, 0, page.Width.Point, page.Height.Point);
        }
        document.Save(path);
    }
}
