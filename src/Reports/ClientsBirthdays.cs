/*
 * Builds three client reports on the shared PrintReport base: a paged, landscape list of one
 * month's birthdays, and two Excel exports, one of active clients and one of clients whose enroll
 * or discharge record falls in a date range. The birthday report filters its clients once, in
 * PreloadData or in its list-taking constructor, into clients_. PrintPage then walks that list one
 * page at a time and keeps its place in currentClient between calls. The Excel reports leave
 * PrintPage empty and write rows in Export from the list or map that PreloadData built, so
 * PreloadData has to run first for the sheet to hold any clients.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;

using Common;
using Sql;
using RepTable;

namespace Reports
{
	/// <summary>
	/// Lists the clients with a birthday in dt_'s month in a landscape table, numbered across
	/// pages; DateSort chooses day-of-month order over the order the client list arrived in.
	/// </summary>
	public class ClientsBirthdays: PrintReport
	{
        /// <summary>
        /// Reference date of the report month; the filter and the age column both take the month's
        /// end as one day before this date a month later.
        /// </summary>
        DateTime dt_;
        Client.List_t clients_ = new Client.List_t(); // filtered by date clients
        bool DateSort = false;

        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
		string style = "fontFamily:Arial;fontSize:10";	
		string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
		string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
		string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
		string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
		Pen pen = new Pen(Brushes.Black, 0.01f);
		
		/// <summary>
		/// Index in clients_ of the first client on the next page; PrintPage advances it and resets
		/// it to zero on page 1.
		/// </summary>
		int currentClient = 0;
		float rowHeight = 0.2f;
		float sepWidth = 0.3f;

        public ClientsBirthdays(bool dsort) : base(dsort ? "Client birthdays (sort by date)" : "Client birthdays (sort by name)")
        {
            DateSort = dsort;
            doc_.DefaultPageSettings.Landscape = true;
        }

        /// <summary>
        /// Refills clients_ from the given list. Each client's birth date is RealBirthday when set,
        /// otherwise DBirth, and the client is kept only if that date's month equals dt_'s month
        /// and IsActive holds from dt_ to one day before dt_ plus a month. Clients with neither
        /// date are dropped.
        /// </summary>
        private void MonthBirthdayFilter(Client.List_t clients)
        {
            // filter by date month
            clients_.Clear();

            // Day-of-month buckets for DateSort; days records which buckets exist so they can be
            // read back in ascending order.
            Dictionary<int, Client.List_t> sorted = new Dictionary<int, Client.List_t>();
            List<int> days = new List<int>();

            foreach (Client c in clients)
            {
                DTime dbirth = c.get("DBirth") as DTime;
                DTime dbirthAjusted = c.getDate("RealBirthday");
                if (dbirthAjusted != null)
                    dbirth = dbirthAjusted;

                // The else below binds to if (DateSort), so both orderings only see clients that
                // passed the month and activity checks. For a dt_ of 1 February, the activity
                // window runs to the last day of February.
                if (dbirth != null && dbirth.Date.Month == dt_.Month)
                    if (c.IsActive(dt_, dt_.AddMonths(1).AddDays(-1))) // born in date filter month 
                        if (DateSort)
                        {
                            if (!sorted.ContainsKey(dbirth.Date.Day))
                                sorted[dbirth.Date.Day] = new Client.List_t();
                            sorted[dbirth.Date.Day].Add(c);
                            if (!days.Contains(dbirth.Date.Day))
                                days.Add(dbirth.Date.Day);
                        }
                        else
                            clients_.Add(c);
            }

            // Concatenates the buckets by ascending day, so days seen as 14, 3, 28 are read as 3,
            // 14, 28; clients sharing a day keep their input order.
            if (DateSort)
            {
                days.Sort();
                foreach (int d in days)
                    if (sorted.ContainsKey(d))
                        foreach (Client c in sorted[d])
                            clients_.Add(c);
            }
        }

		public override bool PreloadData(System.Data.IDbConnection conn)
		{
            // Takes the month from the report filter and starts from all clients, not only active
            // ones; activity in that month is checked inside MonthBirthdayFilter.
            dt_ = Filter.Month.Date;
            Client.List_t clients = Client.AllClients();
            MonthBirthdayFilter(clients);

			return true;
		}

        /// <summary>
        /// Builds the report from a list the caller supplies, so the filter runs here in the
        /// constructor.
        /// </summary>
        public ClientsBirthdays(Client.List_t clients, DateTime dt, bool dsort)
            : this(dsort)
        {
            // Moves dt to the first of its month: for the 17th, AddDays(-16) gives the 1st, so the
            // month end computed later is the last calendar day.
            dt_ = dt.AddDays(1 - dt.Day);
            MonthBirthdayFilter(clients);
        }

		public override void PrintPage(PrintPageEventArgs e)
		{
			float curPos = page.Top;
			Table table = new Table();
			table.Location = new PointF(page.Left, curPos + 0.1f);
			table.Width = page.Width;
			table.margin = 0;
			RectangleF bbox = new RectangleF();
            // Title row; DTime.Months is indexed from zero, hence Month - 1.
            table.AddObjectRow(0, table.Rows.Count, new object[] { "Client's Birthday", styleBold, DTime.Months[dt_.Month - 1], styleBold, dt_.Year.ToString(), styleBold }, e.Graphics);
			
			table.Print(e.Graphics, ref bbox);
			curPos += bbox.Height + bbox.Location.Y;
				
			// Client rows may use 90% of the page height less the height of the title block.
			float availHeight = page.Height * 0.90f - bbox.Height;

            // Starts again from the first client whenever page 1 is printed, so a second print run
            // does not continue from where the last one stopped.
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }
			
			float HeadHeight = 0.2f;
			// Whole rows that fit under the header, capped at the clients left: with 7.1 units
			// available, (7.1 - 0.2) / 0.2 = 34.5 truncates to 34.
			int rowCount = (int)((availHeight - HeadHeight)/rowHeight);
			if(rowCount > clients_.Count - currentClient)
				rowCount = clients_.Count - currentClient;
			
			// The header sits at row 0, so client i goes to row i + 1.
			Table tab = table.AddTable(0, 11, rowCount);
			tab.Width = table.Width;
			tab.Add(0, 0, "", styleBold);
			tab.Add(1, 0, "Last Name", styleBold);
			tab.Add(2, 0, "First Name", styleBold);
			tab.Add(3, 0, "DOB", styleBold);
			tab.Add(4, 0, "Age", styleBold);
			tab.Add(5, 0, "Phone", styleBold);
			tab.Add(6, 0, "Address", styleBold);
			tab.Add(7, 0, "Room", styleBold);
			tab.Add(8, 0, "City", styleBold);
			tab.Add(9, 0, "State", styleBold);
			tab.Add(10, 0, "ZIP", styleBold);

			tab.Rows[0].Height = HeadHeight;
			// Each column's width is adjusted from its header cell here and then from every client
			// cell added below.
			for(int ci = 0; ci < tab.Columns.Count; ci++)
			{
				tab.GetCell(ci, 0).outerBorderWidth = 0.01f;
				tab.Columns[ci].AdjustWidthByCell(0, e.Graphics);
			}

			for(int i = 0; i < rowCount; i++)
			{
				var c = clients_[currentClient + i];
				// Shows the same date the filter matched on: RealBirthday first, DBirth as the
				// fallback.
				DTime dbirth = c.getDate("RealBirthday");
                if (dbirth == null)
                    dbirth = c.getDate("DBirth");
				// Numbering continues across pages because it counts from currentClient.
				tab.Add(0, i + 1, (currentClient + i + 1).ToString(), style + ";align:center");
				tab.Add(1, i + 1, c.LastName, style + ";align:center");
                tab.Add(2, i + 1, c.FirstName, style + ";align:center");
                tab.Add(3, i + 1, DTime.ToMMddyyyy(dbirth, "/"), style + ";align:center");
                // Age is taken on one day before dt_ plus a month, the same end date the activity
                // check uses.
                tab.Add(4, i + 1, c.AgeOnDate(dt_.AddMonths(1).AddDays(-1)).ToString(), style + ";align:center");
                // Joins both phones and trims commas and spaces from the ends, so a missing number
                // leaves no stray separator: "555-1234" and "" give "555-1234, ", trimmed to
                // "555-1234".
                tab.Add(5, i + 1, (c.getString("Phone1") + ", " + c.getString("Phone2")).Trim(new char[] { ',', ' ' }), style + ";align:center");
                tab.Add(6, i + 1, c.getString("r_address"), style + ";align:center");
                tab.Add(7, i + 1, c.getString("r_room"), style + ";align:center");
                tab.Add(8, i + 1, c.getString("r_city"), style + ";align:center");
                tab.Add(9, i + 1, c.getString("r_state"), style + ";align:center");
                tab.Add(10, i + 1, c.getString("r_zip"), style + ";align:center");

				tab.Rows[i + 1].Height = HeadHeight;
				for(int ci = 0; ci < tab.Columns.Count; ci++)
				{
					tab.GetCell(ci, i + 1).outerBorderWidth = 0.01f;
					tab.Columns[ci].AdjustWidthByCell(i + 1, e.Graphics);
				}
			}
			table.Print(e.Graphics, ref bbox);

			// More clients remain, so move past this page's rows and request another page;
			// otherwise HasMorePages stays false and printing ends.
			if(clients_.Count - currentClient > rowCount)
			{
				currentClient += rowCount;
				e.HasMorePages = true;
			}
		}
	}

    /// <summary>
    /// Export-only report: every active client in name order, one spreadsheet row each, with
    /// nothing printed.
    /// </summary>
    public class ClientsExcel : PrintReport
    {
        Client.List_t clients_ = new Client.List_t(); // filtered by date clients

        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        Pen pen = new Pen(Brushes.Black, 0.01f);

        int currentClient = 0;
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;

        public ClientsExcel()
            : base("Clients in Excel")
        {
            ExternalExport = true;
        }

        public override bool PreloadData(System.Data.IDbConnection conn)
        {
            // NameOrdered fixes the row order that Export writes.
            Client.List_t clients = Client.ActiveClients();
            clients_ = Client.NameOrdered(clients.ToArray());

            return true;
        }

        public override void PrintPage(PrintPageEventArgs e)
        {
        }

        public override void Export()
        {
            // Starts a visible Excel instance through COM interop and writes into the active sheet
            // of a new workbook.
            var excel = new Microsoft.Office.Interop.Excel.Application();
            excel.Visible = true;
            var workbook = excel.Workbooks.Add(Type.Missing);
            var sheet1 = (Microsoft.Office.Interop.Excel.Worksheet)workbook.ActiveSheet;
            
            sheet1.Range["A1", "K1"].Font.Bold = true;
            // Set before any cell is filled, so Excel keeps the values as text instead of parsing
            // them into numbers or dates.
            sheet1.Range["A1", "K1"].EntireColumn.NumberFormat = "@"; // format as text

            sheet1.Cells[1, 1] = "";
            sheet1.Cells[1, 2] = "Name";
            sheet1.Cells[1, 3] = "Medicaid\nNumber";
            sheet1.Cells[1, 4] = "Enrolled";
            sheet1.Cells[1, 5] = "Phone";
            sheet1.Cells[1, 6] = "Real Address";

            // Row 1 holds the headers, so client i goes to sheet row i + 2; each value is padded
            // with one space on both sides.
            for (int i = 0; i < clients_.Count; i++)
            {
                var c = clients_[i];
                
                sheet1.Cells[i + 2, 1] = " " + (i + 1) + " ";
                sheet1.Cells[i + 2, 2] = " " + c.FullName + " ";
                sheet1.Cells[i + 2, 3] = " " + c.Medicaid + " ";
                // The enroll date is looked up as of the moment of export.
                var dEnroll = c.EnrollDate(DateTime.Now, true);
                var dDischarge = c.DischargeDate(DateTime.Now, true);
                sheet1.Cells[i + 2, 4] = " " + DTime.ToMMddyyyy(dEnroll, "/") + " ";
                // This trim also strips dashes and parentheses at either end of the joined phones.
                var phone = (c.getString("Phone1") + ", " + c.getString("Phone2")).Trim(new char[] { ',', ' ', '-', '(', ')' });
                sheet1.Cells[i + 2, 5] = " " + phone + " ";
                sheet1.Cells[i + 2, 6] = " " + c.FullRealAddress + " ";
            }

            // Widens columns A through K to fit their content once all rows are in.
            sheet1.Range["A1", "K1"].EntireColumn.AutoFit();
        }

    }

    /// <summary>
    /// Clients enrolled or discharged within the filter period, exported to Excel
    /// </summary>
    public class ClientEnrollExcel : PrintReport
    {
        /// <summary>
        /// Inclusive date range, read from the filter in PreloadData.
        /// </summary>
        DateTime from_, to_;
        /// <summary>
        /// Holds one record per client: that client's latest matching record in the range.
        /// </summary>
        Dictionary<Client, StateDataItem> enrolls_ = new Dictionary<Client, StateDataItem>();
        bool enroll_ = true; // true - enroll, false - discharge

        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        Pen pen = new Pen(Brushes.Black, 0.01f);

        int currentClient = 0;
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;

        public ClientEnrollExcel(bool enrollType)
            : base(String.Format("{0} Clients in Excel", enrollType ? "Enrolled" : "Discharged"))
        {
            ExternalExport = true;
            enroll_ = enrollType;
        }

        public override bool PreloadData(System.Data.IDbConnection conn)
        {
            from_ = Filter.DateFrom.Date;
            to_ = Filter.DateTo.Date;

            enrolls_ = new Dictionary<Client,StateDataItem>();
            Client.List_t clients = Client.AllClients();
            // Gathers every EnrollItem from every client's profile dated from from_ to to_, both
            // ends included, comparing date parts only.
            var recs = clients.SelectMany(c => c.Profile.GetItems(typeof(Client.EnrollItem)))
                .Where(it => it.Date != null && it.Date.Date >= from_ && it.Date.Date <= to_).Cast<StateDataItem>().ToList();
            // delete all enrolls is there are discharges, and vise versa
            recs.RemoveAll(r => r.State == (ulong)(enroll_ ? (Client.EnrollSate.Discharged) : (Client.EnrollSate.Enrolled)));
            
            // Records are grouped by owner id. OrderBy is stable, so when several records share
            // the latest day, the one listed last wins; the client is then found by matching its
            // Id to that owner.
            foreach (var group in recs.GroupBy(x => x.Owner))
            {
                StateDataItem rec = group.OrderBy(s => s.Date.Date).Last();
                Client c = clients.FirstOrDefault(c1 => c1.Id == rec.Owner);
                enrolls_[c] = rec;
            }

            return true;
        }

        public override void PrintPage(PrintPageEventArgs e)
        {
        }

        public override void Export()
        {
            var excel = new Microsoft.Office.Interop.Excel.Application();
            excel.Visible = true;
            var workbook = excel.Workbooks.Add(Type.Missing);
            var sheet1 = (Microsoft.Office.Interop.Excel.Worksheet)workbook.ActiveSheet;

            sheet1.Range["A1", "K1"].Font.Bold = true;
            sheet1.Range["A1", "K1"].EntireColumn.NumberFormat = "@"; // format as text

            sheet1.Cells[1, 1] = "";
            sheet1.Cells[1, 2] = "Name";
            sheet1.Cells[1, 3] = "Medicaid\nNumber";
            // The column 4 header follows the report type chosen in the constructor.
            sheet1.Cells[1, 4] = enroll_ ? "Enrolled" : "Discharged";
            sheet1.Cells[1, 5] = "Phone";
            sheet1.Cells[1, 6] = "Real Address";

            // Rows are written in name order rather than in the dictionary's order.
            Client.List_t clients = Client.NameOrdered(enrolls_.Keys.ToArray());

            for (int i = 0; i < clients.Count; i++)
            {
                var c = clients[i];
                var rec = enrolls_[c];

                sheet1.Cells[i + 2, 1] = " " + (i + 1) + " ";
                sheet1.Cells[i + 2, 2] = " " + c.FullName + " ";
                sheet1.Cells[i + 2, 3] = " " + c.Medicaid + " ";
                // The date cell shows the chosen record's date, not the client's current enroll
                // date.
                sheet1.Cells[i + 2, 4] = " " + DTime.ToMMddyyyy(rec.Date, "/") + " ";
                var phone = (c.getString("Phone1") + ", " + c.getString("Phone2")).Trim(new char[] { ',', ' ', '-', '(', ')' });
                sheet1.Cells[i + 2, 5] = " " + phone + " ";
                sheet1.Cells[i + 2, 6] = " " + c.FullRealAddress + " ";
            }

            sheet1.Range["A1", "K1"].EntireColumn.AutoFit();
        }
    }
}
