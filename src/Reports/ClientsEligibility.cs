/*
 * Prints a paged list of active clients for a chosen day, with each client's eligibility status,
 * check date and provider. PreloadData loads the clients and an eligibility list keyed by Medicaid
 * number. PrintPage then builds a title table and a nested grid for each page, fills as many rows
 * as fit, and uses currentClient to carry the position over to the next page.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;

namespace Reports
{
	public class ClientsEligibility: PrintReport
	{
		private DateTime dt_;
		private Client.List_t clients_ = new Client.List_t();
				
		private string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
		private string style = "fontFamily:Arial;fontSize:10";
		private string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
		private string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
		private string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
		private string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";

		private Pen pen = new Pen(Brushes.Black, 0.01F);
		/// <summary>
		/// Index of the first client on the current page. It is reset on page 1 so that a reprint
		/// starts from the top.
		/// </summary>
		private int currentClient = 0;
		private float rowHeight = 0.2F;
		private float sepWidth = 0.3F;

		private Dictionary<string, CALSAVIA.Eligibility> eligibilities_ = new Dictionary<string, CALSAVIA.Eligibility>();

		public ClientsEligibility()
			:base("Clients eligibility")
		{
		}

		/// <summary>
		/// Eligibility is loaded only if the clients loaded, through a separate billing connection
		/// that is opened and closed around the call. The result is false if either load reports
		/// failure.
		/// </summary>
		public override bool PreloadData(IDbConnection conn)
		{
			dt_ = Filter.Day.Date;
			bool isOk = Client.LoadActiveClients(dt_, conn, clients_);

			// Cleared first so entries from an earlier preload do not remain when the list is
			// reloaded.
			eligibilities_.Clear();

			if (isOk) {
				IDbConnection conn1 = BillingDBUtils.OpenBillingConnection;
				isOk = CALSAVIA.Eligibility.LoadList(conn1, null, eligibilities_);
				BillingDBUtils.CloseBillingConnection(conn1);
			}

			return isOk;
		}

		public override void PrintPage(PrintPageEventArgs e)
		{
			float top = page.Top;

			RepTable.Table table = new RepTable.Table();

			table.Location = new PointF(page.Left, top + 0.1F);
			table.Width = page.Width;
			table.margin = 0;

			RectangleF size = new RectangleF();

			table.AddObjectRow(0, table.Rows.Count, 
				new object[] {
					"Client's Eligibility", styleBold,
					" on ", styleBold, DTime.ToMMddyyyy(dt_, "/"), styleBold},
				e.Graphics);

			table.Print(e.Graphics, ref size);
			top += size.Height + size.Location.Y;

			// Rows may use 90% of the page height minus the height of the title block.
			float rowsHeight = page.Height * 0.9F - size.Height;

			if (currentPage_ == 1) {
				currentClient = 0;
			}

			float headerHeight = 0.2F;
			// Whole 0.2-unit rows that fit after the header; for example, 9.0 available gives (9.0
			// - 0.2) / 0.2 = 44 rows, then capped at the clients still remaining.
			int tableRows = (int)((rowsHeight - headerHeight) / headerHeight);

			if (tableRows > clients_.Count - currentClient) {
				tableRows = clients_.Count - currentClient;
			}

			RepTable.Table rTable = table.AddTable(0, 6, tableRows);
			rTable.Width = table.Width;

			// These Add calls take the column first and the row second; row 0 is the header.
			rTable.Add(0, 0, "", styleBold);
			rTable.Add(1, 0, "Last Name", styleBold);
			rTable.Add(2, 0, "First Name", styleBold);
			rTable.Add(3, 0, "Medicaid", styleBold);
			rTable.Add(4, 0, "Eligible", styleBold);
			rTable.Add(5, 0, "Check Date", styleBold);
			rTable.Add(6, 0, "Provider Name", styleBold);

			rTable.Rows[0].Height = headerHeight;

            for (int col = 0; col < rTable.Columns.Count; col++)
            {
				rTable.GetCell(col, 0).outerBorderWidth = 0.01F;
                rTable.Columns[col].AdjustWidthByCell(0, e.Graphics);
            }

            for (int row = 0; row < tableRows; row++)
            {
				Client client = clients_[currentClient + row];
				
				rTable.Add(0, row + 1, (currentClient + row + 1).ToString(), 
					style + ";align:center");
				rTable.Add(1, row + 1, client.LastName, style + ";align:center");
				rTable.Add(2, row + 1, client.FirstName, style + ";align:center");
				rTable.Add(3, row + 1, client.Medicaid, style + ";align:center");

				// A client with no entry under their Medicaid number prints "unknown" and leaves
				// the date and provider blank.
				CALSAVIA.Eligibility elig = eligibilities_.ContainsKey(client.Medicaid) ?
					eligibilities_[client.Medicaid] : null;

				// Unknown and ineligible rows use the bold style without centre alignment, so they
				// stand out from eligible rows.
				rTable.Add(4, row + 1, elig == null ? " unknown " :
					(elig.IsEligible? "yes" : "no"),
					(elig == null || !elig.IsEligible) ? 
						styleBold : style + ";align:center");
				rTable.Add(5, row + 1, elig == null ? " " : 
					DTime.ToMMddyyyy(elig.getDate("date"), "/"),
					style + ";align:center");
				rTable.Add(6, row + 1, elig == null ? "" : elig.getString("provider_name"),
					style);

                rTable.Rows[row + 1].Height = headerHeight;
                for (int col = 0; col < rTable.Columns.Count; col++)
                {
					rTable.GetCell(col, row + 1).outerBorderWidth = 0.01F;
                    rTable.Columns[col].AdjustWidthByCell(row + 1, e.Graphics);
                }
            }
			table.Print(e.Graphics, ref size);

			// Another page is requested only when clients remain beyond this page; otherwise
			// printing ends here.
			if (clients_.Count - currentClient > tableRows) {
				currentClient += tableRows;
				e.HasMorePages = true;
			}
		}
	}
}
