/*
 * Prints a photograph consent form, one page per client, taken from the filter's selected clients.
 * PreloadData captures that list; PrintPage is then called once per page. Each call prints the
 * header, lays the form out in a nested RepTable grid, and advances currentClient, setting
 * HasMorePages while clients remain. The counter resets on the first page, so printing again
 * starts from the first client.
 */
using System;
using System.Drawing;

namespace Reports
{
	/// <summary>
	/// Consent to photograph
	/// </summary>
	public class ConsentPhotograph : PrintReport
	{
		public ConsentPhotograph()
			: base("CONSENT TO PHOTOGRAPH")
		{
		}
		public override bool PreloadData(System.Data.IDbConnection conn)
		{
			// Uses the filter's selected clients in their given order; the connection is not used.
			clients_ = Filter.SelectedClients;
			return true;
		}

		private Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

		string styleTitle = "fontFamily:Arial;fontSize:13;fontStyle:bold";
		string style = "fontFamily:Arial;fontSize:11";
		string styleSmall = "fontFamily:Arial;fontSize:9;align:center";
		string styleBold = "fontFamily:Arial;fontSize:10;fontStyle:bold";
		string styleData = "fontFamily:Arial;fontSize:11;fontStyle:bold";
		string styleCheck = "fontFamily:Arial;fontSize:10;fontStyle:bold;align:right";
		Pen pen = new Pen(System.Drawing.Brushes.Black, 0.01f);

		/// <summary>
		/// Index of the next client to print; it persists between PrintPage calls and is the only
		/// paging state.
		/// </summary>
		int currentClient = 0;

		public override void PrintPage(System.Drawing.Printing.PrintPageEventArgs e)
		{
			float y = page.Top;
			PrintPlainHeader(e, ref y);

			RepTable.Table table = new RepTable.Table();
			table.Location = new PointF(page.Left + 0.5f, y + 0.1f);
			table.Width = page.Width * 0.9f;
			table.margin = 0f;

			RectangleF bnd = new RectangleF();

			// Reset on the first page so that a second print of the same report starts again from
			// client 0.
			if (currentPage_ == 1) {
				currentClient = 0;
			}

			// One form per page; the paging check at the end advances by this amount.
			int maxpplpage = 1;

			// With no clients, or after the last one, only the header is printed.
			if (currentClient < clients_.Count)
			{
				Client cl = clients_[currentClient];
				// Blank rows act as vertical spacing; table.Rows.Count places each new row at the
				// bottom.
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.AddObjectRow(0, table.Rows.Count,
					new object[] { "CONSENT TO PHOTOGRAPH", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center" },
					e.Graphics);
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");

				// Fill-in row: column 0 is fitted to "I," and the name cell gets a thin bottom
				// border so the client's name sits on a line.
				RepTable.Table t = table.AddObjectRow(0, table.Rows.Count,
					new object[] { "I,", styleBold, cl.FullName, styleTitle + ";align:center", " ,   a current Client ", style, "", "" },
					e.Graphics);
				t.Columns[0].AdjustWidthByCell(0, e.Graphics);
				t.GetCell(1, 0).bottomBorderWidth = 0.01f;

				table.Add(0, table.Rows.Count, " ");

				t = table.AddObjectRow(0, table.Rows.Count, new object[] {
					"of Maple Grove Adult Day Services, LLC hereby authorize the Maple Grove Adult Day Services, LLC staff or other designated person(s) to take:", style }, e.Graphics);
				// Full-width paragraph row whose height grows to fit the wrapped text.
				t.Columns[0].Width = table.Width;
				t.Rows[0].AdjustHeightByCell(0, e.Graphics);

				table.Add(0, table.Rows.Count, " ");

				t = table.AddTable(0, 4, 3);
				t.Width = table.Width;
				t.Columns[0].Width = 0.5f;
				t.Add(2, 0, "Photographs of me for identification purposes", style);
				t.Add(3, 0, "Yes   (   )     No   (   )", style);
				t.Columns[3].AdjustWidthByCell(0, e.Graphics);
				// Column 2 takes the width left after columns 0, 1 and 3 and a 0.5 margin, so the
				// question text fills the space before the Yes/No column, which is fitted to its
				// own text.
				t.Columns[2].Width = t.Width - t.Columns[0].Width - t.Columns[1].Width - t.Columns[3].Width - 0.5f;
				t.Rows[1].Height = 0.2f;

				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");

				t = table.AddObjectRow(0, table.Rows.Count, new object[] {
					"I understand that any photographs taken will be placed in and remain part of my medical record.", style }, e.Graphics);
				t.Columns[0].Width = table.Width;
				t.Rows[0].AdjustHeightByCell(0, e.Graphics);

				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");

				// Signature grid: rows 0 and 2 hold underlined value lines with their captions
				// below them in rows 1 and 3; columns 0, 2 and 4 hold fields, and columns 1 and 3
				// are gaps a twentieth of the width wide.
				t = table.AddTable(0, table.Rows.Count, 5, 4);
				t.Width = table.Width;
				t.Columns[1].Width = table.Width / 20f;
				t.Columns[3].Width = table.Width / 20f;
				t.Add(0, 0, cl.FullName, styleData);
				t.GetCell(0, 0).bottomBorderWidth = 0.01f;
				t.Add(0, 1, "Client’s name:", styleBold);
				t.Add(2, 0, " ", styleData);
				t.GetCell(2, 0).bottomBorderWidth = 0.01f;
				t.Add(2, 1, "Client’s signature:", styleBold);
				t.Add(4, 0, " ", styleData);
				t.GetCell(4, 0).bottomBorderWidth = 0.01f;
				t.Add(4, 1, "Authorized Representative’s signature:", styleBold);
				// Column 4 is fitted to its caption in row 1; columns 0 and 2 get no fixed width
				// here.
				t.Columns[4].AdjustWidthByCell(1, e.Graphics);

				// The administrator's name line is printed blank, to be filled in by hand.
				string adminName = "";
				t.Add(0, 2, adminName, styleData);
				t.GetCell(0, 2).bottomBorderWidth = 0.01f;
				t.Add(0, 3, "Administrator's name:", styleBold);
				t.Add(2, 2, " ", styleData);
				t.GetCell(2, 2).bottomBorderWidth = 0.01f;
				t.Add(2, 3, "Signature:", styleBold);
				t.Add(4, 2, " ", styleData);
				t.GetCell(4, 2).bottomBorderWidth = 0.01f;
				t.Add(4, 3, "Date:", styleBold);

				table.Print(e.Graphics, ref bnd);
			}

			// Worked case with 3 clients: pages print clients 0, 1 and 2; after the third page, 3
			// - 2 = 1 is not more than 1, so printing stops.
			if (clients_.Count - currentClient > maxpplpage)
			{
				currentClient += maxpplpage;
				e.HasMorePages = true;
			}
		}
	}
}
