/*
 * Prints community care notification forms, one page per letter, by drawing text and checkboxes
 * through the PrintReport base helpers. PrintPage walks ccnfList_ with the index current, skips
 * letters whose CCNF is null, and lays out the 17 numbered items from top to bottom. It sets
 * HasMorePages while another printable letter remains. All drawing shares the vertical cursor y:
 * each row is placed at the current y through Rec, then y grows by a measured height plus the gap
 * dy, so rows must be drawn in order. BeforeEndPrint then logs a print record for each letter in
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace Reports
{
  public class CCNFReport: PrintReport
  {
    private static string title = "COMMUNITY  CARE  NOTIFICATION  (CCNF),  FORM 6500";

    /// <summary>
    /// Built on first access and shared by every instance; index k holds the caption of numbered
    /// item k+1, so Titles[0] is item 1 and Titles[16] is item 17.
    /// </summary>
    private static List<string> titles_ = null;
    private static List<string> Titles
    {
      get 
      {
        if (titles_ == null)
        {
          titles_ = new List<string>();
          titles_.Add("1. Check the appropriate box to indicate the reason for sending the CCNF: ");
          titles_.Add("2. To:  ");
          titles_.Add("3. From:  ");
          titles_.Add("4. Client Name: ");
          titles_.Add("5. Client Addres: ");
          titles_.Add("6. Date provider completed initial evaluation of client: ");
          titles_.Add("7. Services accepted?  ");
          titles_.Add("8. Client Status Change: ");
          titles_.Add("9. Effective Date of Change: ");
          titles_.Add("10. Discharge (briefly describe actions leading up to need need for discharge process): ");
          titles_.Add("11. Discharge (30-day) Letter Sent:");
          titles_.Add("12. Are services continuing through 30-day notice?  ");
          titles_.Add("13. If complaint or concern, be specific:");
          titles_.Add("14. Comments:");
          titles_.Add("15. Sender Signature:");
          titles_.Add("16. Recipient Signature:");
          titles_.Add("17. Response: ");
        }
        return titles_; 
      }
    }

    /// <summary>
    /// Letters in print order; current indexes the one whose form is being drawn, and it persists
    /// between PrintPage calls so that each call prints the next letter.
    /// </summary>
    private Sql.BaseObject<Letter>.List_t ccnfList_ = new Sql.BaseObject<Letter>.List_t();
    private int current = 0;

    public CCNFReport(Letter ccnf)
    {
      ccnfList_.Add(ccnf);
    }
    public CCNFReport(Sql.BaseObject<Letter>.List_t ccnf)
    {
      // The list constructor lets one print job produce several forms, one page each.
      ccnfList_.AddRange(ccnf);
    }
    
    /// <summary>
    /// Yields null once current runs past the list, and also when the letter's CCNF is null;
    /// PrintPage relies on both cases to skip entries and to stop.
    /// </summary>
    private CCNF CurrentCCNF
    {
      get
      {
        return current < ccnfList_.Count ? ccnfList_[current].CCNF : null;
      }
    }

    /// <summary>
    /// Records every letter in ccnfList_, including those skipped for having no CCNF; a null letter
    /// is recorded with id 0.
    /// </summary>
    public override void BeforeEndPrint()
    {
      foreach (Letter letter in ccnfList_)
      {
        AddPrintRecord("CCNF", letter == null ? 0 : letter.Id);
      }
    }

    /// <summary>
    /// One thin pen is shared by all checkbox outlines and signature lines.
    /// </summary>
    private Pen pen = new Pen(Brushes.Black, 0.01f);
    
    private string styleCenter10 = "fonSize:10;align:center";
    private string styleCenterBold10 = "fonSize:10;align:center;fontStyle:bold";
    private string style10 = "fonSize:10;";
    private string style10Bold = "fonSize:10;fontStyle:bold";
    private string style11Bold = "fonSize:11;fontStyle:bold";
    /// <summary>
    /// Builds a column rectangle at the shared cursor y with the full page height, so text may grow
    /// downward; callers then advance y by the measured size.
    /// </summary>
    RectangleF Rec(float x, float width)
    {
      return new RectangleF(x, y, width, page.Height);
    }

    private float y = 0;
    /// <summary>
    /// Vertical gap added after every row; some sections add 2 * dy to set them apart.
    /// </summary>
    private float dy = 0.2f;

    public void PrintTitle(PrintPageEventArgs e, string text)
    {
      SizeF size;
      PrintString(e, text, 
                  "fonSize:14;fontStyle:bold;y:0;align:center",
                  Rec(page.Left, page.Width), out size);
      // y advances by the measured title height so the next row starts below it.
      y += size.Height + dy;
    }

    public void PrintChapter(PrintPageEventArgs e, string text)
    {
      SizeF size;
      PrintString(e, text,
                  style10,
                  Rec(page.Left, page.Width), out size);
      y += size.Height + dy;
    }

    /// <summary>
    /// Splits the width into five equal columns and checks the column whose 1-based index equals
    /// the boxed uint in "type". For example, type 3 checks column i = 2, drawn at page.Left + 2 *
    /// page.Width / 5.
    /// </summary>
    public void PrintTypes(PrintPageEventArgs e)
    {
      float dx = page.Width / 5;
      RectangleF rec = new RectangleF();
      for (int i = 0; i < 5; i++)
      {
        // The double cast first unboxes, which needs the stored object to be a uint; it then
        // converts to int for the comparison.
        PrintCentralCheckBox(e, (int)(uint)CurrentCCNF["type"] == i + 1, " " + CCNF.TypeNames[i],
               style10, Rec(page.Left + i * dx, dx), out rec, false, pen);
      }
      // rec comes from the last column; all five share one style, so its height stands for the
      // row.
      y += rec.Height + dy;
    }

    /// <summary>
    /// Uses a nine-column grid: "Service Type" fills columns 0–1, and service i (1..7) sits in
    /// column i + 1. For example, serviceType 4 checks "HDM" at page.Left + 5 * dx.
    /// </summary>
    public void PrintServices(PrintPageEventArgs e)
    {
      float dx = page.Width / 9;
      RectangleF rec1 = new RectangleF(page.Left, y, 2* dx, page.Height);
      RectangleF rec = new RectangleF();
      SizeF size;
      string serviceNames = "EVNENIA,ALS,ERS,HDM,HDS,PSS,EPS";
      string[] ss = serviceNames.Split(',');
      PrintString(e, "Service Type", style10, rec1, out size);
      for (int i = 1; i <= 7; i++)
      {
        RectangleF recCh = new RectangleF(page.Left + (i + 1) * dx, y, dx, page.Height);
        PrintCentralCheckBox(e, (int)(uint)CurrentCCNF["serviceType"] == i, " " + ss[i - 1],
               style10, recCh, out rec, false, pen);
      }
      y += rec.Height + dy;
    }

    /// <summary>
    /// Uses an eight-column grid across three rows: label in columns 0–1, Yes/No boxes in column 2,
    /// sub-label in columns 3–4 and value in columns 5–7.
    /// </summary>
    public void PrintInitial(PrintPageEventArgs e)
    {
      float dx = page.Width / 8;
      RectangleF rec = new RectangleF(page.Left, y, 2 * dx, page.Height);
      SizeF size;
      RectangleF rec1;
      CCNF ccnf = CurrentCCNF;
      if (ccnf == null) return;

      PrintString(e, "Service offered?", style10, rec, out size);
      rec = new RectangleF(page.Left + 2 * dx, y, dx, page.Height);
      object o = ccnf["i_offered"];
      // "No" is checked unless i_offered holds exactly 1, so a null or any other value counts as
      // not offered; the later "Yes" box uses the exact opposite test, so exactly one of the two
      // is checked.
      PrintCentralCheckBox(e, o == null || (uint)o != 1, " No",
             style10, rec, out rec1, false, pen);

      rec = new RectangleF(page.Left + 3 * dx, y, 2 * dx, page.Height);
      PrintString(e, "Reason:", style10, rec, out size);
      rec = new RectangleF(page.Left + 5 * dx, y, 3 * dx, page.Height);
      PrintString(e, string.Format("{0}", ccnf["i_no_reason"]),
                  style11Bold, rec, out size);

      // The row advances by the height of the reason text, so a wrapped reason pushes the next row
      // down.
      y += size.Height + dy;

      rec = new RectangleF(page.Left + 2 * dx, y, dx, page.Height);
      PrintCentralCheckBox(e, o != null && (uint)o == 1, " Yes",
             style10, rec, out rec1, false, pen);

      rec = new RectangleF(page.Left + 3 * dx, y, 2 * dx, page.Height);
      PrintString(e, "Date services initiated:", style10, rec, out size);
      rec = new RectangleF(page.Left + 5 * dx, y, 3 * dx, page.Height);
      DTime date = ccnf["i_yes_date"] as DTime;
      string s = date == null ? "" : date.Date.ToString("MM/dd/yyyy");
      PrintString(e, s, style11Bold, rec, out size);

      y += size.Height + dy;

      rec = new RectangleF(page.Left + 3 * dx, y, 2 * dx, page.Height);
      PrintString(e, "Frequency / Units:", style10, rec, out size);
      rec = new RectangleF(page.Left + 5 * dx, y, 3 * dx, page.Height);
      PrintString(e, string.Format("{0}", ccnf["i_yes_units"]),
                  style11Bold, rec, out size);

      // Doubled gap separates this block from the next section.
      y += size.Height + 2 * dy;
    }

    /// <summary>
    /// Lays out the nine change checkboxes CCheck(0..8) in pairs, each half a page wide, with the
    /// right column indented by page.Width / 8. Index 2 stands alone, shifted to page.Width / 2 +
    /// page.Width / 5. The explanation and the effective date follow.
    /// </summary>
    public void PrintChange(PrintPageEventArgs e)
    {
      SizeF size;
      RectangleF rec1;
      CCNF ccnf = CurrentCCNF;
      if (ccnf == null) return;

      RectangleF rec = new RectangleF(page.Left, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 8,
                    ccnf.CCheck(0), CCNF.CheckTitles[0],
               style10, rec, out rec1, false, pen);

      rec = new RectangleF(page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8,
                    ccnf.CCheck(1), CCNF.CheckTitles[1],
        style10, rec, out rec1, false, pen);

      // Both boxes of a row share one style, so the height of the second box sets the step for the
      // row.
      y += rec1.Height + dy;

      rec = new RectangleF(page.Left + page.Width / 2 + page.Width / 5, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 5,
                    ccnf.CCheck(2), CCNF.CheckTitles[2],
        style10, rec, out rec1, false, pen);

      y += rec1.Height + dy;

      rec = new RectangleF(page.Left + page.Width / 8, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 8,
                    ccnf.CCheck(3), CCNF.CheckTitles[3],
               style10, rec, out rec1, false, pen);

      rec = new RectangleF(page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8,
                    ccnf.CCheck(4), CCNF.CheckTitles[4],
        style10, rec, out rec1, false, pen);

      y += rec1.Height + dy;

      rec = new RectangleF(page.Left + page.Width / 8, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 8,
                    ccnf.CCheck(5), CCNF.CheckTitles[5],
               style10, rec, out rec1, false, pen);

      rec = new RectangleF(page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8,
                    ccnf.CCheck(6), CCNF.CheckTitles[6],
        style10, rec, out rec1, false, pen);

      y += rec1.Height + dy;

      rec = new RectangleF(page.Left + page.Width / 8, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 8,
                    ccnf.CCheck(7), CCNF.CheckTitles[7],
               style10, rec, out rec1, false, pen);

      rec = new RectangleF(page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
      PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8,
                    ccnf.CCheck(8), CCNF.CheckTitles[8],
        style10, rec, out rec1, false, pen);

      y += rec1.Height + dy;

      rec = new RectangleF(page.Left, y, page.Width, page.Height);
      PrintString(e, "EXPLANATION:", style10, rec, out size, false);
      // The value starts right after the measured label width and takes the rest of the line.
      rec = new RectangleF(page.Left + size.Width, y, page.Width - size.Width, page.Height);
      PrintString(e, string.Format("{0}", ccnf["c_text"]),
                  style11Bold, rec, out size, false);

      y += size.Height + dy;

      rec = new RectangleF(page.Left, y, page.Width / 2, page.Height);
      // "align:far" pushes the label against the middle of the page, so it meets the date printed
      // in the right half.
      PrintString(e, "Effective Date of Change:", style10 + ";align:far", rec, out size, false);

      rec = new RectangleF(page.Left + page.Width / 2, y, page.Width / 2, page.Height);
      DTime date = ccnf["c_date"] as DTime;
      PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"),
                  style11Bold, rec, out size, false);
      y += size.Height + dy;
    }

    public override void PrintPage(PrintPageEventArgs e)
    {
      // current is reset whenever currentPage_ is 1, so a new print run of the same object starts
      // again from the first letter.
      if (currentPage_ == 1) current = 0;
      while (current < ccnfList_.Count && CurrentCCNF == null) current++;
      
      // If no letter with a CCNF remains, nothing is drawn and HasMorePages stays unset, which
      // ends the job.
      if (current < ccnfList_.Count)
      {
        SizeF size;
        float right = page.Left + page.Width;
        y = page.Top;

        PrintTitle(e, title);
        PrintChapter(e, Titles[0]);
        PrintTypes(e);

        // Items 2–5 share a grid of fifths: caption in the first fifth, value in the next two, a
        // secondary label in the fourth and its value in the fifth. With a page width of 750 these
        // start at 0, 150, 450 and 600 from page.Left.
        PrintString(e, Titles[1],
                           style10,
                           Rec(page.Left, page.Width / 5), out size);
        PrintString(e, string.Format("{0}", CurrentCCNF["sTo"]),
            style10Bold, Rec(page.Left + page.Width / 5, 2 * page.Width / 5), out size);
        PrintString(e, "Date:", style10, Rec(page.Left + page.Width * 3 / 5, page.Width / 5), out size);
        DTime date = CurrentCCNF["date"] as DTime;
        PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"),
          style10Bold, Rec(page.Left + page.Width * 4 / 5, page.Width / 5), out size);

        y += size.Height + dy;

        PrintString(e, Titles[2],
                           style10,
                           Rec(page.Left, page.Width / 5), out size);
        PrintString(e, string.Format("{0}", CurrentCCNF["sFrom"]),
            style10Bold, Rec(page.Left + page.Width / 5, 2 * page.Width / 5), out size);
        PrintString(e, "Telephone:", style10, Rec(page.Left + page.Width * 3 / 5, page.Width / 5), out size);
        // The sender telephone comes from Company.Phone, not from the form data.
        PrintString(e, Company.Phone,
          style10Bold, Rec(page.Left + page.Width * 4 / 5, page.Width / 5), out size);

        y += size.Height + dy;

        PrintString(e, Titles[3],
                           style10,
                           Rec(page.Left, page.Width / 5), out size);
        PrintString(e, string.Format("{0}", CurrentCCNF["clientName"]),
            style10Bold, Rec(page.Left + page.Width / 5, 2 * page.Width / 5), out size);
        PrintString(e, "Telephone:", style10, Rec(page.Left + page.Width * 3 / 5, page.Width / 5), out size);
        PrintString(e, string.Format("{0}", CurrentCCNF["clientPhone"]),
          style10Bold, Rec(page.Left + page.Width * 4 / 5, page.Width / 5), out size);

        y += size.Height + dy;

        PrintString(e, Titles[4],
                           style10,
                           Rec(page.Left, page.Width / 5), out size);
        PrintString(e, string.Format("{0}", CurrentCCNF["clientAddress"]),
            style10Bold, Rec(page.Left + page.Width / 5, 2 * page.Width / 5), out size);
        PrintString(e, "App/Room #:", style10, Rec(page.Left + page.Width * 3 / 5, page.Width / 5), out size);
        PrintString(e, string.Format("{0}", CurrentCCNF["room"]),
          style10Bold, Rec(page.Left + page.Width * 4 / 5, page.Width / 5), out size);

        y += size.Height + dy;

        // The address line uses fifteen equal steps; the offsets 1 + 1 + 3 + 2 + 2 + 3 + 3 add up
        // to 15, so the county value ends at the right edge, right.
        float delta = page.Width / 15;
        float x = page.Left + delta;

        PrintString(e, "City", style10, Rec(x, delta), out size);

        x += delta;
        PrintString(e, string.Format("{0} {1}", CurrentCCNF["city"], CurrentCCNF["state"]),
          style10Bold, Rec(x, 3*delta), out size);

        x += 3*delta;
        PrintString(e, "Zip code:", style10, Rec(x, 2 * delta), out size);

        x += 2 * delta;
        PrintString(e, string.Format("{0}", CurrentCCNF["zip"]),
          style10Bold, Rec(x,2* delta), out size);

        x += 2*delta;
        PrintString(e, "County:", style10, Rec(x, 3*delta), out size);

        x += 3*delta;
        PrintString(e, string.Format("{0}", CurrentCCNF["county"]),
          style10Bold, Rec(x, 3*delta), out size);

        y += size.Height + dy;

        x = page.Left;
        RectangleF rec1;
        // object.Equals with 1u is true only when the field holds a boxed uint 1, so a null or a
        // value of another type leaves the box empty.
        PrintCheckBox(e, x, Equals(CurrentCCNF["newAddress"], 1u), "Check if new address",
                      style10, Rec(x, delta*15), out rec1, false, pen);

        y += rec1.Height + dy;

        x = page.Left;
        PrintString(e, Titles[5], style10, Rec(x, delta * 15), out size);
        x += size.Width;
        date = CurrentCCNF["i_date"] as DTime;
        PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"),
          style10Bold, Rec(x, right - x), out size);
        x += size.Width;
        // y1 marks the top of item 6 and maxx tracks the farthest x reached by the dates of items
        // 6 and 7, so the Frequency/Units block can be placed to their right.
        float y1 = y, maxx = x, height = 0;

        y += size.Height + dy;

        x = page.Left;
        // delta * 15 / 4 is a quarter of the page width; the Yes and No boxes below both start
        // there, stacked one above the other.
        PrintString(e, Titles[6], style10, Rec(x, delta * 15/4), out size);
        x += delta * 15 / 4;
        PrintCheckBox(e, x, Equals(CurrentCCNF["i_accepted"], 1u), " Yes",
               style10, Rec(x, delta * 15), out rec1, false, pen);
        x += rec1.Width;
        PrintString(e, "Date service Began:", style10, Rec(x, delta * 15), out size);
        x += size.Width;
        date = CurrentCCNF["yes_date"] as DTime;
        PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"),
          style10Bold, Rec(x, right - x), out size);
        x += size.Width;
        if (maxx < x) maxx = x;

        y += size.Height + dy;
        x = page.Left + delta * 15/4;

        // i_accepted 1u checks Yes and 2u checks No; any other value leaves both empty.
        PrintCheckBox(e, x, Equals(CurrentCCNF["i_accepted"], 2u), " No",
               style10, Rec(x, delta * 15), out rec1, false, pen);
        x += rec1.Width;
        PrintString(e, "Reason:", style10, Rec(x, delta * 15), out size);
        x += size.Width;
        PrintString(e, string.Format("{0}", CurrentCCNF["no_reason"]),
          style10Bold, Rec(x, right - x), out size);

        // This is taken before y passes the No row, so the Frequency/Units block spans item 6 and
        // the Yes row only.
        height = y - y1;
        
        y += size.Height + 2*dy;
        // Explicit rectangles pinned at y1 put this block beside the rows already drawn, so the y
        // advance just made does not move it.
        PrintString(e, "Frequency/\nUnits",
          style10, new RectangleF(maxx, y1, delta *2, height), out size);
        PrintString(e, string.Format("{0}", CurrentCCNF["yes_units"]),
          style10Bold, new RectangleF(maxx + size.Width, y1, right - maxx - size.Width, height), out size);

        x = page.Left;
        PrintString(e, Titles[7], style10, Rec(x, delta * 15 / 4), out size);
        x += delta * 15 / 4;

        int n = 0;
        // Four rows of two boxes give CCheck indices 0..7; each box takes half of the width
        // between the caption column and right.
        for (int i = 0; i < 4; i++)
        {

          PrintCheckBox(e, x, CurrentCCNF.CCheck(n), CCNF.CheckTitles[n],
                 style10, Rec(x, (right - x)/2), out rec1, false, pen);
          n++;
          PrintCheckBox(e, x + (right-x) / 2, CurrentCCNF.CCheck(n), CCNF.CheckTitles[n],
                 style10, Rec(x + (right - x) / 2, (right - x) / 2), out rec1, false, pen);
          n++;

          // The row advances by the height of the right-hand box, which uses the same style as the
          // left one.
          y += rec1.Height + dy;
        }
        y += dy;

        date = CurrentCCNF["c_date"] as DTime;

        x = page.Left;
        PrintString(e, Titles[8], style10, Rec(x, delta * 15), out size);
        x += size.Width;
        PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"),
          style10Bold, Rec(x, delta * 15 - x), out size);

        y += size.Height + dy;

        PrintChapter(e, Titles[9]);

        x = page.Left;
        PrintString(e, string.Format("{0}", CurrentCCNF["d_text"]),
          style10Bold, Rec(x, delta * 15 - x), out size);

        y += size.Height + dy;

        x = page.Left;
        PrintString(e, Titles[10], style10, Rec(x, delta * 15), out size);
        x += size.Width;
        date = CurrentCCNF["d_sent"] as DTime;
        // The sent date is limited to the space before delta * 15 / 2; the actual discharge date
        // follows one delta after it.
        PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"),
          style10Bold, Rec(x, delta * 15/2 - x), out size);
        x += size.Width + delta;
        PrintString(e, "Actual Discharge Date:", style10, Rec(x, delta * 15 - x), out size);
        x += size.Width;
        date = CurrentCCNF["d_date"] as DTime;
        PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"),
          style10Bold, Rec(x, delta * 15 - x), out size);

        y += size.Height + dy;

        x = page.Left;
        PrintString(e, Titles[11], style10, Rec(x, delta * 15), out size);
        x += size.Width + delta;
        // ask12 1u checks Yes and 0u checks No, so a null field leaves both boxes empty.
        PrintCheckBox(e, x, Equals(CurrentCCNF["ask12"], 1u), " Yes",
               style10, Rec(x, 2*delta), out rec1, false, pen);
        x += 2*delta;
        PrintCheckBox(e, x, Equals(CurrentCCNF["ask12"], 0u), " No",
               style10, Rec(x, 2 * delta), out rec1, false, pen);

        // The step uses the caption size because the checkbox rectangles are not measured here.
        y += size.Height + dy;
        // The Explain line is indented by one delta under item 12.
        x = page.Left + delta;
        PrintString(e, "Explain:", style10, Rec(x, delta * 15), out size);
        x += size.Width;
        PrintString(e, string.Format("{0}", CurrentCCNF["reason12"]),
          style10Bold, Rec(x, delta * 15 - x), out size);

        y += size.Height + dy;

        x = page.Left;
        PrintString(e, Titles[12], style10, Rec(x, delta * 15), out size);
        x += size.Width;
        PrintString(e, string.Format("{0}", CurrentCCNF["cc_text"]),
          style10Bold, Rec(x, delta * 15 - x), out size);
        
        y += size.Height + dy;

        x = page.Left;
        PrintString(e, Titles[13], style10, Rec(x, delta * 15), out size);
        x += size.Width;
        PrintString(e, string.Format("{0}", CurrentCCNF["comment"]),
          style10Bold, Rec(x, delta * 15 - x), out size);

        y += size.Height + dy;

        x = page.Left;
        PrintString(e, Titles[14], style10, Rec(x, delta*15), out size);
        x += size.Width;
        string ss = "Title: Director";
        // "Title: Director" is measured first so the signature underline can stop just before it;
        // the title is then drawn flush against delta * 15.
        SizeF size1 = GetSize(e, ss, style10);
        // The line is drawn at y + size.Height, the bottom of the caption text, so it reads as an
        // underline after the caption.
        e.Graphics.DrawLine(pen, x, y + size.Height, delta * 15 - size1.Width, y + size.Height);
        PrintString(e, ss, style10, Rec(delta * 15 - size1.Width, size1.Width), out size);

        y += size.Height + dy;

        x = page.Left;
        PrintString(e, Titles[15], style10, Rec(x, delta * 15), out size);
        x += size.Width;
        // Reusing size1.Width makes the recipient line end at the same x as the sender line, even
        // though no title is printed here.
        e.Graphics.DrawLine(pen, x, y + size.Height, delta * 15 - size1.Width, y + size.Height);

        y += size.Height + dy;

        PrintChapter(e, Titles[16]);

        x = page.Left;
        PrintString(e, "Case Manager's Name:", style10, Rec(x, delta * 15), out size);
        x += size.Width;
        PrintString(e, string.Format("{0}", CurrentCCNF["casemanager"]),
          style10Bold, Rec(x, delta * 15 - x), out size);

        // Moves to the next letter that has a CCNF, so the next PrintPage call starts on it;
        // HasMorePages is set only when such a letter exists.
        current++;
        while (current < ccnfList_.Count && CurrentCCNF == null) current++;

        if (current < ccnfList_.Count)
        {
          e.HasMorePages = true;
        }
      }
    }

    // PrintReport's helpers take ref: these take the calls above, that pass out
    void PrintString(PrintPageEventArgs e, string text, string style, RectangleF rect, out SizeF size) { size = new SizeF(); PrintString(e, text, style, rect, ref size); }
    void PrintString(PrintPageEventArgs e, string text, string style, RectangleF rect, out SizeF size, bool onlysize) { size = new SizeF(); PrintString(e, text, style, rect, ref size, onlysize); }
    /// <summary>
    /// realRect returns the drawn box and label bounds; callers use its Width to move x and its
    /// Height to move y.
    /// </summary>
    void PrintCheckBox(PrintPageEventArgs e, float x, bool check, string text, string style, RectangleF rect, out RectangleF realRect, bool onlySize, Pen pen) { realRect = new RectangleF(); PrintCheckBox(e, x, check, text, style, rect, ref realRect, onlySize, pen); }
    void PrintCentralCheckBox(PrintPageEventArgs e, bool check, string text, string style, RectangleF rect, out RectangleF realRect, bool onlySize, Pen pen) { realRect = new RectangleF(); PrintCentralCheckBox(e, check, text, style, rect, ref realRect, onlySize, pen); }
  }
}
