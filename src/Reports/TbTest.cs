/*
 * Prints a TB test result request form, one page per client from the filter's selected clients.
 * PreloadData takes that list. Each PrintPage call puts the plain header into a RepTable grid and
 * adds the client's name and Medicaid number on underlined lines. It then adds blank Skin test and
 * Chest X-Ray rows for date and result, and the client's PCP name with signature and date lines.
 * The grid is printed in one call. currentClient tracks paging and resets on the first page.
 */
using System;
using System.Drawing;

namespace Reports
{
	/// <summary>
	/// Request for the Result of TB Tests
	/// </summary>
	public class TbTest : PrintReport
	{
		public TbTest()
			: base("Request for the Result of TB Tests") 
		{
		}
		public override bool PreloadData(System.Data.IDbConnection conn)
		{
			// Reuses the filter's selected clients in their given order; the connection is not
			// used.
			clients_ = Filter.SelectedClients; 
			return true;
		}


		private Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

		string styleBold = "fontFamily:Times New Roman;fontSize:14;fontStyle:bold";
		string style = "fontFamily:Times New Roman;fontSize:14";
		string styleData = "fontFamily:Arial;fontSize:12;fontStyle:bold";
		Pen pen = new Pen(System.Drawing.Brushes.Black, 0.01f);

		int currentClient = 0;

		public override void PrintPage(System.Drawing.Printing.PrintPageEventArgs e)
		{
			float y = page.Top;

			RepTable.Table table = new RepTable.Table();
			table.Location = new PointF(page.Left + 0.5f, y + 0.1f);
			table.Width = page.Width * 0.8f;
			table.margin = 0f;

			RectangleF bnd = new RectangleF();

			// The header is added as rows of this table rather than drawn directly, so it is
			// printed only by the table.Print call further down.
			PlainHeader(table);

			if (currentPage_ == 1) {
				currentClient = 0;
			}

			// One form per page; the paging check at the end advances by this amount.
			int maxpplpage = 1;

			// table.Print sits inside this block, so when no client remains nothing is drawn, not
			// even the header rows.
			if (currentClient < clients_.Count)
			{
				Client cl = clients_[currentClient];
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.AddObjectRow(0, table.Rows.Count,
					new object[] { "REQUEST FOR THE RESULT OF TB TESTS", styleBold + ";align:center" },
					e.Graphics);
				table.Add(0, table.Rows.Count, " ");
				// Label column 0 and name column 1 are fitted to their text; cells 1 and 2 both
				// get bottom borders, so the underline runs past the name into the empty cell.
				RepTable.Table t = table.AddObjectRow(0, table.Rows.Count,
					new object[] { "Client’s name: ", styleBold, cl.FullName, styleData, " ", "" },
					e.Graphics);
				t.Columns[0].AdjustWidthByCell(0, e.Graphics);
				t.Columns[1].AdjustWidthByCell(0, e.Graphics);
				t.GetCell(1, 0).bottomBorderWidth = 0.01f;
				t.GetCell(2, 0).bottomBorderWidth = 0.01f;




				table.Add(0, table.Rows.Count, " ");

				// The Medicaid row uses the same layout, but only the number cell is underlined.
				t = table.AddObjectRow(0, table.Rows.Count,
					new object[] { "Medicaid # ", styleBold, cl.Medicaid, styleData, " ", "" },
					e.Graphics);
				t.Columns[0].AdjustWidthByCell(0, e.Graphics);
				t.Columns[1].AdjustWidthByCell(0, e.Graphics);
				t.GetCell(1, 0).bottomBorderWidth = 0.01f;
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");

				// Full-width paragraph whose trailing blank lines are part of the text and add
				// space before the next row; the row height grows to fit.
				t = table.AddObjectRow(0, table.Rows.Count, new object[] { 
					"According to the “Rules of Department of Human Resources for Adult Day Centers” Maple Grove Adult Day Services, LLC shall obtain evidence that the Client of EVNENIA center is free of active Tuberculosis based upon the results of a negative tuberculin skin test or chest X-ray.\n\n", style }, e.Graphics);
				t.Columns[0].Width = table.Width;
				t.Rows[0].AdjustHeightByCell(0, e.Graphics);

				table.Add(0, table.Rows.Count, " ");
				table.AddObjectRow(0, table.Rows.Count, new object[] { "Tests given:", styleBold }, e.Graphics);



				// Each test gets two date and result rows; the second starts with spaces instead
				// of the label.
				table.AddObjectRow(0, table.Rows.Count, new object[] {
					"_____ Skin test", style,
					"Date ____________", style,
					"Result ____________", style }, e.Graphics);
                table.Add(0, table.Rows.Count, " ");

				table.AddObjectRow(0, table.Rows.Count, new object[] {
					"               ", style, 
					"Date ____________", style,
					"Result ____________", style }, e.Graphics);
				table.Add(0, table.Rows.Count, " ");
				table.AddObjectRow(0, table.Rows.Count, new object[] {
					"_____ Chest X-Ray", style,
					"Date ____________", style,
					"Result ____________", style }, e.Graphics);
				table.Add(0, table.Rows.Count, " ");
				table.AddObjectRow(0, table.Rows.Count, new object[] {
					"               ", style, 
					"Date ____________", style,
					"Result ____________", style }, e.Graphics);
				table.Add(0, table.Rows.Count, " ");

				
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");
				table.Add(0, table.Rows.Count, " ");

                // Looks up the client's doctor; when the lookup returns null, the name cell is
                // left empty.
                TELBELIA.DomainModel.Cloud.Common.Doctor doc = TELBELIA.Persistence.Facade.Common.DoctorService.Get(cl);
				t = table.AddObjectRow(0, table.Rows.Count,
					new object[] { "Client’s PCP’s name: ", styleBold, doc==null ? "" : doc.Name, styleData, "", "" },
					e.Graphics);
				// The three PCP rows share one layout: label column fitted to its text, column 2
				// fixed at 1 unit, and a line under value cell 1.
				t.Columns[0].AdjustWidthByCell(0, e.Graphics);
				t.Columns[2].Width = 1f;
				t.GetCell(1, 0).bottomBorderWidth = 0.01f;

                table.Add(0, table.Rows.Count, " ");

				t = table.AddObjectRow(0, table.Rows.Count,
					new object[] { "Client’s PCP’s signature: ", styleBold, " ", styleBold, " ", "" },
					e.Graphics);
				t.Columns[0].AdjustWidthByCell(0, e.Graphics);
				t.Columns[2].Width = 1f;
				t.GetCell(1, 0).bottomBorderWidth = 0.01f;

                table.Add(0, table.Rows.Count, " ");

				t = table.AddObjectRow(0, table.Rows.Count,
					new object[] { "Date", styleBold, " ", styleBold, "", "" },
					e.Graphics);
				t.Columns[0].AdjustWidthByCell(0, e.Graphics);
				t.Columns[2].Width = 1f;
				t.GetCell(1, 0).bottomBorderWidth = 0.01f;


				// Everything, the header included, is drawn in this one call.
				table.Print(e.Graphics, ref bnd);

			}





			// Same paging rule as the consent form: advance by one and ask for another page while
			// more than one client is left from the current index.
			if (clients_.Count - currentClient > maxpplpage)
			{
				currentClient += maxpplpage;
				e.HasMorePages = true;
			}
		}
	}
}
