/*
 * Prints a landscape list of the emergency room visits recorded for all clients between the
 * filter's from and to dates. PreloadData turns each visit into a row of name, date, hospital and
 * notes in records. PrintPage prints a titled, numbered table of those rows a page at a time, with
 * currentClient as the record cursor and the page number in the title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using RepTable;
using CMN = Common;
using System.Data;

namespace Reports
{
    public class EmergencyRoomReport : PrintReport
    {
        //-- params
        DateTime from;
        /// <summary>
        /// Both bounds are cut to midnight in PreloadData and passed to the visit query.
        /// </summary>
        DateTime to;

        //-- data
        List<List<string>> records = new List<List<string>>();
        

        // styles
        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        System.Drawing.Pen pen = new System.Drawing.Pen(Brushes.Black, 0.01f);

        // config
        int currentClient = 0;
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;

        public EmergencyRoomReport()
            : base("Emergency Room Report")
        {
            Landscape = true;
        }
        public override bool PreloadData(IDbConnection conn)
        {
            // init
            records.Clear();

            // dates
            from = Filter.DateFrom.Date;
            to = Filter.DateTo.Date;

            // get data
            foreach (Client client in Client.AllClients())
            {
                // Visits are read per client from its Storage within the range; a client with
                // several visits yields one record each, so the record count, not the client
                // count, drives paging.
                global::CMN.DBItem<Client.EmergencyRoom>.List_t ers = Client.EmergencyRoom.Get(client.Storage, from, to);
                if (ers.Count > 0)
                {
                    foreach (Client.EmergencyRoom er in ers)
                    {
                        List<string> values = new List<string>();
                        values.Add(client.FullName);
                        // The date is stored as text, already formatted month/day/year with "/".
                        values.Add(DTime.ToMMddyyyy(er.Date, "/"));
                        values.Add(er.Hospital);
                        values.Add(er.Notes);
                        records.Add(values);
                    }
                }
            }

            // Returns true even when no visits are found; that just yields an empty table.
            return true;
        }
        public override void PrintPage(PrintPageEventArgs e)
        {
            // table
            float top = page.Top;
            RepTable.Table t = new RepTable.Table();

            t.Location = new PointF(page.Left, top + 0.1f);
            t.Width = page.Width;
            t.margin = 0;

            RectangleF clip = new RectangleF();

            // title
            t.AddObjectRow(0, t.Rows.Count, new object[] { "Emergency Room Visits on " + DTime.IntervalText(from, to), styleBold,
                                                            "page " + currentPage_.ToString(), style}, e.Graphics);
            // The title is printed before the table so that clip's bottom gives the space left on
            // the page.
            t.Print(e.Graphics, ref clip);

            top = clip.Bottom;

            // content
            float height = page.Height - top;
            // currentClient counts records here; page 1 resets it.
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }
            // make sure we fit
            float c_height = 0.20f;
            // One c_height is reserved and each row takes two; 8.0 units left give (8.0 - 0.2) /
            // 0.2 / 2 = 19 rows, capped at the records left.
            int rows_fit = (int)((height - c_height) / c_height / 2f);
            if (rows_fit > records.Count - currentClient) rows_fit = records.Count - currentClient;

            // content header
            Table tcontent = t.AddTable(0, 2, rows_fit);
            tcontent.Width = t.Width;
            tcontent.Add(0, 0, "", styleBold);
            tcontent.Add(1, 0, "Name", styleBold);
            tcontent.Add(2, 0, "Date", styleBold);
            tcontent.Add(3, 0, "Hospital", styleBold);
            tcontent.Add(4, 0, "Notes", styleBold);
            tcontent.Rows[0].Height = 2 * c_height;
            // content details
            for (int col = 0; col < tcontent.Columns.Count; col++)
            {
                tcontent.GetCell(col, 0).outerBorderWidth = 0.01f;
                // The name column is left out of width fitting, both here and on each data row,
                // while the other columns are sized to their cells.
                if (col == 1) continue;
                tcontent.Columns[col].AdjustWidthByCell(0, e.Graphics);
            }
            for (int row = 0; row < rows_fit; row++)
            {
                List<string> values = records[currentClient + row];

                tcontent.Add(0, row + 1, (currentClient + row + 1).ToString(), style + ";align:center");
                tcontent.Add(1, row + 1, values[0], styleTitle + ";align:center");
                tcontent.Add(2, row + 1, values[1], styleTitle + ";align:center");
                tcontent.Add(3, row + 1, values[2], styleTitle + ";align:center");
                tcontent.Add(4, row + 1, values[3], styleTitle + ";align:center");
                tcontent.Rows[row + 1].Height = c_height * 2;

                for (int col = 0; col < tcontent.Columns.Count; col++)
                {
                    tcontent.GetCell(col, row + 1).outerBorderWidth = 0.01f;
                    if (col == 1) continue;
                    tcontent.Columns[col].AdjustWidthByCell(row + 1, e.Graphics);
                }
            }

            t.Print(e.Graphics, ref clip);

            // load more pages if needed
            if (records.Count - currentClient > rows_fit)
            {
                // The cursor advances by the rows just printed, and only when records remain after
                // them.
                currentClient += rows_fit;
                e.HasMorePages = true;
            }
        }
    }
}
