/*
 * Prints a consent-to-treatment form, one page per client chosen in the report filter. PreloadData
 * copies the filter's selected clients into `clients_` before printing starts. PrintPage then lays
 * out the form for the client at `currentClient` as nested `Table` rows and asks for another page
 * while clients remain. PrintBoldBeginText builds each paragraph that opens with a bold lead-in
 * and swaps the `%Company%` placeholder for `Company.Name`.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using RepTable;

namespace Reports
{
  public class ConsentTreatmentReport : PrintReport
  {   
    /// <summary>
    /// Clients to print, one per page, in the order the filter supplies them.
    /// </summary>
    private BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();
        
    string styleTitle = "fontSize:12;fontStyle:bold;align:center";
    string style = "fontSize:9";
    string styleBold = "fontSize:9;fontStyle:bold";
    string styleData = "fontSize:10;fontStyle:bold";
    string styleCheck = "fontSize:9;fontStyle:bold;align:right";

    Pen pen = new Pen(Brushes.Black, 0.01f);

    /// <summary>
    /// Index into `clients_` of the client printed on the current page; PrintPage moves it forward.
    /// </summary>
    int currentClient = 0;
    
    public ConsentTreatmentReport()
      : base("Consent Treatment ")
    {      
    }

    public override bool PreloadData(System.Data.IDbConnection conn)
    {
      // No database query runs here, so the `conn` argument is not used.
      clients_ = Filter.SelectedClients;
      return true;
    }
            
    public override void PrintPage(PrintPageEventArgs e)
    {
      float y = page.Top;

      Table tl = new Table();
      tl.Location = new PointF(page.Left, y + 0.1f);
      tl.Width = page.Width;
      tl.margin = 0;

      RectangleF r = new RectangleF();

      PlainHeader(tl);

      // Resets the position on the first page so that printing the report again starts from the
      // first client.
      if (currentPage_ == 1)
      {
        currentClient = 0;
      }

      // Exactly one client's form per page: the `HasMorePages` test below compares the clients
      // still left against this value.
      int PER_PAGE = 1;
      // With an empty client list the page gets only the header and printing stops after it.
      if (currentClient < clients_.Count)
      {
        Client c = clients_[currentClient];

        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);

        tl.AddObjectRow(0, tl.Rows.Count, new object[] {
          "CONSENT TO TREATMENT, EMERGENCY TREATMENT,\nRELEASE OF INFORMATION AND\nSTATEMENT TO PERMIT PAYMENT FOR EVNENIA SERVICES.",
          "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center" }, e.Graphics);

        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);

        PrintBoldBeginText("I", ", knowing that I am suffering from condition requiring EVNENIA Services encompassing routine medical and personal care services as may be ordered by my attending physician or by any other physician responsible for my medical care. I consent to treatment by authorized employees of %Company% and by those members of its Professional Staff who are assigned to my care.\n\n", tl, e.Graphics);
        PrintBoldBeginText("I", " authorize %Company% to obtain emergency medical treatment that might be required for me while %Company% staff is rendering services. In authorizing such treatment I agree to pay all costs related to the medical care, including the cost associated with emergency transportation. I understand that in case of emergency the person I designed as “Emergency Contacts” will be notified immediately.\n\n", tl, e.Graphics);
        PrintBoldBeginText("I", " hereby authorize %Company% the release of any medical records concerning my illness and/or treatment from hospitals, physicians, and other medical agencies or institutions.\n\n", tl, e.Graphics);
        PrintBoldBeginText("I DO  _______   DO NOT   ______", "  authorize %Company% the release of information, including, if applicable, to specific laboratory test of HIV Infection (Human Immunodeficiency Virus, the causative agent of AIDS) or the diagnosis of Acquired Immune Deficiency Syndrome (AIDS) or AIDS related conditions, all medical records or other information regarding my treatment, hospitalization, including psychosocial or psychiatric impairment, drug abuse and/or alcoholism or sickle cell anemia.\n\n", tl, e.Graphics);

        // Four columns by two rows: text label, underlined payer, text label, underlined policy
        // number; the second row spans all four columns with the certification sentence.
        Table tm = tl.AddTable(0, tl.Rows.Count, 4, 2);
        tm.Width = tl.Width;
        tm.Add(0, 0, "The payor source is   ", style);
        tm.Add(2, 0, "   and the policy # is   ", style);
        tm.Add(1, 0, "Medicaid", styleTitle + ";align:center");
        tm.Add(3, 0, c.Medicaid, styleTitle + ";align:center");
        tm.GetCell(1, 0).bottomBorderWidth = 0.01f;
        tm.GetCell(3, 0).bottomBorderWidth = 0.01f;
        // Shrinks the two label columns to fit their text, so the underlined value columns share
        // the remaining width.
        tm.Columns[0].AdjustWidthByCell(0, e.Graphics);
        tm.Columns[2].AdjustWidthByCell(0, e.Graphics);
        tm.Add(0, 1, "I certify that the information given by me in applying for payment is correct.\n\n", style);
        tm.GetCell(0, 1).ColSpan = 4;

        PrintBoldBeginText("I", " hereby authorize %Company% the release of all records required to act on this request and hereby request that payment of authorized medical benefits to be made on my behalf to %Company% I further agree to promptly pay %Company% any unpaid balance not covered by my insurance company or the third party payor. In the event that medical benefits are paid to myself for services rendered by %Company%, I agree to promptly forward all monies received to %Company%\n\n", tl, e.Graphics);
        PrintBoldBeginText("", "This consent form expires on   ________________________   (If no date is stated, this consent form will expire five years from date of signature). Client may revoke this consent at any time by giving %Company% written notification.\n\n\n", tl, e.Graphics);

        tl.AddObjectRow(0, tl.Rows.Count, new object[] {
          "This form has been fully explained to me and I certify that I understand its contents.\n\n\n", styleData }, e.Graphics);

        // Signature grid of five columns by four rows: columns 0, 2 and 4 hold underlined blanks
        // with their labels in the row below, and columns 1 and 3 are narrow gaps of one fifteenth
        // of the width each.
        tm = tl.AddTable(0, tl.Rows.Count, 5, 4);
        tm.Width = tl.Width;
        tm.Columns[1].Width = tl.Width / 15;
        tm.Columns[3].Width = tl.Width / 15;

        tm.Add(0, 0, c.FullName, styleData);
        tm.GetCell(0, 0).bottomBorderWidth = 0.01f;
        tm.Add(0, 1, "Client’s name:", styleBold);

        tm.Add(2, 0, " ", styleData);
        tm.GetCell(2, 0).bottomBorderWidth = 0.01f;
        tm.Add(2, 1, "Client’s signature:", styleBold);

        tm.Add(4, 0, " ", styleData);
        tm.GetCell(4, 0).bottomBorderWidth = 0.01f;
        tm.Add(4, 1, "Authorized Representative’s signature:", styleBold);
        // Widens column 4 to fit its longest label, "Authorized Representative's signature:".
        tm.Columns[4].AdjustWidthByCell(1, e.Graphics);

        string adminName = "";
        tm.Add(0, 2, adminName, styleData);
        tm.GetCell(0, 2).bottomBorderWidth = 0.01f;
        tm.Add(0, 3, "Administrator’s name:", styleBold);

        tm.Add(2, 2, " ", styleData);
        tm.GetCell(2, 2).bottomBorderWidth = 0.01f;
        tm.Add(2, 3, "Administrator’s signature:", styleBold);

        tm.Add(4, 2, " ", styleData);
        tm.GetCell(4, 2).bottomBorderWidth = 0.01f;
        tm.Add(4, 3, "Date:", styleBold);

        tl.Print(e.Graphics, ref r);
      }

      // Example with 3 clients: page 1 prints index 0 and 3-0>1 gives another page; page 2 prints
      // 1 and 3-1>1 gives another; page 3 prints 2 and 3-2=1 ends the job.
      if (clients_.Count - currentClient > PER_PAGE)
      {
        currentClient += PER_PAGE;
        e.HasMorePages = true;
      }
    }

    /// <summary>
    /// Adds two rows to `main`: the bold `begin` text with the start of `last` beside it, then the
    /// rest of `last` below at full width.
    /// </summary>
    private void PrintBoldBeginText(string begin, string last, Table main, Graphics g)
    {
      last = last.Replace("%Company%", Company.Name);

      // Measures `begin` as a single bold line; its width becomes the first column, and the rest
      // of the page width is left for the body text.
      SizeF ts = Text.OneLineSize(g, begin, styleBold);
      float w2 = ts.Width;
      float w = main.Width - w2;

      Text t = new Text(last, style);
      // Trim splits the text at width `w`; the returned remainder becomes the second row, with
      // leading spaces removed so it starts flush left.
      string tt = t.Trim(w, g).TrimStart(new char[] { ' ' });

      Table tl2 = main.AddObjectRow(0, main.Rows.Count, new object[] { begin, styleBold, t.Value, style}, g);
      
      tl2.Columns[0].Width = w2;
      tl2.Columns[1].Width = w;

      // Fixes the first row to one bold line's height, so only the first line of text appears
      // beside the lead-in.
      tl2.Rows[0].Height = ts.Height;

      tl2 = main.AddObjectRow(0, main.Rows.Count, new object[] { tt, style }, g);
      tl2.Columns[0].Width = main.Width;
      // The continuation row grows to fit its wrapped text.
      tl2.Rows[0].AdjustHeightByCell(0, g);
    }
  }
}
