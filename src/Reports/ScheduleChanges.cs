/*
 * Prints a schedule-change sheet per client: the client's name, a line for the first visit, and a
 * 20-line table of schedule entries. The constructor chooses where clients come from: a single
 * given client, or the filter's selection when none was given. In interval mode PreloadData reads
 * the filter day and PrintPage skips schedules dated earlier. Each page handles one client and
 * asks for another while clients remain.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using RepTable;

namespace Reports
{
  public class ScheduleChanges : PrintReport
  {
    private Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();
    /// <summary>
    /// When true, the report lists only schedules dated on or after `from_`.
    /// </summary>
    private bool interval_ = false;
    /// <summary>
    /// Stays null unless interval mode is on; null means no date filter.
    /// </summary>
    private DTime from_ = null;

    Pen pen = new Pen(Brushes.Black, 0.01f);
    float dy = 0.2f;

    /// <summary>
    /// Index of the client printed on the current page.
    /// </summary>
    int currentClient = 0;
    int currentRecord = 0;

    string styleTitle = "fontFamily:Arial;fontSize:14;";
    string styleSimple = "fontFamily:Arial;fontSize:12";
    string styleData = "fontFamily:Arial;fontSize:12;fontStyle:bold";
    
    public ScheduleChanges(bool interval):base(interval ? "Schedule Changes (From Date)" : "Schedule Changes") 
    {
      interval_ = interval;
    }

    /// <summary>
    /// Prints only this client; PreloadData sees a non-empty list and leaves it unchanged.
    /// </summary>
    public ScheduleChanges(Client c)
    {
      clients_.Add(c);
    }
    
    public override bool PreloadData(System.Data.IDbConnection conn)
    {
      // Falls back to the filter's selection only when no client came through the constructor.
      if (clients_.Count == 0) clients_ = Filter.SelectedClients;
      if (interval_)
      {
        from_ = Filter.Day;
      }
      return true;
    }

    public override void PrintPage(PrintPageEventArgs e)
    {
      float y = page.Top;
      float dy1 = 0.25f;

      if (currentPage_ == 1)
      {
        currentClient = 0;
      }

      if (currentClient < clients_.Count)
      {
        Client c = clients_[currentClient];

        Table tl = new Table();
        tl.Location = new PointF(page.Left, y + 0.1f);
        tl.Width = page.Width;
        tl.margin = 0;

        RectangleF r = new RectangleF();

        tl.Add(0, " ", "");
        tl.Add(0, " ", "");
        tl.Add(0, " ", "");
        tl.Add(0, " ", "");
        tl.Add(0, " ", "");
        tl.Add(0, " ", "");
        
        tl.Add(0, "Schedule changes", styleTitle + ";align:center");
        tl.Add(0, " ", "");
        tl.Add(0, " ", "");

        Table t = tl.AddTable(0, 1, 1);
        t.Width = tl.Width * 0.8f;
        t.Add(0, 0, c.FullName, styleData);

        // Single blank cell with a bottom border, drawing a rule under the client's name at 80% of
        // the page width.
        t = tl.AddTable(0, 1, 1);
        t.Width = tl.Width;
        t.Add(0, 0, " ", "");
        t.Width = tl.Width * 0.8f;
        t.bottomBorderWidth = 0.01f;

        tl.Add(0, " ", "");

        t = tl.AddTable(0, 2, 1);
        t.Width = tl.Width * 0.8f;
        t.Add(0, 0, "First visit to ADHC was on", styleSimple);
        t.Add(1, 0, "      ", styleSimple);
        t.Columns[0].AdjustWidthByCell(0, e.Graphics);
        t.GetCell(1, 0).bottomBorderWidth = 0.01f;

        tl.Add(0, " ", "");
        tl.Add(0, " ", "");

        List<List<string>> datas = new List<List<string>>();
        // Header row; the " " in column 3 is never printed, because the header's "Frequency" cell
        // is later spanned across columns 2 and 3.
        datas.Add(new List<string>(new string[] { "", "Date", "Frequency", " ", "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" }));

        List<Common.DataItem> dataItems = c.Profile.GetItems(typeof(Client.Schedule));
        int i = 0;

        // Each schedule gives one numbered row: date, units per week, the " x Week" label, and one
        // plan value for each weekday from Sun to Sat.
        foreach (Client.Schedule s in c.Profile.GetItems(typeof(Client.Schedule)))
        {
          // In interval mode, schedules dated before the filter day are left out and do not use up
          // a row number.
          if (from_ != null && s.Date.Date < from_.Date)
          {
            continue;
          }
          if(s != null)
          {
            i++;

            List<string> dataRow = new List<string>();
            dataRow.Add(i.ToString());
            dataRow.AddRange(new string[] { DTime.ToMMddyyyy(s.Date, "/"), 
              s.UnitsPerWeek.ToString(), " x Week",
              s.WeekPlan(0), s.WeekPlan(1), s.WeekPlan(2), s.WeekPlan(3), s.WeekPlan(4), s.WeekPlan(5), s.WeekPlan(6) });
            datas.Add(dataRow);
          }
        }

        // Pads the table to 21 rows (header plus 20) with numbered blank rows; for example, 3
        // schedules add rows 4 to 20. With 20 or more schedules nothing is added.
        while (datas.Count < 21)
        {
          i++;
          List<string> dataRow = new List<string>();
          dataRow.Add(i.ToString());
          dataRow.AddRange(new string[] {
              " ", " ", " x Week",
              " ", " ", " ", " ", " ", " ", " " });
          datas.Add(dataRow);
        }

        t = tl.AddTable(0, 11, datas.Count);
        t.Width = tl.Width;
        t.outerBorderWidth = 0.01f;

        for (int row = 0; row < datas.Count; row++)
        {
          int col = 0;
          while (col < t.Columns.Count)
          {
            // Header column 3 gets no cell, so the span set below can cover it.
            if (row == 0 && col == 3)
            {
              col++;
              continue;
            }
            string style = styleSimple;
            if (row == 0)
            {
              style += ";align:center";
            }
            else if (row > 0 && col != 3 && col != 0)
            {
              style = styleData;
              if (col == 1)
              {
                style += ";fontStyle:bold;align:right";
              }
              else if (col == 2)
              {
                style += ";align:right";
              }
              else if (col > 3)
              {
                style += ";align:center";
              }
            }
            t.Add(col, row, datas[row][col], style);
            // Data rows give the units and " x Week" cells only a bottom border, so together they
            // read as one underlined field; every other cell is fully boxed.
            if (row > 0 && (col == 2 || col == 3))
            {
            t.GetCell(col, row).bottomBorderWidth = 0.01f;
            }
            else
            {
              t.GetCell(col, row).outerBorderWidth = 0.01f;
            }
            // Only the number, date, units and label columns are widened to fit their content.
            if (col == 1 || col == 3 || col == 0 || col == 2)
            {
              t.Columns[col].AdjustWidthByCell(row, e.Graphics);
            }
            col++;
          }
          t.Rows[row].Height = dy1;
        }

        // Lets "Frequency" cover both the units column and the " x Week" column.
        t.GetCell(2, 0).ColSpan = 2;

        tl.Print(e.Graphics, ref r);
      }

      // Same one-client-per-page stepping: another page is requested only while more than one
      // client remains from the current index.
      if (clients_.Count - currentClient > 1)
      {
        currentClient ++;
        e.HasMorePages = true;
      }
    }
  }
}
