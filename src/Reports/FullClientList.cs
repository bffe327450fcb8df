/*
 * Prints a landscape list of the clients active on the filter's day, in a table with number, name,
 * phone, address, room, city, state and zip columns. PreloadData loads those clients. Each
 * PrintPage call prints a title row, works out how many clients fit in the remaining height, adds
 * that many rows and advances currentClient, asking for another page while clients remain.
 */
using System;
using System.Drawing;

namespace Reports
{
	/// <summary>
	/// Full list of active clients
	/// </summary>
	public class FullClientList : PrintReport
	{
		public FullClientList()
			: base("Full Client List")
		{
			doc_.DefaultPageSettings.Landscape = true;
		}
		public override bool PreloadData(System.Data.IDbConnection conn)
		{
			// Only the date part of the filter day is kept; the same value titles every page.
			dt_ = Filter.Day.Date;
			return Client.LoadActiveClients(dt_, conn, clients_);
		}

		private DateTime dt_;
		private Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

		string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
		string style = "fontFamily:Arial;fontSize:10";
		string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
		string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
		string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
		string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
		Pen pen = new Pen(System.Drawing.Brushes.Black, 0.01f);

		int currentClient = 0;
		float rowHeight = 0.2f;
		float sepWidth = 0.3f;

		public override void PrintPage(System.Drawing.Printing.PrintPageEventArgs e)
		{
			float y = page.Top;

			RepTable.Table table = new RepTable.Table();
			table.Location = new PointF(page.Left, y + 0.1f);
			table.Width = page.Width;
			table.margin = 0f;

			RectangleF bnd = new RectangleF();

			table.AddObjectRow(0, table.Rows.Count,
				new object[] { "Client's List on " + DTime.ToMMddyyyy(dt_, "/"), styleBold },
				e.Graphics);
			table.Print(e.Graphics, ref bnd);
			y = bnd.Bottom;
			float freeHeight = page.Height - y;

			// Reset on the first page so that reprinting starts from the first client.
			if (currentPage_ == 1) {
				currentClient = 0;
			}

			float lineHeight = 0.2f;
			// The header takes one line height and each client row takes two, so count is
			// (freeHeight - 0.2) / 0.4: 7.5 units free gives 18.25, truncated to 18 clients.
			int count = (int)((freeHeight - lineHeight) / lineHeight / 2f);
			// Capped at the clients still unprinted, so the last page gets only the remainder.
			if (count > clients_.Count - currentClient)
				count = clients_.Count - currentClient;

			RepTable.Table list = table.AddTable(0, 8, count);
			list.Width = table.Width;
			list.Add(0, 0, "", styleBold);
			list.Add(1, 0, "Client's Name", styleBold);
			list.Add(2, 0, "Phone", styleBold);
			list.Add(3, 0, "Address", styleBold);
			list.Add(4, 0, "Room", styleBold);
			list.Add(5, 0, "City", styleBold);
			list.Add(6, 0, "State", styleBold);
			list.Add(7, 0, "Zip", styleBold);
			list.Rows[0].Height = lineHeight;
			for (int col = 0; col < list.Columns.Count; col++)
			{
				list.GetCell(col, 0).outerBorderWidth = 0.01f;
				// Every column except the address column is fitted to its content; the address
				// column is not fitted.
				if (col != 3)
					list.Columns[col].AdjustWidthByCell(0, e.Graphics);
			}

			for (int i = 0; i < count; i++)
			{
				Client cl = clients_[currentClient + i];
				// Row numbers continue across pages because they count from currentClient.
				list.Add(0, i + 1, (currentClient + i + 1).ToString(), style + ";align:center");

				string name = cl.FullName;
				// Names longer than 16 characters are split at ", " onto two lines.
				if (name.Length > 16)
					name = name.Replace(", ", "\n");
				list.Add(1, i + 1, name, styleTitle + ";align:center");

				// Joins both phones, then trims commas, spaces, dashes and parentheses from both
				// ends, so a missing phone leaves no leading or trailing separator; a remaining ",
				// " then becomes a line break.
				string phones = (cl.getString("Phone1") + ", " + cl.getString("Phone2")).Trim(new char[] { ',', ' ', '-', '(', ')' });
				phones = phones.Replace(", ", "\n");
				list.Add(2, i + 1, phones, style + ";align:center");

				string address = cl.getString("r_address");
				// Finds the first comma from the middle of the address onward and breaks the line
				// after it; for a 30-character address the search starts at index 15, and with no
				// such comma the address stays on one line.
				int pos = address.IndexOf(',', address.Length / 2);
				if (pos > 0)
					address = address.Substring(0, pos + 1).Trim() + "\n" + address.Substring(pos + 1);
				list.Add(3, i + 1, address, style + ";align:center");

				list.Add(4, i + 1, cl.getString("r_room"), style + ";align:center");
				list.Add(5, i + 1, cl.getString("r_city"), style + ";align:center");
				list.Add(6, i + 1, cl.getString("r_state"), style + ";align:center");
				list.Add(7, i + 1, cl.getString("r_zip"), style + ";align:center");
				// Client rows are twice the header height, matching the two-line budget used for
				// count.
				list.Rows[i + 1].Height = lineHeight * 2f;

				for (int col = 0; col < list.Columns.Count; col++)
				{
					list.GetCell(col, i + 1).outerBorderWidth = 0.01f;
					if (col != 3)
						list.Columns[col].AdjustWidthByCell(i + 1, e.Graphics);
				}
			}

			table.Print(e.Graphics, ref bnd);

			// If unprinted clients remain beyond this page's count, advance and request another
			// page.
			if (clients_.Count - currentClient > count)
			{
				currentClient += count;
				e.HasMorePages = true;
			}
		}
	}
}
