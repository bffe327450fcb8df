/*
 * Prints a landscape, numbered table of clients' emergency room visits that fall within the
 * filter's date range. PreloadData turns each matching visit into a four-string row (name, date,
 * hospital, note) and stores the range in from and to. PrintPage then lays those rows out page by
 * page under a title line, with currentRecord marking where the previous page stopped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Data;
using Db;

using RepTable;
using RepDoc;

using TELBELIA.Persistence.Facade.Cloud.Common;
using TELBELIA.Persistence.Facade.Common;


namespace Reports
{
    public class ClientEmergencyRoomReport : PrintReport
    {
        private DateTime from, to;
        /// <summary>
        /// Each inner list holds exactly four strings in the order name, date, hospital, note,
        /// which PrintPage reads by index.
        /// </summary>
        private List<List<string>> records = new List<List<string>>();
        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        Pen pen = new Pen(Brushes.Black, 0.01f);

        /// <summary>
        /// Zero-based index of the first record the next page will print. It carries over between
        /// PrintPage calls.
        /// </summary>
        int currentRecord = 0;
        /// <summary>
        /// Base row unit in page units. Header and data rows are drawn at twice this height.
        /// </summary>
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;

        public ClientEmergencyRoomReport() : base("Emergency Room Report")
        {
            Landscape = true;
        }

        public override bool PreloadData(IDbConnection conn)
        {
            records.Clear();
            // Only the date part is kept, so the comparison below runs from midnight of the first
            // day to midnight of the last day.
            from = Filter.DateFrom.Date;
            to = Filter.DateTo.Date;
            var clients = Client.AllClients();
            var remoteIds = clients.Where(x => x.RemoteId.HasValue).Select(x => x.RemoteId.Value).ToList();
            // The facade is reset and then loaded in bulk for every client with a remote id, so
            // the per-client GetList calls below read from that batch.
            ClientEmergencyRoomFacade.Reset();
            ClientEmergencyRoomFacade.LoadList(remoteIds, ApplicationService.Current.Company.Facility);
            foreach (var client in clients) {
                // Both ends of the range are inclusive.
                var visits = ClientEmergencyRoomFacade.GetList(client, ApplicationService.Current.Company.Facility).Where(x => x.Date >= from && x.Date <= to).ToList();
                if (visits.Any()) {
                    foreach (var record in visits) {
                        var list = new List<string>();
                        list.Add(client.FullName);
                        list.Add(DTime.ToMMddyyyy(record.Date, "/"));
                        list.Add(record.Hospital);
                        list.Add(record.Note);
                        records.Add(list);
                    }
                }
            }
            return true;
        }

        public override void PrintPage(PrintPageEventArgs e)
        {
            float y = page.Top;
            Table table = new Table();
            table.Location = new PointF(page.Left, y + 0.1f);
            table.Width = page.Width;
            table.margin = 0;
            RectangleF rcBounds = new RectangleF();
            // The title row uses currentPage_, so page numbers follow the printing framework's
            // page counter.
            table.AddObjectRow(0, table.Rows.Count, new object[] { "Emergency Room Visits on " + DTime.IntervalText(from, to), styleBold, "page " + currentPage_.ToString(), style }, e.Graphics);
            table.Print(e.Graphics, ref rcBounds);
            y = rcBounds.Bottom;
            float areaHeight = page.Height - y;
            // Printing restarts at the first record on page 1, so a repeated print run does not
            // continue from where the last run ended.
            if (currentPage_ == 1)
            {
                currentRecord = 0;
            }
            // Counts how many double-height rows fit after one row unit is set aside. For example,
            // an area of 7.3 with rowHeight 0.2 gives (7.3 − 0.2) / 0.2 / 2 = 17.75, which
            // truncates to 17.
            int rows = (int)((areaHeight - rowHeight) / rowHeight / 2);
            // On the last page, the row count is capped at the records still left, so
            // records[currentRecord + i] stays in range.
            if (rows > records.Count - currentRecord)
                rows = records.Count - currentRecord;
            var t = table.AddTable(0, 2, rows);
            t.Width = table.Width;
            t.Add(0, 0, "", styleBold);
            t.Add(1, 0, "Name", styleBold);
            t.Add(2, 0, "Date", styleBold);
            t.Add(3, 0, "Hospital", styleBold);
            t.Add(4, 0, "Notes", styleBold);
            t.Rows[0].Height = 2* rowHeight;
            for (int i = 0; i < t.Columns.Count; i++)
            {
                t.GetCell(i, 0).outerBorderWidth = 0.01f;
                // Every column except the name column is sized to fit its cell content.
                if (i != 1)
                    t.Columns[i].AdjustWidthByCell(0, e.Graphics);
            }
            for (int i = 0; i < rows; i++)
            {
                var data = records[currentRecord + i];
                // Row numbers are 1-based and keep counting across pages, so the first row of a
                // page that starts at currentRecord 17 shows 18.
                t.Add(0, i + 1, (currentRecord + i + 1).ToString(), style + ";align:center");
                t.Add(1, i + 1, data[0], styleTitle + ";align:center");
                t.Add(2, i + 1, data[1], styleTitle + ";align:center");
                t.Add(3, i + 1, data[2], styleTitle + ";align:center");
                t.Add(4, i + 1, data[3], styleTitle + ";align:center");
                t.Rows[i + 1].Height = rowHeight * 2;
                for (int j = 0; j < t.Columns.Count; j++)
                {
                    t.GetCell(j, i + 1).outerBorderWidth = 0.01f;
                    if (j != 1)
                        t.Columns[j].AdjustWidthByCell(i + 1, e.Graphics);
                }
            }
            table.Print(e.Graphics, ref rcBounds);
            // More pages are requested only while unprinted records remain. If HasMorePages is
            // left unset, the document ends after this page.
            if (records.Count - currentRecord > rows)
            {
                currentRecord += rows;
                e.HasMorePages = true;
            }
        }
    }
}
