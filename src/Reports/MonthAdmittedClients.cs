/*
 * Prints a numbered list of clients whose enrolment date falls in the month set in Filter.Month
 * and who were active during that month. PreloadData builds the list once. PrintPage prints a
 * title row and as many client rows as fit, keeps currentClient between pages and sets
 * HasMorePages until the list is used up.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Data;

using Sql;
using Reports;
using RepTable;
using CMN;

using DiagramCtrl;

namespace Reports
{
	public class MonthAdmittedClients : PrintReport
	{
		DateTime dt_;
		BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();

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

		public MonthAdmittedClients()
			: base("Renew Personal Information List")
		{
		}

		/// <summary>
		/// Keeps clients whose enrolment date as of today has the same month number as dt_ and who
		/// are active from dt_ to one day before dt_ plus a month; for dt_ on 1 March that range is
		/// 1 to 31 March.
		/// </summary>
		private void MonthFilter(BaseObject<Client>.List_t clients)
		{
			clients_.Clear();
			foreach (Client c in clients)
			{
				DTime dt = c.EnrollDate(DateTime.Now.Date, false);
				if (dt != null && dt.Date.Month == dt_.Month)
				{
					if (c.IsActive(dt_, dt_.AddMonths(1).AddDays(-1)))
					{
						clients_.Add(c);
					}
				}
			}
		}

		public override bool PreloadData(IDbConnection conn)
		{
			dt_ = Filter.Month.Date;
			MonthFilter(Client.AllClients());

			return true;
		}

		public override void PrintPage(PrintPageEventArgs e)
		{
			float y = page.Top;
			Table t = new RepTable.Table();
			t.Location = new PointF(page.Left, y + 0.1f);
			t.Width = page.Width;
			t.margin = 0;
			RectangleF size = new RectangleF();
			t.AddObjectRow(0, t.Rows.Count, new object[] { 
				"Renew Personal Information List", styleBold, 
				DTime.Months[dt_.Month-1], styleBold, dt_.Year.ToString(), styleBold }, e.Graphics);
			t.Print(e.Graphics, ref size); y += size.Height + size.Location.Y;

			float clientsHeight = page.Height * 0.9f - size.Height;
			// Page 1 restarts at the first client so a repeated print begins at the top.
			if (currentPage_ == 1)
			{
				currentClient = 0;
			}

			float rh = 0.2f;
			// Rows that fit below the title, less one row for the header; with clientsHeight 8.7,
			// (8.7 - 0.2) / 0.2 = 42.5 truncates to 42, then the count is capped at the clients
			// left.
			int rows = (int)((clientsHeight - rh) / rh);
			if (rows > clients_.Count - currentClient)
				rows = clients_.Count - currentClient;
			
			Table tc = t.AddTable(0, 5, rows);
			tc.Width = t.Width;
			tc.Add(0, 0, "", styleBold);
			tc.Add(1, 0, "Last Name", styleBold);
			tc.Add(2, 0, "First Name", styleBold);
			tc.Add(3, 0, "Admission date", styleBold);
			tc.Add(4, 0, "Comments", styleBold);
			tc.Rows[0].Height = rh;
			for (int k = 0; k < tc.Columns.Count; k++) 
			{ 
				tc.GetCell(k, 0).outerBorderWidth = 0.01f;
				if (k < 4) 
					tc.Columns[k].AdjustWidthByCell(0, e.Graphics); 
			}
			
			for (int k = 0; k < rows; k++)
			{
				Client c = clients_[currentClient + k];
				// Numbering uses the overall index, so it continues across pages.
				tc.Add(0, k+1, (currentClient + k + 1).ToString(), style+";align:center");
				tc.Add(1, k+1, c.LastName, style + ";align:center");
				tc.Add(2, k+1, c.FirstName, style + ";align:center");
				tc.Add(3, k+1, DTime.ToMMddyyyy(c.EnrollDate(DateTime.Now.Date, false),@"/"), style + ";align:center");
				tc.Add(4, k+1, "", style + ";align:center");
				tc.Rows[k+1].Height = rh;
				for (int j = 0; j < tc.Columns.Count; j++) 
				{ 
					tc.GetCell(j, k + 1).outerBorderWidth = 0.01f;
					if (j < 4) 
						tc.Columns[j].AdjustWidthByCell(k + 1, e.Graphics); 
				}
			}
			t.Print(e.Graphics, ref size);

			// More clients remain, so the next page starts after the rows just printed.
			if (clients_.Count - currentClient > rows)
			{
				currentClient += rows;
				e.HasMorePages = true;
			}
		}
	}
}
