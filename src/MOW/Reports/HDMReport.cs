/*
 * Builds a one-page printable evaluation form from a ClientHDM record. The constructor stores the
 * record and Create reads all its fields from it. Create lays out a centered title, four
 * label/value header tables, a yes/no table with one row per ClientHDM.Titles entry plus a meals
 * section, and a comments table. Blank-line rows separate the sections.
 */
namespace MOW.Reports {
	/// <summary>
	/// Summary description for HDMReport.
	/// </summary>
	public class HDMReport : Common.Report.Tool3.Document {

		public override string Name { get { return "HDM report"; } }
		/// <summary>
		/// Set only by the constructor, and Create uses it without a null check, so it must be
		/// non-null before Create runs.
		/// </summary>
		ClientHDM hdm_ = null;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="hdm">information</param>
		public HDMReport(ClientHDM hdm) {
			hdm_ = hdm;
		}
		/// <summary>
		/// Create document
		/// </summary>
		public override void Create() {
			Common.Report.Tool3.Page page = AddPage();

			Common.Report.Tool3.Style style = new Common.Report.Tool3.Style();
			page.Table.Append("HOME DELIVERED MEAL\nEVALUATION FORM\nCHILLED, FROZEN, AND/OR SHELF STABLE MEALS",
							  style.Center.Size(14));
			{//header first
				Common.Report.Tool3.Table tb = page.Table.AppendTable();
				// Styles follow the text they format rather than taking cells, giving label 0,
				// value 1, spacer 2, label 3, value 4, spacer 5.
				tb.Append("CLIENT'S NAME:", hdm_.getString("clientname"), style.Bold, "",
						   "DATE:", DTime.ToMMddyyyy(hdm_.CreateDate), style.Bold, "");
				// Only the label and value columns are fitted; spacer columns 2 and 5 are left
				// alone.
				tb.SetColumnWidth(Common.Report.Tool3.Table.Column.SizePolicy.Fit, 0, 1, 3, 4);//fit top columns
			}
			page.Table.Append("\n");
			{//header 2
				Common.Report.Tool3.Table tb = page.Table.AppendTable();
				tb.Append("PROVIDER AGENCY:", hdm_.getString("provider"), style.Bold);
				tb.SetColumnWidth(Common.Report.Tool3.Table.Column.SizePolicy.Fit, 0);//fit top column
			}
			page.Table.Append("\n");
			{//header 3
				Common.Report.Tool3.Table tb = page.Table.AppendTable();
				tb.Append("FORM COMPLETED BY:", hdm_.getString("username"), style.Bold, "", "TITLE:", hdm_.getString("usertitle"), style.Bold, "");
				tb.SetColumnWidth(Common.Report.Tool3.Table.Column.SizePolicy.Fit, 0, 1, 3, 4);//fit top columns
			}
			page.Table.Append("\n");
			{//header 4
				Common.Report.Tool3.Table tb = page.Table.AppendTable();
				tb.Append("REFRIGERATOR TEMP:", hdm_.getString("rtemp"), style.Bold, "", "FREEZER TEMP:", hdm_.getString("ftemp"), style.Bold, "");
				tb.SetColumnWidth(Common.Report.Tool3.Table.Column.SizePolicy.Fit, 0, 1, 3, 4);//fit top columns
			}
			page.Table.Append("\n");
			{//table
				Common.Report.Tool3.Table tb = page.Table.AppendTable();
				tb.WidthPolicy = Common.Report.Tool3.Item.SizePolicy.AllText;

				tb.Append("ADEQUATE COOKING EQUIPMENT:", style.Size(14), "", "YES", style.Size(14), "", "NO", style.Size(14));
				// Rows follow the order in which Titles enumerates its keys, and each key is
				// passed to Yes and No to get that answer's marks.
				foreach (string key in ClientHDM.Titles.Keys) {
					tb.Append(ClientHDM.Titles[key] + "\n", "", hdm_.Yes(key), style.Size(14), "", hdm_.No(key), style.Size(14));
					// Rows.Count - 1 is the row just appended, so only its question cell in column
					// 0 is widened.
					tb.GetItem(0, tb.Rows.Count - 1).WidthPolicy = Common.Report.Tool3.Item.SizePolicy.AllText;
					// A blank five-cell row matches the table's column count and spaces the
					// questions apart.
					tb.Append("\n", "", "", "", "");
				}
				tb.Append("\n", "", "", "", "");
				tb.Append("MEALS CONSUMPTION:", style.Size(14), "", "", "", "");
				// q3 uses the same Yes/No pair as the equipment rows but is not one of the Titles
				// keys.
				tb.Append("IS THE CLIENT EATING MEALS?",
					"", hdm_.Yes("q3"), style.Size(14), "", hdm_.No("q3"), style.Size(14));
				tb.Append("WHAT IS THE TOTAL NUMBER OF MEALS IN THE FREEZER?",
							4, hdm_.getUInt("meals").ToString());
				// The question column gets width 5, against 0.5 for each answer and spacer column
				// set next.
				tb.SetColumnWidth(5, Common.Report.Tool3.Table.Column.SizePolicy.Fixed, 0);//always show that value
				tb.SetColumnWidth(0.5f, Common.Report.Tool3.Table.Column.SizePolicy.Fixed, 2, 4, 1, 3);//bit more space for this value on this page
			}
			page.Table.Append("\n");
			{//comment
				Common.Report.Tool3.Table tb = page.Table.AppendTable();
				tb.WidthPolicy = Common.Report.Tool3.Item.SizePolicy.AllText;
				tb.Append("ADDITIONAL COMMENTS/RECOMMENDATIONS:");
				tb.Append(hdm_.getString("comment"));
				tb.SetColumnWidth(7, Common.Report.Tool3.Table.Column.SizePolicy.Fixed, 0);//occupiest the available space by that column
				// The last row here is the comment text, so it gets full-text width.
				tb.GetItem(0, tb.Rows.Count - 1).WidthPolicy = Common.Report.Tool3.Item.SizePolicy.AllText;
			}
		}
	}
}
