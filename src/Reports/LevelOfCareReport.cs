/*
 * Lists active clients whose newest 'MV' member version dated on or before the filter day is more
 * than 11 months old, together with that version's date. PreloadData queries each client's
 * versions separately. It keeps the qualifying clients in clients_ and their latest date in
 * dates_, keyed by client Id. PrintPage prints a header row and then one row per client, advancing
 * currentClient until every client is printed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using RepTable;
using CMN = Common;
using System.Data;
using Sql;
using System.Linq;

namespace Reports
{
    public class LevelOfCareReport : PrintReport
    {
        //-- params
        DateTime dt_;

        // data
        Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();
        /// <summary>
        /// Latest version date per listed client; PrintPage looks it up for every row, so each
        /// client in clients_ needs an entry.
        /// </summary>
        Dictionary<uint, DTime> dates_ = new Dictionary<uint, DTime>();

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

        public LevelOfCareReport()
            : base("Client's Member Version Report")
        {
        }
        public override bool PreloadData(IDbConnection conn)
        {
            dates_.Clear();

            // date
            dt_ = Filter.Day.Date;

            // get data
            clients_.Clear();
            Sql.BaseObject<Client>.List_t all = new Sql.BaseObject<Client>.List_t();
            // The loop runs over whatever was loaded; ok is only passed back as the result.
            bool ok = Client.LoadActiveClients(dt_, conn, all);
            foreach (Client client in all)
            {
                DTime lastupdate = null;
                bool found=false;
                MemberVersion.List_t versions = new MemberVersion.List_t();
                // Sorting by date descending puts the newest version at index 0.
                MemberVersion.LoadList(SqlMacros.QueryCommand("select * from member_versions where code = 'MV' and client = " + client.Id + " and date <= " + SqlMacros.SqlValue(dt_) + " order by date desc", conn, null), versions);
                if (versions.Count > 0) { lastupdate = versions[0].Date; found = true; }
                // A version counts as stale when its date plus 11 months is still before the
                // report day: one dated 12 months earlier qualifies, one dated 6 months earlier
                // does not. Clients with no version have found false and are not listed.
                if (lastupdate == null || lastupdate.Date.AddMonths(11) < dt_)
                {
                    if (found)
                    {
                        clients_.Add(client);
                        dates_[client.Id] = lastupdate;
                    }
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

            //-- content header
            Table tr = t.AddObjectRow(0, t.Rows.Count, new object[] { "Client's name", styleBold, "Level Updated", styleBold }, e.Graphics);
            tr.Rows[0].Height = rowHeight;
            tr.outerBorderWidth = 0.01f;
            tr.innerBorderWidth = 0.01f;

            // content
            float height = page.Height * 9 / 10;
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }
            // make sure we fit
            int rows_fit = (int)(height / rowHeight);
            int start = currentClient;

            // rows
            start = currentClient;
            for (; currentClient < start + rows_fit && currentClient < clients_.Count; currentClient++)
            {
                Client client = clients_[currentClient];
                string sstyle = style;
                DTime t1 = dates_[client.Id];
                // The same 11-month test as in PreloadData; when it holds, only the date cell gets
                // a pink background.
                if (t1 == null || t1.Date.AddMonths(11) < dt_)
                {
                    sstyle += ";cellBackColor:pink";
                }
                tr = t.AddObjectRow(0, t.Rows.Count, new object[] { client.FullName, style, DTime.ToMMddyyyy(t1, "/"), sstyle }, e.Graphics);
                tr.Rows[0].Height = rowHeight;
                tr.outerBorderWidth = 0.01f;
                tr.innerBorderWidth = 0.01f;
            }

            t.outerBorderWidth = 0.01f;
            t.innerBorderWidth = 0.01f;

            t.Print(e.Graphics, ref clip);

            // load more pages if needed
            if (currentClient < clients_.Count)
            {
                // The loop has already moved currentClient past the printed rows, so any clients
                // left trigger another page.
                e.HasMorePages = true;
            }
        }
    }
}
