/*
 * Base for printable reports built on one PrintDocument shared by a print dialog and a preview
 * dialog. Subclasses override PrintPage to draw each page and set HasMorePages, and the document's
 * events wrap that call. BeginPrint resets the page counter and pending print records. PrintPage
 * converts the margin bounds to inches, then draws directly, renders into a bitmap for PDF or JPEG
 * output, or renders and turns listed pages upside down. EndPrint stores the print records and
 * hands collected pages to the PDF service, and helpers measure and draw styled strings, check
 * boxes and company headers in inches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using RepTable;
using Sql;

public class PrintReport
{
	protected const string SHStyle_Title = "fontFamily:Arial;fontSize:18;fontStyle:bold";
    protected const string SHStyle_Address = "fontFamily:Arial;fontSize:14;fontStyle:bold";
    protected const string SHPlain_Title = "fontFamily:Arial;fontSize:14;fontStyle:bold";
    protected const string SHPlain_Address = "fontFamily:Arial;fontSize:11;fontStyle:bold";
  
    public int DPI=72;

	/// <summary>
	/// Both output flags come from global settings when the report is created; in PrintPage, PDF
	/// output takes precedence over image output.
	/// </summary>
	public bool PrintToPdf = PdfService.SaveReportsToPdf;
	/// <summary>
	/// One bitmap per page of a non-preview PDF run, cleared when page 1 starts.
	/// </summary>
	private List<Image> pageImages_ = new List<Image>();
    public bool PrintToImage = Global.ReportsAsImage;
    /// <summary>
    /// Image output needs both; when either is null at page 1 a save dialog asks for them, and once
    /// set they are kept for later runs of this report.
    /// </summary>
    public string ImagePrefixe=null;
    public string ImageSavePath = null;

	public virtual bool PreloadData(IDbConnection conn){
		return true;
	}

	public bool PreloadData()
	{
		return PreloadData(DBUtils.OpenConnection);
	}
    private ReportFilter filter_ = new ReportFilter();
    public ReportFilter Filter {
        get { 
            return filter_; 
        }
        set { 
            filter_ = value; 
        }
    }

    public string Name {
        get { 
            return name_; 
        }
    }

    public bool Landscape {
        get { 
            return doc_.DefaultPageSettings.Landscape;
        }
        set { 
            doc_.DefaultPageSettings.Landscape = value;
        }
    }
    
    protected string name_ = "";

    public PrintReport():this(""){
    }

    protected int currentPage_ = 0;
    protected float currentY = 0;
    protected float currentX = 0;
    protected PrintDocument doc_ = new PrintDocument();
    protected PrintPreviewDialog preview_ = new PrintPreviewDialog();
    protected PrintDialog dialog_ = new PrintDialog();

    /// <summary>
    /// Queued by AddPrintRecord while pages are drawn, cleared at BeginPrint and written to the
    /// database at EndPrint of a real print.
    /// </summary>
    private BaseObject<PrintRecord>.List_t printRecords_ = new BaseObject<PrintRecord>.List_t();

    /// <summary>
    /// 1-based page numbers, matching currentPage_, that print turned 180 degrees.
    /// </summary>
    public List<int> RotatedPages = new List<int>();

    protected void AddPrintRecord(string type, uint printId, string printCode){
        printRecords_.Add(new PrintRecord(type, printId, printCode));
    }

    protected void AddPrintRecord(string type, uint printId){
        AddPrintRecord(type, printId, "");
    }

    public BaseObject<PrintRecord>.List_t PrintRecords {
        get { 
            return printRecords_; 
        }
    }
    public PrintReport(string name){

        name_ = name;
        dialog_.Document = doc_;
        preview_.Document = doc_;
        foreach (var bar in preview_.Controls.OfType<ToolBar>()) // Mono's preview only writes "do print here"
            bar.ButtonClick += (s, e) => { if (e.Button.ToolTipText == "Print") { doc_.PrintController = new StandardPrintController(); doc_.Print(); } };
        
        doc_.PrintPage += new PrintPageEventHandler(doc__PrintPage);
        doc_.BeginPrint += new PrintEventHandler(doc__BeginPrint);
        doc_.EndPrint += new PrintEventHandler(doc__EndPrint);
        dialog_.PrinterSettings.PrintToFile = false;
        // Margins are in hundredths of an inch, so 50 is half an inch on each side.
        doc_.DefaultPageSettings.Margins.Left = 50;
        doc_.DefaultPageSettings.Margins.Top = 50;
        doc_.DefaultPageSettings.Margins.Right = 50;
        doc_.DefaultPageSettings.Margins.Bottom = 50;
        doc_.DefaultPageSettings.PrinterSettings.Duplex = Duplex.Simplex;
    }

    virtual public void BeforeEndPrint() {
    }

    private void doc__EndPrint(object sender, PrintEventArgs e)
    {
        // Preview runs never store records or write a PDF.
        if (!doc_.PrintController.IsPreview) {

            BeforeEndPrint();
            BaseObject<PrintRecord>.List_t printRecords = PrintRecords;
            if (printRecords.Count > 0) {
                var conn = DBUtils.OpenConnection;
                string ErrorText = "";
                // Each record with a type and either an id or a code gets its own transaction, so
                // a failure rolls back and reports only that record while the rest are still
                // saved.
                foreach (var pr in printRecords)
                {
                    if (pr.Type.Length > 0 && (pr.PrintId > 0 || pr.PrintCode.Length > 0))
                    {
                        var transaction = DBUtils.BeginTransaction(conn);
                        bool succes = pr.Create(conn, transaction, ref ErrorText);
                        if (succes){
                            transaction.Commit();
                        }else{
                            transaction.Rollback();
                            MessageBox.Show(ErrorText);
                        }
                        transaction.Dispose();
                    }
                }
            }
        }

        if (PrintToPdf && !doc_.PrintController.IsPreview)
        {
            if (pageImages_.Any())
            {
                PdfService.SaveWithDialog(pageImages_, Name, DPI, true);
            }

            // Set whenever PDF output is active, even when no page image was collected.
            e.Cancel = true;
        }
    }

    private void doc__BeginPrint(object sender, PrintEventArgs e) {
        // PrintPage increments before drawing, so pages are numbered from 1, which the page-1
        // resets and RotatedPages rely on.
        currentPage_ = 0;
        printRecords_.Clear();
    }

    List<Bitmap> images_ = new List<Bitmap>();

    // Mono gives the paper's portrait bounds for a landscape page too
    private static Rectangle PageBounds(PrintPageEventArgs e) {
        var b = e.PageBounds;
        return e.PageSettings.Landscape && b.Width < b.Height ? new Rectangle(b.X, b.Y, b.Height, b.Width) : b;
    }

    private void doc__PrintPage(object sender, PrintPageEventArgs e) {
        currentPage_++;

        var g = e.Graphics;
        g.PageUnit = GraphicsUnit.Inch;

        // MarginBounds is in hundredths of an inch while the page unit is inches, so a left margin
        // of 50 becomes 0.5; the helpers lay out against this rectangle.
        page = new RectangleF(e.MarginBounds.Left / 100f, e.MarginBounds.Top / 100f, e.MarginBounds.Width / 100f, e.MarginBounds.Height / 100f);

        if (PrintToPdf && !doc_.PrintController.IsPreview)
        {
            if (currentPage_ == 1)
                pageImages_.Clear();

            // One pixel per hundredth of an inch at 100 dpi lets inch drawing map 1:1: a page
            // bound 850 wide gives 850 pixels, 8.5 inches.
            Bitmap pageImage = new Bitmap(PageBounds(e).Width, PageBounds(e).Height, e.Graphics);
            pageImage.SetResolution(100f, 100f);
            var subGraph = Graphics.FromImage(pageImage);
            subGraph.PageUnit = GraphicsUnit.Inch;
            subGraph.Clear(Color.White);
            PrintPage(e, subGraph);
            subGraph.Save();
            subGraph.Dispose();

            pageImages_.Add(pageImage);
        }
        else if (PrintToImage && !doc_.PrintController.IsPreview)
        {
            if (currentPage_ == 1)
            {
                images_.Clear();

            }
            // If the dialog is cancelled both stay null, no page is captured and nothing is saved.
            if (currentPage_ == 1 && (ImageSavePath == null || ImagePrefixe == null))
            {
                SaveFileDialog FD = new SaveFileDialog();
                FD.Filter = "JPEG Images | *.jpg";
                if (FD.ShowDialog() == DialogResult.OK)
                {
                    FileInfo fi = new FileInfo(FD.FileName);

                    ImageSavePath = fi.Directory.FullName;
                    ImagePrefixe = fi.Name.Replace(".jpg", "");
                }

            }

            if (ImageSavePath != null && ImagePrefixe != null)
            {
                Bitmap pageImage = new Bitmap(PageBounds(e).Width, PageBounds(e).Height, e.Graphics);
                pageImage.SetResolution(100f, 100f);
                var subGraph = Graphics.FromImage(pageImage);
                subGraph.PageUnit = GraphicsUnit.Inch;
                subGraph.Clear(Color.White);
                PrintPage(e, subGraph);
                subGraph.Dispose();

                images_.Add(pageImage);
            }
        }
        else if (RotatedPages.Contains(currentPage_) && !doc_.PrintController.IsPreview)
        {
            Bitmap pageImage = new Bitmap(PageBounds(e).Width, PageBounds(e).Height); // libgdiplus can't RotateFlip the PArgb bitmap made from a Graphics
            pageImage.SetResolution(100f, 100f);
            // The full page is rendered into the bitmap, turned 180 degrees and drawn back onto
            // the printer page.
            var subGraph = Graphics.FromImage(pageImage);
            subGraph.PageUnit = GraphicsUnit.Inch;
            subGraph.Clear(Color.White);
            PrintPage(e, subGraph);
            pageImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
            // Pixels divided by dpi give inches, the printer graphics' page unit: 850 pixels at
            // 100 dpi is 8.5 inches.
            RectangleF rect = new RectangleF(0, 0, pageImage.Width / pageImage.HorizontalResolution, pageImage.Height / pageImage.VerticalResolution);
            e.Graphics.DrawImage(pageImage, rect); // libgdiplus shrinks a pixel source rectangle on a printer page
            e.Graphics.Flush();
            subGraph.Dispose();
            pageImage.Dispose();
        }
        else
        {
            PrintPage(e);
        }
        // HasMorePages was just set through PrintPage, so this runs after the last page; one page
        // is saved as prefix.jpg, several as prefix_page_1.jpg, prefix_page_2.jpg and so on.
        if (!e.HasMorePages && PrintToImage && !doc_.PrintController.IsPreview)
        {
            if (images_.Count > 0)
            {
                for (int t = 0; t < images_.Count; t++)
                {
                    images_[t].Save(Path.Combine(ImageSavePath, ImagePrefixe + (images_.Count == 1 ? "" : "_page_"+(t+1)) + ".jpg"), System.Drawing.Imaging.ImageFormat.Jpeg);
                }
            }

        }
    }
    /// <summary>
    /// Spacing in inches for the standard header: a quarter of it between address lines, all of it
    /// below the company name.
    /// </summary>
    float dy = 0.2f;
    protected RectangleF page = new RectangleF();

    public SizeF GetSize(PrintPageEventArgs e, string text, string style) {
        var line = new LineString(text, style);
        var sf = new StringFormat();
        return GraphicsText.MeasureString(e.Graphics, line.Text, line.Font, new PointF(), sf);
    }

    public bool ExternalExport = false;

    virtual public void PrintString(PrintPageEventArgs e, string text, string style, RectangleF rect, ref SizeF size) {
        PrintString(e, text, style, rect, ref size, false);
    }

    /// <summary>
    /// Centers the box and text in rect: with rect width 4 and a combined width of 1, drawing
    /// starts 1.5 in from rect.Left.
    /// </summary>
    public void PrintCentralCheckBox(PrintPageEventArgs e, bool check, string text, string style, RectangleF rect, ref RectangleF realRect, bool onlySize, Pen pen) {
        string s = style + ";fontStyle:bold";
        SizeF sz1 = GetSize(e, "X", s);
        SizeF sz2 = GetSize(e, text, style);
        realRect.Size = new SizeF(sz1.Width + sz2.Width, sz2.Height);
        float x = rect.Left + (rect.Width - realRect.Width) / 2;
        PrintCheckBox(e, x, check, text, style, rect, ref realRect, onlySize, pen);
    }

    /// <summary>
    /// The box glyph is measured bold; realRect gets glyph plus text width and the text height, and
    /// with onlySize nothing is drawn. A checked box draws a bold V framed by a square as tall as
    /// the glyph, an unchecked one an underscore; text starts one glyph height right of x.
    /// </summary>
    public void PrintCheckBox(PrintPageEventArgs e, float x, bool check, string text, string style, RectangleF rect, ref RectangleF realRect, bool onlySize, Pen pen) {
        string s = style + ";fontStyle:bold";
        SizeF sz1 = GetSize(e, "V", s);
        SizeF sz2 = GetSize(e, text, style);
        realRect.Size = new SizeF(sz1.Width + sz2.Width, sz2.Height);
        if (!onlySize) {
            string ch = check ? "V" : "_";
            SizeF tsz = new SizeF();
            PrintString(e, ch, check ? s : style, new RectangleF(x, rect.Y, sz1.Width, sz1.Height), ref tsz);
            if (check) {
                e.Graphics.DrawRectangle(pen, x, rect.Y, sz1.Height, sz1.Height);
            }
            PrintString(e, text, style, new RectangleF(x + sz1.Height, rect.Y, rect.Width, rect.Height), ref tsz);
        }
    }

    public void PrintNearCheckBox(PrintPageEventArgs e, bool check, string text, string style, RectangleF rect, ref RectangleF realRect, bool onlySize, Pen pen) {
        PrintCheckBox(e, rect.Left, check, text, style, rect, ref realRect, onlySize, pen);
    }
  
    /// <summary>
    /// The align key accepts far, near or center, and other values keep the default near alignment.
    /// size always gets the size measured within rect, and drawing is skipped when onlysize is
    /// true, so callers can measure with the same wrapping.
    /// </summary>
    virtual public void PrintString(PrintPageEventArgs e, string text, string style, RectangleF rect, ref SizeF size, bool onlysize) {
        var line = new LineString(text, style);
        var sf = new StringFormat();
        if (line.Has("align")) {
            switch (line.getString("align")) {
                case "far":
                    sf.Alignment = StringAlignment.Far;
                    break;
                case "near":
                    sf.Alignment = StringAlignment.Near;
                    break;
                case "center":
                    sf.Alignment = StringAlignment.Center;
                    break;
            }
        }
        PointF pos = new PointF(rect.X, rect.Y);
        size = GraphicsText.MeasureString(e.Graphics, line.Text, line.Font, rect.Size, sf);
        if (!onlysize) {
            GraphicsText.DrawString(e.Graphics, line.Text, line.Font, line.DrawBrush, rect, sf);
        }
    }

    virtual public void PrintPage(PrintPageEventArgs e) {
        return;
    }
    /// <summary>
    /// Lets subclass drawing target another Graphics such as a page bitmap: new event args wrap g
    /// with the original bounds, and HasMorePages is copied back so the document knows whether to
    /// continue.
    /// </summary>
    virtual public void PrintPage(PrintPageEventArgs e, Graphics g){
        var ge = new PrintPageEventArgs(g, e.MarginBounds, e.PageBounds, e.PageSettings);
        PrintPage(ge);
        e.HasMorePages = ge.HasMorePages;
    }

    public void AddStandartHeader(PrintPageEventArgs e, BaseElement main) {
        var headerRow = new RowElement();
        var headerCol1 = new ColumnElement();
        main.Add(headerRow);
        headerRow.Add(headerCol1);
        headerCol1.Add(Company.Name, SHStyle_Title);
        headerCol1.Add(string.Format("{0} {1}, {2} {3}", Company.Address, Company.City, Company.State, Company.Zip), SHStyle_Address);
        headerCol1.Add(string.Format("Phone: {0}, Fax: {1}", Company.Phone, Company.Fax), SHStyle_Address);
    }

    public void PrintPlainHeader(PrintPageEventArgs e, ref float y) {
        PrintPlainHeader(e, e.Graphics, ref y);
    }

    /// <summary>
    /// Lays the table out from 0.1 inch below y across the page width and returns in y the bottom
    /// of what was printed.
    /// </summary>
    public void PrintPlainHeader(PrintPageEventArgs e, Graphics gr, ref float y)
    {
        var header = new RepTable.Table();
        header.Location = new PointF(page.Left, y + .1f);
        header.Width = page.Width;
        header.margin = 0;
        RectangleF r = new RectangleF();
        PlainHeader(header);
        header.Print(gr, ref r);
        y = r.Bottom;
    }
    
    public void PlainHeader(RepTable.Table main) {
        PlainHeader(main, "fontName:Arial;fontSize:14;fontStyle:bold,italic", "fontName:Arial;fontSize:12;fontStyle:bold,italic");
    }

    /// <summary>
    /// Adds three centered rows to column 0: the upper-cased company name in st1, then address with
    /// city line and phone with fax in st2.
    /// </summary>
    public void PlainHeader(RepTable.Table main, string st1, string st2) {
        var address = Company.Address;
        var cityLine = string.Format("{0}, {1} {2}", Company.City, Company.State, Company.Zip);
        var phone = string.Format("Phone: {0}", Company.Phone);
        var fax = string.Format("Fax: {0}", Company.Fax);

        main.Add(0, Company.Name.ToUpper(), st1 + ";align:center");
        main.Add(0, address + " " + cityLine, st2 + ";align:center");
        main.Add(0, phone + " " + fax, st2 + ";align:center");
    }

    /// <summary>
    /// The four address lines form a right-aligned block as wide as the widest of them in Arial 14
    /// bold, 0.05 inch apart; the name fills the left up to 1.2 times that width from the right. y
    /// becomes the greater of the block bottom and the name bottom plus dy.
    /// </summary>
    public void PrintStandartHeader(PrintPageEventArgs e, ref float y) {
        SizeF size = new SizeF();
        string address = Company.Address;
        string cityLine = string.Format("{0}, {1} {2}", Company.City, Company.State, Company.Zip);
        string phone = string.Format("Phone: {0}", Company.Phone);
        string fax = string.Format("Fax: {0}", Company.Fax);
        string[] mass = new string[]{
            address,
            cityLine,
            phone,
            fax,
        };
        float ax = 0;
        for(int i = 0; i < 4; i++){
            SizeF sz = GetSize(e, mass[i], "fontFamily:Arial;fontSize:14;fontStyle:bold");
            if(sz.Width > ax) ax = sz.Width;
        }
        float yy = y;
        for(int i = 0; i < 4; i++){
            PrintString(e, mass[i], "fontFamily:Arial;fontSize:14;fontStyle:bold", new RectangleF(page.Width + page.Left - ax, yy, ax, page.Height), ref size);
            yy += size.Height + dy/4;
        }
        PrintString(e, Company.Name, SHStyle_Title, new RectangleF(page.Left, y, (float)(page.Width - ax * 1.2), page.Height), ref size);
        y = (yy > (size.Height + y + dy)) ? yy : size.Height + y + dy;
    }

    public void Preview() {
        preview_.WindowState = FormWindowState.Maximized;
        preview_.ShowDialog();
    }

  
    /// <summary>
    /// Draws four rules 0.1 inch above the page bottom, each a fifth of the page width and a
    /// quarter apart: on a 7.5 inch page, 1.5 inch lines start 0, 1.875, 3.75 and 5.625 inches from
    /// the left. The heading and a blank line print above them, y raised by the column's hinted
    /// height.
    /// </summary>
    public void PrintReviewFooter(PrintPageEventArgs e, string style, Pen pen, ref RectangleF rf) {
        var tb = new ColumnElement();
        tb.Add("INFORMATION  UPDATES / REVIEWS:" , style + ";align:center");
        tb.Add(" ");
        float cellWidth = page.Width / 5;
        float cellStep = page.Width / 4;
        float y = page.Top + page.Height - .1f;
        for (int k = 0; k < 4; k++) {
            e.Graphics.DrawLine(pen, page.Left + k * cellStep, y, page.Left + k * cellStep + cellWidth, y);
        }
        y -= tb.HintSize(e.Graphics, page.Size).Height; 
        tb.Print(e.Graphics, new RectangleF(page.Left, y, page.Width, page.Height - y), ref rf);
    }

    virtual public void Export() {
    }
}
