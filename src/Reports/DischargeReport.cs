/*
 * Prints a landscape list, numbered and spread over pages, of client rows joined to operations
 * with oper code 2 in the filter's date range. PreloadData keeps every joined row, so a client
 * with several matching operations appears once for each. On each page PrintPage draws the title
 * rows, works out how many data rows fit below them and prints that slice starting at
 * currentClient. It asks for another page while rows remain.
 */
using Common;
using Sql;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Reports
{
    public class DischargeReport : PrintReport
    {
        private DateTime from_;
        private DateTime to_;
        /// <summary>
        /// Query rows hold the client columns plus the reason and dcdate aliases, which PrintPage
        /// reads by name.
        /// </summary>
        private BaseObject<DBObject>.List_t clients_ = new Sql.BaseObject<DBObject>.List_t();
        string styleTitle = "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center";
        string styleBold = "fontFamily:Arial;fontSize:12;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:12";
        Pen pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 0.01f);
        int currentClient = 0;
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;

        public DischargeReport()
            : base("Discharge Report")
        {
            doc_.DefaultPageSettings.Landscape = true;
        }

        public override bool PreloadData(IDbConnection conn)
        {
            clients_.Clear();
            from_ = Filter.DateFrom.Date;
            to_ = Filter.DateTo.Date;
            // The filter dates are bound through SqlMacros.SqlValue. Sorting by last name and then
            // first name keeps the numbering stable across pages.
            string sql = string.Format("select o.comment as reason, o.date as dcdate,c.* from clients c inner join operations o on o.client = c.id where o.oper = 2 and o.date between {0} and {1} order by c.lastname,c.firstname", SqlMacros.SqlValue(Filter.DateFrom), SqlMacros.SqlValue(Filter.DateTo));
            bool ret = BaseObject<DBObject>.LoadList(SqlMacros.QueryCommand(sql, conn, null), clients_);
            return ret;
        }

        public override void PrintPage(PrintPageEventArgs e)
        {
            float y = page.Top;
            RepTable.Table tbl = new RepTable.Table();
            tbl.Location = new PointF(page.Left, y + 0.1f);
            tbl.Width = page.Width;
            tbl.margin = 0.0f;

            RectangleF r = new RectangleF();
            RepTable.Table t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { "Example Care, Inc.", styleTitle, Company.Name.ToUpper(), styleTitle }, e.Graphics);
            t.Columns[1].AdjustWidthByCell(0, e.Graphics);
            tbl.Add(0, "Cease  Desist  Report", styleTitle);
            tbl.Add(0, " ", "");
            tbl.Add(0, " ", "");
            tbl.Print(e.Graphics, ref r);
            y += r.Height + r.Location.Y;

            if (currentPage_ == 1)
                currentClient = 0;

            // Rows fit into 90 percent of the page height less the title area, at one hh each, and
            // one hh is kept for the header. For example, a height of 7.5 and a title of 1 give
            // rem_h 5.75, and (5.75 - 0.24) / 0.24 = 22.96, so 22 rows fit.
            float rem_h = page.Height * 0.9f - r.Height;
            float hh = 0.24f;

            int printed = (int)((rem_h - hh) / hh);

            // On the last page the count is cut to the rows left; when none are left it is 0 and
            // only the header prints.
            if (printed > clients_.Count - currentClient)
                printed = clients_.Count - currentClient;

            t = tbl.AddTable(0,  16, printed);
            t.Width = tbl.Width;
            // Text sits in columns 0, 2, 5, 8, 11 and 14. The columns in between are spacers, and
            // with the borders set below they form a three-column box around each field from
            // column 1 on.
            t.Add(0, 0, "", styleBold);
            t.Add(2, 0, "Last Name", styleBold);
            t.Add(5, 0, "First Name", styleBold);
            t.Add(8, 0, "Medicaid", styleBold);
            t.Add(11, 0, "D/C Date", styleBold);
            t.Add(14, 0, "Reason", styleBold);
            t.Rows[0].Height = hh;
            for (int col = 0; col < t.Columns.Count; col++)
            {
                // Columns 0 and 1 and every column with remainder 2 are fitted to the header here
                // and to each data cell below, so they grow to their widest entry.
                if ((col % 3 == 2 || col == 1) || col == 0)
                    t.Columns[col].AdjustWidthByCell(0, e.Graphics);
            }

            for (int i = 0; i < printed; i++)
            {
                DBObject c = clients_[currentClient + i];
                // The row number goes on from earlier pages, because it counts from currentClient.
                t.Add(0, i + 1,  (currentClient+i+1).ToString(), styleData + ";align:center");
                t.Add(2, i + 1, c.getString("lastname"), styleData + ";align:center");
                t.Add(5, i + 1, c.getString("firstname"), styleData + ";align:center");
                t.Add(8, i + 1, c.getString("medicaid"), styleData + ";align:center");
                t.Add(11, i + 1, DTime.ToMMddyyyy(c.getDate("dcdate"), "/"), styleData + ";align:center");
                t.Add(14, i + 1, c.getString("reason"), styleData);
                t.Rows[i + 1].Height = hh;

                for (int col = 0; col < t.Columns.Count; col++)
                {
                    // Empty spacer cells get a space, so GetCell returns a cell whose borders can
                    // be set.
                    if (t.GetCell(col,i + 1) == null)
                        t.Add(col, i + 1, " ", "");
                    t.GetCell(col, i + 1).topBorderWidth = 0.01f;
                    t.GetCell(col, i + 1).bottomBorderWidth = 0.01f;
                    // Left borders go on column 0 and on columns 1, 4, 7, 10 and 13, the first
                    // column of each group; the last column also closes the row on the right.
                    if (col % 3 == 1 || col == 0)
                        t.GetCell(col, i + 1).leftBorderWidth = 0.01f;

                    if (col == t.Columns.Count - 1)
                    {
                        t.GetCell(col, i + 1).rightBorderWidth = 0.01f;
                    }

                    if ((col % 3 == 2 || col == 1) || col == 0)
                        t.Columns[col].AdjustWidthByCell(i + 1, e.Graphics);
                }

              
            }
            tbl.Print(e.Graphics, ref r);
          
            // Advances by the rows just printed and asks for another page while more rows remain.
            if ((clients_.Count - currentClient) > printed)
            {
                currentClient += printed;
                e.HasMorePages = true;
            }
        }
    }
}
