/*
 * Prints, across pages, a numbered list of active clients whose allergies field is not blank.
 * PreloadData builds the client list once; each PrintPage call prints a dated title row to find
 * how much page it uses, works out how many fixed-height rows fit below it, and prints a nested
 * four-column table of those clients. currentClient carries the position from one page to the
 * next, and HasMorePages asks for another page until the list runs out.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;
using System.Data.SqlClient;
using RepTable;
using System.Drawing.Imaging;

namespace Reports
{
    public class AllergiesReport : PrintReport
    {
        /// <summary>
        /// Filled by PreloadData and read by each page, which prints the next slice of it.
        /// </summary>
        Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        Pen pen = new Pen(Brushes.Black, 0.01F);

        /// <summary>
        /// Index of the first client on the next page to print.
        /// </summary>
        int currentClient = 0;

        /// <summary>
        /// Every header and client row is this tall, which lets the page work out its row count in
        /// advance.
        /// </summary>
        float rowHeight = 0.2F;

        float sepWidth = 0.3F;
        public AllergiesReport()
            : base("Allergies")
        {
        }

        public override bool PreloadData(System.Data.IDbConnection conn)
        {
            clients_ = Client.ActiveClients();
            // Drops clients whose allergies text is empty or all whitespace.
            clients_.RemoveAll(c => c.getString("allergies").Trim().Length == 0);
            return true;
        }



        public override void PrintPage(System.Drawing.Printing.PrintPageEventArgs e)
        {
            float top = page.Top;
            Table table = new Table();
            table.Location = new PointF(page.Left, top + 0.1F);
            table.Width = page.Width;
            table.margin = 0;

            RectangleF rf = new RectangleF();
            DateTime date = DateTime.Now;
            table.AddObjectRow(0, table.Rows.Count, new object[] { "Clients with Allergies", styleBold, DTime.ToMMddyyyy(date, "/"), styleBold}, e.Graphics);

            // This first print only measures the title row. The full table is printed again below,
            // and the title is drawn at the same place.
            table.Print(e.Graphics, ref rf);
            top += rf.Height + rf.Location.Y;

            // Rows may use 90% of the page height, less the height of the title.
            float availHeight = page.Height * 0.9F - rf.Height;

            // Restarting on the first page means that printing again begins from the first client.
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }

            // One rowHeight is reserved for the header, and the cast drops any part row: with 2.3
            // available and rowHeight 0.2, (2.1)/0.2 ≈ 10.5 gives 10 rows. The count is then
            // capped at the number of clients left.
            int rows = (int)((availHeight - rowHeight) / rowHeight);
            if (rows > clients_.Count - currentClient)
                rows = clients_.Count - currentClient;
            // This overload appends the inner table in a new row of the outer table at column 0.
            // It has 4 columns and rows rows, and the header makes it one row longer.
            Table t = table.AddTable(0, 4, rows); 
            t.Width = table.Width;
            t.Add(0, 0, "", styleBold); 
            t.Add(1, 0, "Last Name", styleBold);
            t.Add(2, 0, "First Name", styleBold);
            t.Add(3, 0, "Allergies", styleBold);
            t.Rows[0].Height = rowHeight;
            // Each header cell gets a box border. Only the first three columns are widened to fit
            // their text; the allergies column stays at width 0, so AdjustColumns gives it all the
            // width that is left.
            for (int j = 0; j < t.Columns.Count; j++)
            {
                t.GetCell(j, 0).outerBorderWidth = 0.01F;
                if (j < t.Columns.Count - 1)
                    t.Columns[j].AdjustWidthByCell(0, e.Graphics);
            }

            for (int i = 0; i < rows; i++)
            {
                Client client = clients_[currentClient + i];
                // Numbers continue across pages: with currentClient 40, the first row on the page
                // shows "41".
                t.Add(0, i + 1, (currentClient + i + 1).ToString(), style + ";align:center");
                t.Add(1, i + 1, client.LastName, style + ";align:center");
                t.Add(2, i + 1, client.FirstName, style + ";align:center");
                t.Add(3, i + 1, client.getString("allergies"), style + ";align:center");
                t.Rows[i + 1].Height = rowHeight;
                for (int j = 0; j < t.Columns.Count; j++)
                {
                    t.GetCell(j, i + 1).outerBorderWidth = 0.01F;
                    if (j < t.Columns.Count - 1)
                        t.Columns[j].AdjustWidthByCell(i + 1, e.Graphics);
                }
            }
            table.Print(e.Graphics, ref rf);

            // If clients remain, the next page starts after this page's rows; otherwise
            // HasMorePages stays unset and printing ends.
            if (clients_.Count - currentClient > rows)
            {
                currentClient += rows;
                e.HasMorePages = true;
            }
         }
    }
}
