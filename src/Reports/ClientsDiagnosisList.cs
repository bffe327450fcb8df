/*
 * Prints a landscape two-column list of active clients: each full name beside the "; "-joined keys
 * of that client's ICD codes for the report day. PreloadData replaces clients_ with the active
 * clients loaded for the filter day. PrintPage walks clients_ from currentClient, moving the
 * cursor row by row, and requests another page while clients remain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using RepTable;
using CMN = Common;
using System.Data;
using System.Linq;
using Sql;

namespace Reports
{
    public class ClientsDiagnosisList : PrintReport
    {
        DateTime dt_;
        /// <summary>
        /// Seeds the day and client list; PreloadData, when run, clears that list and reloads it
        /// from the filter day.
        /// </summary>
        public ClientsDiagnosisList(Client.List_t clients, DateTime day) : this() 
        {
            dt_ = day;
            clients_.AddRange(clients);
        }
        Client.List_t clients_ = new Client.List_t();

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

        public ClientsDiagnosisList()
            : base("Client's diagnosis")
        {
            doc_.DefaultPageSettings.Landscape = true;
        }
        public override bool PreloadData(IDbConnection conn)
        {
            dt_ = Filter.Day.Date;

            Client.List_t all = new Client.List_t();

            // get data
            clients_.Clear();
            // The load result is returned as is, and clients_ stays empty when it fails.
            bool ok= Client.LoadActiveClients(dt_, conn, all);
            if (ok)
            {
                foreach (Client client in all)
                {
                    clients_.Add(client);
                }
            }

            return ok;
        }
        public override void PrintPage(PrintPageEventArgs e)
        {
            // table
            RepTable.Table t = new RepTable.Table();

            t.Location = new PointF(page.Left, page.Top);
            t.Width = page.Width;
            t.margin = 0;

            RectangleF clip = new RectangleF();

            // content
            float height = page.Height * 9 / 10;
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }
            // make sure we fit
            int rows_fit = (int)(height / rowHeight);
            int start = currentClient;

            // content header
            Table tcontent = t.AddTable(0, 2, 1);
            tcontent.Width = t.Width;
            // content details

            start = currentClient;
            // The loop itself advances currentClient, stopping after rows_fit rows or at the end
            // of the list, so the cursor already points at the next page's first client.
            for (; currentClient < start + rows_fit && currentClient < clients_.Count; currentClient++)
            {
                Client client = clients_[currentClient];
                List<string> values = client.ICDCodes(dt_, true).Select(s => s.Key).ToList();

                int row = tcontent.Rows.Count;
                tcontent.Add(0, row, client.FullName, style);
                tcontent.Add(1, row, string.Join("; ", values.ToArray()), style);

                tcontent.GetCell(0, row).outerBorderWidth = 0.01f;
                tcontent.GetCell(1, row).outerBorderWidth = 0.01f;
                // Only the name column is sized to its contents; the codes column takes the
                // remaining width, and AdjustRows then sets the row heights.
                tcontent.Columns[0].AdjustWidthByCell(row, e.Graphics);
            }
            tcontent.Columns[1].Width = tcontent.Width - tcontent.Columns[0].Width;
            tcontent.AdjustRows(e.Graphics);

            t.outerBorderWidth = 0.01f;
            t.innerBorderWidth = 0.01f;

            t.Print(e.Graphics, ref clip);

            // load more pages if needed
            if (currentClient < clients_.Count)
            {
                e.HasMorePages = true;
            }
        }
    }
}
