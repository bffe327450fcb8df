/*
 * Prints a fixed-text letter, one page per client active on the filter day, with each client's
 * name and Medicaid number filled in. PreloadData loads the clients through
 * `Client.LoadActiveClients`. PrintPage builds the letter for the client at `currentClient` and
 * requests further pages until every client has been printed.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using RepTable;

namespace Reports
{
  public class PeggyLetter : PrintReport
  {
    /// <summary>
    /// Day, with the time part removed, that decides which clients count as active.
    /// </summary>
    private DateTime		dt_;

    private BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();

    string styleTitle = "fontSize:14;fontStyle:bold;align:center";
    string style = "fontSize:12";
    string styleBold = "fontSize:12;fontStyle:bold";
    string styleData = "fontSize:12;fontStyle:bold";
    string styleCheck = "fontSize:12;fontStyle:bold;align:right";

    Pen pen = new Pen(Brushes.Black, 0.01f);

    /// <summary>
    /// Index of the client printed on the current page; it resets on page 1.
    /// </summary>
    int currentClient = 0;

    public PeggyLetter()
      : base("Peggy Letter")
    {
    }

    public override bool PreloadData(System.Data.IDbConnection conn)
    {
      // Clears the list first so a second run does not keep clients from an earlier load.
      clients_.Clear();

      dt_ = Filter.Day.Date;

      Client.LoadActiveClients(dt_, conn, clients_);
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

      if (currentPage_ == 1)
      {
        currentClient = 0;
      }
            
      // One letter per client; the check at the end of the method advances by this step.
      int PER_PAGE = 1;
      if (currentClient < clients_.Count)
      {
        Client c = clients_[currentClient];

        tl.Add(0, " ", styleData);
        
        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);

        tl.Add(0, "From: Mara Velden, Director", style);
       
        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);
                
        tl.Add(0, " ", styleData);

        tl.Add(0, " ", styleData);

        // Values come in text/style pairs, giving seven cells; cells 1 and 5 (name and Medicaid
        // number) are then underlined.
        Table tm = tl.AddObjectRow(0, tl.Rows.Count, new object[] {
          "Client’s name: ", style, c.FullName, styleBold,
          " ", "-", " ", "-", "Medicaid # ", style, c.Medicaid, styleBold,
          " ", "-" }, e.Graphics);
        // Fits every column to its row-0 content, so the underlines match the width of the values.
        tm.AdjustAllColumns(0, e.Graphics);
        tm.GetCell(1, 0).bottomBorderWidth = 0.01f;
        tm.GetCell(5, 0).bottomBorderWidth = 0.01f;


        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);

        tl.Add(0, " ", styleData);

        tl.Add(0, "MIF’s dates were sent to UniHealth SOURCE on 08/12/2009. ", style);

        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);        

        tl.Add(0, " ", styleData);
        tl.Add(0, " ", styleData);

        tl.Add(0, "Mara Velden", style);

        tl.Add(0, " ", styleData);

        tl.Add(0, "08/12/2009", style);

        tl.Print(e.Graphics, ref r);
      }

      // For N clients this gives N pages; the last page is the one where exactly one client was
      // left before it printed.
      if (clients_.Count - currentClient > PER_PAGE)
      {
        currentClient += PER_PAGE;
        e.HasMorePages = true;
      }
    }

    private void PrintBoldBeginText(string begin, string last, Table main, Graphics g)
    {
      last = last.Replace("%Company%", Company.Name);

      SizeF ts = Text.OneLineSize(g, begin, styleBold);
      float w2 = ts.Width;
      float w = main.Width - w2;

      Text t = new Text(last, style);
      string tt = t.Trim(w, g).TrimStart(new char[] { ' ' });

      Table tl2 = main.AddObjectRow(0, main.Rows.Count, new object[] { begin, styleBold, t.Value, style }, g);

      tl2.Columns[0].Width = w2;
      tl2.Columns[1].Width = w;

      tl2.Rows[0].Height = ts.Height;

      tl2 = main.AddObjectRow(0, main.Rows.Count, new object[] { tt, style }, g);
      tl2.Columns[0].Width = main.Width;
      tl2.Rows[0].AdjustHeightByCell(0, g);
    }
  }
}
