/*
 * Prints one form page per letter that carries MIF data, taken from the list given to the
 * constructor. PrintPage builds the whole form as nested RepTable tables from the MIF's fields and
 * prints it. It then moves the shared index current to the next letter with MIF data and asks for
 * another page while one remains. The Print* section methods instead draw single sections straight
 * onto the page. Each starts at the shared vertical cursor y and moves it down by the printed
 * height plus dy, so within a page they must be called top to bottom.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using Reports;
using RepTable;
using CMN;

using DiagramCtrl;

namespace Reports
{
	public class MIFReport : PrintReport
	{
		/// <summary>
		/// Letters to print, in order; entries whose MIF is null are skipped by PrintPage but are
		/// still recorded by BeforeEndPrint.
		/// </summary>
		private BaseObject<Letter>.List_t mifList_ = new BaseObject<Letter>.List_t();
		/// <summary>
		/// Index into mifList_ of the letter being printed; reset on page 1 and advanced by
		/// PrintPage after each form.
		/// </summary>
		int current = 0;

		/// <summary>
		/// Style strings are semicolon-separated key:value lists; some callers append further keys
		/// such as ";align:far" or ";align:center".
		/// </summary>
		string styleTitle = "fontSize:14;fontStyle:bold;align:center";
		string styleDataCenter = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
		string styleData = "fontFamily:Arial;fontSize:12;fontStyle:bold";

		string styleCenter10 = "fontSize:10;align:center";
		string styleCenterBold10 = "fontSize:10;align:center;fontStyle:bold";
		string style = "fontSize:10;";
		string style10Bold = "fontSize:10;fontStyle:bold";
		string style11Bold = "fontSize:11;fontStyle:bold";
		string small = "fontSize:8;fontStyle:bold;";

		/// <summary>
		/// Vertical cursor in page units, shared by the Print* section methods; each one reads it
		/// as its top and leaves it below what it drew.
		/// </summary>
		float y = 0;
		/// <summary>
		/// Thin pen passed to every checkbox call for the box outline.
		/// </summary>
		Pen pen = new Pen(Brushes.Black, 0.01f);
		/// <summary>
		/// Gap added below each line the section methods draw.
		/// </summary>
		float dy = 0.2f;

		/// <summary>
		/// Wraps one letter so the report prints a single form; a null letter is still recorded by
		/// BeforeEndPrint, with id 0.
		/// </summary>
		public MIFReport(Letter mif)
		{
			mifList_.Add(mif);
		}

		public MIFReport(BaseObject<Letter>.List_t mif)
		{
			mifList_.AddRange(mif);
		}

		/// <summary>
		/// Logs one "MIF" print record per list entry, including letters skipped for lacking MIF
		/// data, and uses id 0 for a null entry.
		/// </summary>
		public override void BeforeEndPrint()
		{
			foreach (Letter mif  in mifList_) 
				AddPrintRecord("MIF", mif == null ? 0 : mif.Id);
		}

		/// <summary>
		/// Letter at index current, or null once current has moved past the last entry.
		/// </summary>
		Letter CurrentMIF
		{
			get
			{
				return current < mifList_.Count ? mifList_[current] : null;
			}
		}

		/// <summary>
		/// Prints text centred across the full page width at y, then moves y below it.
		/// </summary>
		public void PrintTitle(PrintPageEventArgs e, string text)
		{
			SizeF size = new SizeF();
			RectangleF rc = new RectangleF(
				page.Left, y, page.Width, page.Height);
			PrintString(e, text, styleDataCenter, rc, ref size);
			y += size.Height + dy;
		}

		/// <summary>
		/// Draws two direction checkboxes side by side, each in half the page width: direction 1
		/// ticks the left box and 2 ticks the right.
		/// </summary>
		public void PrintDirection(PrintPageEventArgs e)
		{
			MIF m = CurrentMIF.MIF;
			if (m == null)
				return;

			RectangleF rc = new RectangleF(
				page.Left, y, page.Width / 2, page.Height);
			RectangleF rc1 = new RectangleF(
				page.Left + page.Width / 2, y, page.Width / 2, page.Height);
			RectangleF rcSize = new RectangleF();
			PrintCentralCheckBox(e, (uint)m.get("direction") == 1, " Provider to SOURCE", style, rc, ref rcSize, false, pen);
			PrintCentralCheckBox(e, (uint)m.get("direction") == 2, " SOURCE to Provider", style, rc1, ref rcSize, false, pen);
			// rcSize is overwritten by each checkbox call, so y advances by the height of the
			// second box.
			y += rcSize.Height + dy;
		}

		public void PrintTypes(PrintPageEventArgs e)
		{
			MIF m = CurrentMIF.MIF;
			if (m == null)
				return;

			// Eight equal columns: the four type boxes take columns 0 to 3, the label spans 4 and
			// 5, and Yes/No take 6 and 7; with page.Width 8, cx is 1 and the label starts at
			// page.Left + 4.
			float cx = page.Width/8;
			RectangleF rc = new RectangleF(
				page.Left, y, cx, page.Height);
			RectangleF rc1 = new RectangleF(
				page.Left + cx, y, cx , page.Height);
			RectangleF rc2 = new RectangleF(
				page.Left + cx*2, y, cx, page.Height);
			RectangleF rc3 = new RectangleF(
				page.Left + cx*3, y, cx , page.Height);
			RectangleF rc4 = new RectangleF(
				page.Left + cx * 4, y, cx *2, page.Height);
			RectangleF rc5 = new RectangleF(
				page.Left + cx * 6, y, cx , page.Height);
			RectangleF rc6 = new RectangleF(
				page.Left + cx * 7, y, cx, page.Height);

			RectangleF rcSize = new RectangleF();

			PrintCentralCheckBox(e, m.Type == MIF.Types.Initial, " Initial", style, rc, ref rcSize, false, pen);
			PrintCentralCheckBox(e, m.Type == MIF.Types.Change, " Change", style, rc1, ref rcSize, false, pen);
			PrintCentralCheckBox(e, m.Type == MIF.Types.Discharge, " Discharge", style, rc2, ref rcSize, false, pen);
			PrintCentralCheckBox(e, m.Type == MIF.Types.FYI, " FYI", style, rc3, ref rcSize, false, pen);

			SizeF size = new SizeF();
			PrintString(e, "Response Required?", style, rc4, ref size);
			// resp 1 ticks Yes and 2 ticks No; any other value leaves both boxes empty.
			PrintCentralCheckBox(e, (uint)m.get("resp") == 1, " Yes", style, rc5, ref rcSize, false, pen);
			PrintCentralCheckBox(e, (uint)m.get("resp") == 2, " No", style, rc6, ref rcSize, false, pen);

			y += rcSize.Height + dy;
		}

		public void PrintServices(PrintPageEventArgs e)
		{
			MIF m = CurrentMIF.MIF;
			if (m == null)
				return;

			// Nine columns: the label spans two, and service k (1 to 7) sits in column k+1, so
			// service 1 starts at page.Left + 2*cx and service 7 ends at the right edge.
			float cx = page.Width/9;
			RectangleF rc = new RectangleF(
				page.Left, y, cx * 2, page.Height);
			RectangleF rcSize = new RectangleF();

			SizeF size = new SizeF();
			// Titles are matched by position: a serviceType of k ticks the box labelled
			// titles[k-1].
			string titleString = "EVNENIA,ALS,ERS,HDM,HDS,PCS,EPS";
			string[] titles = titleString.Split(new char[] { ',' });
			PrintString(e, "Service Type", style, rc, ref size);
			for (int k = 1; k <= 7; k++)
			{
				RectangleF rcc = new RectangleF(
					page.Left + cx * (k+1), y, cx, page.Height);
				// The stored value is unboxed as uint before being compared with the int k.
				PrintCentralCheckBox(e, (int)(uint)m.get("serviceType") == k, " " + titles[k - 1], style, rcc, ref rcSize, false, pen);
			}

			y += rcSize.Height + dy;
		}

		/// <summary>
		/// Prints the Initial section on three lines: the No box with the reason, the admission
		/// date, then the Yes box with the start date and frequency lines.
		/// </summary>
		public void PrintInitial(PrintPageEventArgs e)
		{
			Letter l = CurrentMIF;
			MIF m = l.MIF;
			if (m == null)
				return;

			float cx = page.Width/8;
			RectangleF rc = new RectangleF(
				page.Left, y, cx * 2, page.Height);
			SizeF size = new SizeF();
			RectangleF rcSize = new RectangleF();

			PrintString(e, "Service offered?", style, rc, ref size);

			rc = new RectangleF(
				page.Left + cx * 2, y, cx, page.Height);
			// i_offered may be absent, so it is read once and null-checked; 2 ticks No here and 1
			// ticks Yes further down.
			object o = m.get("i_offered");
			PrintCentralCheckBox(e, o != null && (uint)o == 2, " No", style, rc, ref rcSize, false, pen);

			rc = new RectangleF(
				page.Left + cx * 3, y, cx * 2, page.Height);
			PrintString(e, "Reason:", style, rc, ref size);

			rc = new RectangleF(
				page.Left + cx * 5, y, cx * 3, page.Height);
			PrintString(e, string.Format("{0}", m.get("i_no_reason")), style11Bold, rc, ref size);

			// y moves by the size of the last PrintString, the reason text.
			y += size.Height + dy;

			rc = new RectangleF(
				page.Left + cx * 3, y, cx * 2, page.Height);
			PrintString(e, "Admission date:", style, rc, ref size);

			rc = new RectangleF(
				page.Left + cx * 5, y, cx * 3, page.Height);
			// The admission date appears only on an Initial form and is the client's enrolment
			// date as of the letter date; other types print a blank.
			string data = (m.Type == MIF.Types.Initial) 
				? DTime.ToMMddyyyy(Client.Get(l.ClientId, false).EnrollDate(l.Date, true), @"/") : " "; 
			PrintString(e, data, style11Bold, rc, ref size);

			y += size.Height + dy;

			rc = new RectangleF(
				page.Left + cx * 2, y, cx, page.Height);
			PrintCentralCheckBox(e, o != null && (uint)o == 1, " Yes", style, rc, ref rcSize, false, pen);
			
			rc = new RectangleF(
				page.Left + cx * 3, y, cx * 2, page.Height);
			PrintString(e, "Date services initiated:", style, rc, ref size);

			rc = new RectangleF(
				page.Left + cx * 5, y, cx * 3, page.Height);
			DTime i_yes_date = m.get("i_yes_date") as DTime;
			string st = i_yes_date == null ? "" : i_yes_date.Date.ToString("MM/dd/yyyy");
			PrintString(e, st, style11Bold, rc, ref size);

			y += size.Height + dy;

			rc = new RectangleF(
				page.Left + cx * 3, y, cx * 2, page.Height);
			PrintString(e, "Frequency / Units:", style, rc, ref size);

			rc = new RectangleF(
				page.Left + cx * 5, y, cx * 3, page.Height);
			PrintString(e, string.Format("{0}", m.get("i_yes_units")), style11Bold, rc, ref size);

			// A double gap closes the section.
			y += size.Height + dy*2;
		}

		/// <summary>
		/// Lays out the nine change checkboxes CCheck(0) to CCheck(8) with CheckTitles at the same
		/// index: 0 and 1 on one line, 2 alone on the right, then the pairs 3/4, 5/6 and 7/8,
		/// followed by the explanation and the effective date.
		/// </summary>
		public void PrintChange(PrintPageEventArgs e)
		{
			MIF m = CurrentMIF.MIF;
			if (m == null)
				return;

			SizeF size = new SizeF();
			RectangleF rcSize = new RectangleF();
			RectangleF rc = new RectangleF(
				page.Left, y, page.Width / 2, page.Height);
			// The x argument places each box one eighth of the page into its half.
			PrintCheckBox(e, page.Left + page.Width/8, m.CCheck(0), MIF.CheckTitles[0], style, rc, ref rcSize, false, pen);

			rc = new RectangleF(
				page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8, m.CCheck(1), MIF.CheckTitles[1], style, rc, ref rcSize, false, pen);
			y += rcSize.Height + dy;

			// Box 2 is indented a fifth, not an eighth, of the page into the right half.
			rc = new RectangleF(
				page.Left + page.Width / 2 + page.Width / 5, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 5, m.CCheck(2), MIF.CheckTitles[2], style, rc, ref rcSize, false, pen);
			y += rcSize.Height + dy;

			rc = new RectangleF(
				page.Left + page.Width / 8, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 8, m.CCheck(3), MIF.CheckTitles[3], style, rc, ref rcSize, false, pen);

			rc = new RectangleF(
				page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8, m.CCheck(4), MIF.CheckTitles[4], style, rc, ref rcSize, false, pen);
			y += rcSize.Height + dy;

			rc = new RectangleF(
				page.Left + page.Width / 8, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 8, m.CCheck(5), MIF.CheckTitles[5], style, rc, ref rcSize, false, pen);

			rc = new RectangleF(
				page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8, m.CCheck(6), MIF.CheckTitles[6], style, rc, ref rcSize, false, pen);
			y += rcSize.Height + dy;

			rc = new RectangleF(
				page.Left + page.Width / 8, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 8, m.CCheck(7), MIF.CheckTitles[7], style, rc, ref rcSize, false, pen);

			rc = new RectangleF(
				page.Left + page.Width / 2 + page.Width / 8, y, page.Width / 2, page.Height);
			PrintCheckBox(e, page.Left + page.Width / 2 + page.Width / 8, m.CCheck(8), MIF.CheckTitles[8], style, rc, ref rcSize, false, pen);
			y += rcSize.Height + dy;

			rc = new RectangleF(
				page.Left, y, page.Width, page.Height);
			PrintString(e, "EXPLANATION:", style, rc, ref size, false);
			// The explanation text starts where the label ended, using the label width returned in
			// size.
			rc = new RectangleF(
				page.Left + size.Width, y, page.Width - size.Width, page.Height);
			PrintString(e, string.Format("{0}", m.get("c_text")), style11Bold, rc, ref size, false);
			y += size.Height + dy;

			rc = new RectangleF(
				page.Left, y, page.Width / 2, page.Height);
			// The label is right-aligned in the left half so it meets the date printed in the
			// right half.
			PrintString(e, "Effective Date of Change:", style +";align:far", rc, ref size, false);
			rc = new RectangleF(
				page.Left + page.Width / 2, y, page.Width / 2, page.Height);
			DTime c_date = m.get("c_date") as DTime;
			PrintString(e, c_date == null ? "" : c_date.Date.ToString("MM/dd/yyyy"), style11Bold, rc, ref size, false);
			y += size.Height + dy;
		}

		/// <summary>
		/// Called once per page; prints the form for the current letter with MIF data and sets
		/// HasMorePages while another such letter remains.
		/// </summary>
		public override void PrintPage(PrintPageEventArgs e)
		{
			// Page 1 restarts from the first letter, so printing the report again begins at the
			// top of the list.
			if (currentPage_ == 1)
			{
				current = 0;
			}
			while (current < mifList_.Count && CurrentMIF.MIF == null) current++;
			
			// Letters without MIF data are skipped first; if none remain, the page stays blank and
			// HasMorePages is left unset.
			if (current < mifList_.Count)
			{	
				MIF m = CurrentMIF.MIF;
				y = page.Top;
				// The whole form is one outer table anchored at the page's top-left; each
				// AddObjectRow appends a row built from entries given in value/style pairs, with
				// booleans carrying the checkbox states.
				Table t = new RepTable.Table();
				t.Location = new PointF(page.Left, page.Top);
				t.Width = page.Width;
				t.margin = 0;
				t.AddObjectRow(0, t.Rows.Count, new object[] { "SOURCE  MEMBER  INFORMATION  FORM", styleTitle }, e.Graphics);
				t.AddRowSpace(0.1f);

				Table locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] { " ", "",
						m.getUInt("direction") == 1, style, "Provider to SOURCE", style, " ", "-", " ", "-",   " ", "-",
						m.getUInt("direction") == 2, style, "SOURCE to Provider", style, " ", "" }, e.Graphics);
				// Narrow first and last columns inset the direction boxes from the page edges.
				locTable.Columns[0].Width = 0.2f;
				locTable.Columns[locTable.Columns.Count - 1].Width = 0.2f;
				locTable.AdjustAllColumns(0, e.Graphics);
				t.AddRowSpace(0.1f);

				// Initial is tested through m.Type, while the other types compare the raw type
				// value with 2, 3 and 4.
				locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] {	" ", "", 
						m.Type == MIF.Types.Initial, style, "Initial", style, " ", "-",
						m.getUInt("type") == 2, style, "Change", style, " ", "-",	" ", "-",
						m.getUInt("type") == 3, style, "Discharge", style, " ", "-",
						m.getUInt("type") == 4, style, "FYI", style, " ", "-", " ", "-", " ", "-",
						"Response Required?", style,
						m.getUInt("resp") == 1, style, "Yes", style, " ", "-",
						m.getUInt("resp") == 2, style, "No", style, " ", "" }, e.Graphics);
				locTable.Columns[0].Width = 0.2f;
				locTable.Columns[locTable.Columns.Count - 1].Width = 0.2f;
				locTable.AdjustAllColumns(0, e.Graphics);
				t.AddRowSpace(0.1f);

				locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] { "Provider Name:", style,	" ", "-",
						m.getString("provider").ToUpper(), styleDataCenter, " ", "-" },
					e.Graphics);
				locTable.AdjustAllColumns(0, e.Graphics);
				t.AddRowSpace(0.1f);

				locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] { "Member Name: ", style, m.getString("member"), styleDataCenter, " ", "-", " ", "-", " ", "-",  " ", "-",
						"Medicaid #", style, m.getString("medicaid"), styleDataCenter, " ", "-" }, e.Graphics, true);
				locTable.AdjustAllColumns(0, e.Graphics);
				t.AddRowSpace(0.1f);

				// Service boxes use the same 1-based numbering as PrintServices, with a spacer
				// pair between neighbours but none after the last.
				string titleString = "EVNENIA,ALS,ERS,HDM,HDS,PCS,EPS";
				string[] titles = titleString.Split(new char[] { ',' });
				ArrayList l = new ArrayList();
				l.Add("Service Type"); l.Add(style);
				for (int k = 1; k <= 7; k++)
				{
					l.Add(m.getUInt("serviceType") == k); l.Add(style);
					l.Add(titles[k-1]);l.Add(style); 
					if (k != 7) {l.Add(" "); l.Add("-"); }
				}
				locTable = t.AddObjectRow(0, t.Rows.Count, l.ToArray(), e.Graphics, true);
				locTable.AdjustAllColumns(0, e.Graphics);
				t.AddRowSpace(0.1f);

				t.AddObjectRow(0, t.Rows.Count, new object[] { "Initial", styleTitle }, e.Graphics);
				t.AddRowSpace(0.1f);

				locTable = t.AddTable(0, 8, 3);
				locTable.Width = t.Width;

				locTable.Add(0, 0, "Service offered?", style);
				locTable.Add(1, 0, " ", "-");
				locTable.Add(2, 0, m.getUInt("i_offered") == 2, style);
				locTable.Add(3, 0, "No", style);
				locTable.Add(4, 0, " ", "");
				locTable.Add(5, 0, "Reason:", style);
				locTable.Add(6, 0, m.getString("i_no_reason"), styleDataCenter);

				locTable.Add(2, 1, m.getUInt("i_offered") == 1, style);
				locTable.Add(3, 1, "Yes", style);
				locTable.Add(5, 1, "Admission date:", style);
				// Same rule as in PrintInitial: only an Initial form shows the client's enrolment
				// date as of the letter date.
				string data = (m.Type == MIF.Types.Initial) 
					? DTime.ToMMddyyyy(Client.Get(CurrentMIF.ClientId, false).EnrollDate(CurrentMIF.Date, true), @"/") : " "; 
				locTable.Add(6, 1, data, styleDataCenter);

				locTable.Add(5, 2, "Date services initiated:", style);
				locTable.Add(6, 2, DTime.ToMMddyyyy(m.getDate("i_yes_date"), "/"), styleDataCenter);

				locTable.Add(5, 3, "Frequency/Units:", style);
				locTable.Add(6, 3, m.getString("i_yes_units"), styleDataCenter);

				// Column 4 is narrowed to a 0.2 spacer between the checkbox titles and the labels,
				// and then each filled row, 0 to 3, is fitted separately.
				locTable.Columns[4].Width = 0.2f;
				locTable.AdjustAllColumns(0, e.Graphics);
				locTable.AdjustAllColumns(1, e.Graphics);
				locTable.AdjustAllColumns(2, e.Graphics);
				locTable.AdjustAllColumns(3, e.Graphics);
				t.AddRowSpace(0.1f);

				t.AddObjectRow(0, t.Rows.Count, new object[] { "Change/FYI", styleTitle }, e.Graphics);
				t.AddRowSpace(0.1f);

				// Columns 0, 3 and 6 hold spacers; row 1 carries only box 2, which is placed in a
				// table nested in column 5.
				locTable = t.AddTable(0, 7, 5);
				locTable.Width = t.Width;
				locTable.Add(0, 0, " ", "-");
				locTable.Add(6, 0, " ", "-");
				locTable.Add(1, 0, m.CCheck(0),			style);
				locTable.Add(2, 0, MIF.CheckTitles[0],	style);
				locTable.Add(3, 0, " ", "-");
				locTable.Add(4, 0, m.CCheck(1),			style);
				locTable.Add(5, 0, MIF.CheckTitles[1],	style);
				// Row 0 is fitted before the nested table is added, because f takes its width from
				// column 5.
				locTable.AdjustAllColumns(0, e.Graphics);
				Table f = locTable.AddTable(5, 1, 2, 1);
				f.Width = locTable.Columns[5].Width;
				f.Add(0, 0,	m.CCheck(2),			style);
				f.Add(1, 0, MIF.CheckTitles[2],		style);
				f.AdjustAllColumns(0, e.Graphics);

				locTable.Add(1, 2,	m.CCheck(3),		style);
				locTable.Add(2, 2, MIF.CheckTitles[3],	style);
				locTable.Add(3, 2,	" ", "-");
				locTable.Add(4, 2, m.CCheck(4),			style);
				locTable.Add(5, 2, MIF.CheckTitles[4],	style);
				locTable.AdjustAllColumns(2, e.Graphics);

				locTable.Add(1, 3,	m.CCheck(5),		style);
				locTable.Add(2, 3, MIF.CheckTitles[5],	style);
				locTable.Add(3, 3,	" ", "-");
				locTable.Add(4, 3, m.CCheck(6),			style);
				locTable.Add(5, 3, MIF.CheckTitles[6],	style);
				locTable.AdjustAllColumns(3, e.Graphics);

				locTable.Add(1, 4,	m.CCheck(7),		style);
				locTable.Add(2, 4, MIF.CheckTitles[7],	style);
				locTable.Add(3, 4,	" ", "-");
				locTable.Add(4, 4, m.CCheck(8),			style);
				locTable.Add(5, 4, MIF.CheckTitles[8],	style);
				locTable.AdjustAllColumns(4, e.Graphics);
				
				// Column 0 fits the label and column 1 takes the rest of the width. The row is
				// then fitted to the text at that width, with a floor of 0.8 so the box keeps that
				// height when c_text is empty or short.
				locTable = t.AddTable(0, 2, 2);
				locTable.Width = t.Width;
				locTable.Add(0, 0, "EXPLANATION:", style);
				locTable.Columns[0].AdjustWidthByCell(0, e.Graphics);
				locTable.Add(1, 0, m.getString("c_text"), styleData);
				locTable.Columns[1].Width = locTable.Width - locTable.Columns[0].Width;
				locTable.Rows[0].AdjustHeightByCell(1, e.Graphics);
				if (locTable.Rows[0].Height < 0.8f) 
					locTable.Rows[0].Height = 0.8f;

				locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] { " ", "-", " ", "-", "Effective Date of Change:", style, DTime.ToMMddyyyy(m.getDate("c_date"),"/"), styleDataCenter },
					e.Graphics, true);
				t.AddRowSpace(0.1f);

				t.AddObjectRow(0, t.Rows.Count, new object[] { "Discharge", styleTitle }, e.Graphics);

				// Same label, text and 0.8 minimum-height layout as the explanation block, for the
				// discharge reason.
				locTable = t.AddTable(0, 2, 2);
				locTable.Width = t.Width;
				locTable.Add(0, 0, "DISCHARGE\nREASON:", style);
				locTable.Columns[0].AdjustWidthByCell(0, e.Graphics);
				locTable.Add(1, 0, m.getString("d_text"), styleData);
				locTable.Columns[1].Width = locTable.Width - locTable.Columns[0].Width;
				locTable.Rows[0].AdjustHeightByCell(1, e.Graphics);
				if (locTable.Rows[0].Height < 0.8f) 
					locTable.Rows[0].Height = 0.8f;

				locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] { " ", "-", " ", "-", "Discharge Date:", style, DTime.ToMMddyyyy(m.getDate("d_date"), "/"), styleDataCenter },
					e.Graphics, true);
				t.AddRowSpace(0.1f);

				// Same label, text and 0.8 minimum-height layout again, for the comments.
				locTable = t.AddTable(0, 2, 2);
				locTable.Width = t.Width;
				locTable.Add(0, 0, "COMMENTS:", style);
				locTable.Columns[0].AdjustWidthByCell(0, e.Graphics);
				locTable.Add(1, 0, m.getString("comment"), styleData);
				locTable.Columns[1].Width = locTable.Width - locTable.Columns[0].Width;
				locTable.Rows[0].AdjustHeightByCell(1, e.Graphics);
				if (locTable.Rows[0].Height < 0.8f)
					locTable.Rows[0].Height = 0.8f;

				t.AddRowSpace(0.1f);
				// Labels go in columns 1 and 4 with their values in 2 and 5; columns 0, 3 and 6
				// get no content.
				locTable = t.AddTable(0, 7, 2);
				locTable.Width = t.Width;
				
				locTable.Add(1, 0, "Signature:", style);
				// The signature line is followed by the current user's name in parentheses.
				locTable.Add(2, 0, "________________________ ("+User.Current.Name+")", style);
				locTable.Add(1, 1, "Title:", style);
				locTable.Add(2, 1, "Center Coordinator", styleDataCenter);
				locTable.Add(4, 0, "Date:", style);
				locTable.Add(5, 0, DTime.ToMMddyyyy(m.getDate("date"),"/"), styleDataCenter);
				locTable.Add(4, 1, "Phone:", style);
				locTable.Add(5, 1, Company.Phone, styleDataCenter);
				locTable.AdjustAllColumns(0, e.Graphics);
				locTable.AdjustAllColumns(1, e.Graphics);

				locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] { " ", "","Case Manager's Name:", style,
					m.getString("cmname"), styleDataCenter }, e.Graphics);
				// A 1.0-wide blank first column indents the case manager line.
				locTable.Columns[0].Width = 1.0f;
				locTable.AdjustAllColumns(0, e.Graphics);

				locTable = t.AddObjectRow(0, t.Rows.Count,
					new object[] { " ", "","Please sign & fax back at " + Company.Fax + "    __________________________", small }, e.Graphics);
				locTable.Columns[0].Width = 1.0f;
				locTable.AdjustAllColumns(0, e.Graphics);

				// All rows are drawn in one call once the layout is complete.
				t.Print(e.Graphics);

				// Move past this letter and any following letters without MIF data, so
				// HasMorePages is set only when another printable form remains.
				current++;
				while (current < mifList_.Count && CurrentMIF.MIF == null) current++;
				if (current < mifList_.Count)
				{
					e.HasMorePages = true;
				}
			}
		}

		/// <summary>
		/// Prints the discharge reason after its label, then the discharge date in the right half,
		/// blank when d_date is not a DTime.
		/// </summary>
		public void PrintDischarge(PrintPageEventArgs e)
		{
			MIF m = CurrentMIF.MIF;
			if (m == null)
				return;

			SizeF size = new SizeF();
			RectangleF rcSize = new RectangleF();

			RectangleF rc = new RectangleF(
				page.Left, y, page.Width, page.Height);
			PrintString(e, "DISCHARGE REASON:", style, rc, ref size, false);
			rc = new RectangleF(
				page.Left + size.Width, y, page.Width - size.Width, page.Height);
			PrintString(e, string.Format("{0}", m.get("d_text")), style11Bold, rc, ref size, false);
			y += size.Height + dy;

			rc = new RectangleF(
				page.Left, y, page.Width / 2, page.Height);
			PrintString(e, "Discharge Date:", style +";align:far", rc, ref size, false);
			rc = new RectangleF(
				page.Left + page.Width / 2, y, page.Width / 2, page.Height);
			DTime d_date = m.get("d_date") as DTime;
			PrintString(e, d_date == null ? "" : d_date.Date.ToString("MM/dd/yyyy"), style11Bold, rc, ref size, false);
			y += size.Height + dy;
		}

		/// <summary>
		/// Prints the comments, then the signature/date, title/phone and case manager lines; each
		/// label's measured width decides where its value starts.
		/// </summary>
		public void PrintComments(PrintPageEventArgs e)
		{
			MIF m = CurrentMIF.MIF;
			if (m == null)
				return;

			SizeF size = new SizeF();
			RectangleF rcSize = new RectangleF();

			RectangleF rc = new RectangleF(
				page.Left, y, page.Width, page.Height);
			PrintString(e, "COMMENTS:", style, rc, ref size, false);
			rc = new RectangleF(
				page.Left + size.Width, y, page.Width - size.Width, page.Height);
			PrintString(e, string.Format("{0}", m.get("comment")), style11Bold, rc, ref size, false);
			y += size.Height + dy;

			rc = new RectangleF(
				page.Left, y, page.Width / 2, page.Height);
			PrintString(e, "Signature:", style, rc, ref size, false);
			rc = new RectangleF(
				page.Left + page.Width / 2, y, page.Width / 2, page.Height);
			PrintString(e, "Date:", style, rc, ref size, false);
			rc = new RectangleF(
				page.Left + page.Width / 2 + size.Width, y, page.Width / 2 - size.Width, page.Height);
			DTime date = m.get("date") as DTime;
			PrintString(e, date == null ? "" : date.Date.ToString("MM/dd/yyyy"), style11Bold, rc, ref size, false);
			y += size.Height + dy;

			rc = new RectangleF(
				page.Left, y, page.Width, page.Height);
			PrintString(e, "Title:", style, rc, ref size, false);
			rc = new RectangleF(
				page.Left + size.Width, y, page.Width / 2 - size.Width, page.Height);
			PrintString(e, "Director", style11Bold + ";align:center", rc, ref size, false);
			rc = new RectangleF(
				page.Left + page.Width/2, y, page.Width / 2, page.Height);
			PrintString(e, "Phone:", style, rc, ref size, false);
			rc = new RectangleF(
				page.Left + page.Width / 2 + size.Width, y, page.Width / 2 - size.Width, page.Height);
			PrintString(e, Company.Phone, style11Bold, rc, ref size, false);
			y += size.Height + dy;

			rc = new RectangleF(
				page.Left, y, page.Width / 2, page.Height);
			PrintString(e, "Case Manager's Name:", style, rc, ref size, false);
			rc = new RectangleF(
				page.Left + size.Width, y, page.Width - size.Width, page.Height);
			PrintString(e, m.getString("cmname"), style11Bold, rc, ref size, false);
			y += size.Height + dy;
		}
	}
}
