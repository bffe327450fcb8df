/*
 * Lays out and prints a six-page landscape client care plan from one Client.CCP record. PrintPage
 * runs once per printed page: it works out which page number comes next from currentPage_ and the
 * optional Pages filter. It then builds a fresh RepTable.Table sized to the page and hands it to
 * one of six page builders, each of which fills the table and prints it itself. The builders read
 * field values from ccp_ through getValue, Record and RecordValue. They pass cell text and style
 * strings to the table as alternating pairs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Linq;

namespace Reports
{
    /// <summary>
    /// Uses currentPage_, page and doc_ from PrintReport; currentPage_ is read and may be advanced
    /// here but is never reset in this class.
    /// </summary>
    public class CCPReport : PrintReport
    {
        /// <summary>
        /// Page numbers to print, from 1 to 6; when empty, all six pages print. The list must be in
        /// ascending order because the next-page decision comes from the position in this list:
        /// with {5, 2}, page 2 sits at the last index, so printing stops after page 2 and page 5
        /// never prints.
        /// </summary>
        public List<int> Pages = new List<int>();
        private Client client_ = null;
        /// <summary>
        /// Source of every data value on the pages; the page builders look fields up by key, such
        /// as "l1", "s18_4" or "fb19_1_1".
        /// </summary>
        private Client.CCP ccp_ = null;

        /// <summary>
        /// Styles are semicolon-separated key:value pairs, so callers extend them by appending text
        /// such as ";align:center" or ";fontStyle:bold".
        /// </summary>
        private string styleTitle = "fontName:Arial;fontSize:14;align:center";
        private string styleSubTitle = "fontName:Arial;fontSize:11;fontStyle:bold";
        private string styleChapter = "fontName:Arial;fontSize:11;";
        private string styleSimple = "fontName:Tahoma;fontSize:10";
        private string styleSmall = "fontName:Tahoma;fontSize:9";
        private string styleData = "fontName:Tahoma;fontSize:10;fontStyle:bold";
        private string styleSmallData = "fontName:Tahoma;fontSize:9;fontStyle:bold";
        private string styleData1 = "fontName:Tahoma;fontSize:11;fontStyle:bold";
        private Pen pen = new Pen(Brushes.Black, 0.01f);

        public CCPReport(Client c, Client.CCP ccp)
        {
            client_ = c;
            ccp_ = ccp;

            // Set once on the document defaults, so every page, including the tall task grid, is
            // laid out landscape.
            doc_.DefaultPageSettings.Landscape = true;
        }
        /// <summary>
        /// Prints the page numbered currentPage_, after first skipping ahead to the next number
        /// listed in Pages when a filter is set. e.HasMorePages is decided from the filter
        /// position, or from currentPage_ below 6, and not by the page builders.
        /// </summary>
        public override void PrintPage(PrintPageEventArgs e)
        {
            bool more = false;
            if (Pages.Count == 0)
            {
                // With no filter, more pages follow until page 6; for example, currentPage_ 4
                // gives more = true and 6 gives false.
                more = currentPage_ < 6;
            }
            else
            {
                // Skips page numbers not in the filter; the bound at 6 stops the loop when no
                // later listed page exists, for example Pages {2} with currentPage_ at 3.
                while (!Pages.Contains(currentPage_))
                {
                    currentPage_++;
                    if (currentPage_ > 6)
                        break;
                }
                // Nothing is drawn once the filter has no page at or after currentPage_, and
                // e.HasMorePages is left as it came in.
                if (currentPage_ > 6)
                    return;
                int index = Pages.IndexOf(currentPage_);
                // More pages follow only if this page is not the last filter entry; for Pages {2,
                // 5}, page 2 is at index 0 < 1 and gives true, and page 5 at index 1 gives false.
                more = index < Pages.Count - 1;
            }
            // A new table is built for each page, so rows from a previous page never carry over
            // into this one.
            RepTable.Table main = new RepTable.Table();
            // Placed at half the top margin, which gives the page more vertical room than the
            // margin alone would.
            main.Location = new PointF(page.Left, page.Top / 2);
            main.Width = page.Width;
            main.margin = 0;

            // Page 1 is the title page with sections 1 to 18, 2 is functional status, 3 is the
            // task grid, 4 holds sections 21 to 29 and the signature schedule, 5 is the hospital
            // log and 6 is the falls log.
            if (currentPage_ == 1)
            {
                PrintTitlePage(e, main);
                e.HasMorePages = true;
            }
            else if (currentPage_ == 2)
            {
                PrintFunctionalStatus(e, main);
                e.HasMorePages = true;
            }
            else if (currentPage_ == 3)
            {
                PrintTasks(e, main);
                e.HasMorePages = true;
            }
            else if (currentPage_ == 4)
            {
                PrintPage4(e, main);
            }
            else if (currentPage_ == 5)
            {
                PageHospital(e, main);
            }
            else if (currentPage_ == 6)
            {
                PageInjures(e, main);
            }

            // This assignment runs last, so it overrides the true set by pages 1 to 3 and is the
            // value the print loop sees.
            e.HasMorePages = more;
        }

        /// <summary>
        /// Prints a blank hospital-admission log with a header row and seven bordered writing rows,
        /// followed by an RN initials, signature and name line.
        /// </summary>
        private void PageHospital(System.Drawing.Printing.PrintPageEventArgs e, RepTable.Table main)
        {
            RepTable.Table t1 = main.AddTable(0, main.Rows.Count, 6, 9);

            string[] items = new string[] { "Hospital", "Admission Date", "Reason", "D/C date", "Supervisory Visit Date", "First PCA Visit", "RN Signature" };
            for (int i = 0; i < items.Length; ++i)
            {
                t1.Add(i, 0, items[i], styleSimple);
                t1.GetCell(i, 0).outerBorderWidth = 0.01f;
                RepTable.Table.Column c = t1.Columns[i];
                // Hospital and Reason get width 2 each, and the other five columns share what is
                // left; with main.Width 10, each of those gets (10 - 4) / 5 = 1.2.
                c.Width = i == 0 || i == 2 ? 2 : (main.Width - 4) / (items.Length - 2);
            }
            // Rows 1 to 7 are empty bordered cells; the single space keeps each cell present so
            // its border and the 0.8 row height show.
            for (int r = 1; r < 8; r++)
            {
                for (int c = 0; c < items.Length; c++)
                {
                    t1.Add(c, r, " ", "");
                    t1.GetCell(c, r).outerBorderWidth = 0.01f;
                }
                t1.Rows[r].Height = 0.8f;
            }
            main.AddRowSpace(0.3f);
            // The objects are text and style pairs, giving six cells: Initials, blank, Signature,
            // blank, Name, blank. Cells 1, 3 and 5 are the blanks that become underlined writing
            // spaces below.
            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "Initials", "", "", "", "Signature", "", "", "", "Name", "", "", ""}, e.Graphics, true);
            t1.Columns[1].Width = 2;
            t1.GetCell(1, 0).bottomBorderWidth = 0.01f;
            t1.Columns[3].Width = 2;
            t1.GetCell(3, 0).bottomBorderWidth = 0.01f;
            t1.Columns[5].Width = 2;
            t1.GetCell(5, 0).bottomBorderWidth = 0.01f;

            main.Print(e.Graphics);
        }

        /// <summary>
        /// Prints a blank falls and injuries log with Date, Description and RN Initials columns.
        /// </summary>
        private void PageInjures(System.Drawing.Printing.PrintPageEventArgs e, RepTable.Table main)
        {
            RepTable.Table t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "Falls/Injures:", ""}, e.Graphics, true);

            t1 = main.AddTable(0, main.Rows.Count, 3, 13);
            t1.Add(0, 0, "Date", "");
            t1.Add(1, 0, "Description", "");
            t1.Add(2, 0, "RN Initials", "");

            t1.Columns[0].Width = 1.5f;
            t1.Columns[2].Width = 1.5f;
            // Date and Initials take 1.5 each and Description takes the rest; with main.Width 10,
            // it gets 7.
            t1.Columns[1].Width = main.Width - 3f;
            
            // Eleven empty rows at 0.6 height, each holding spaces so the grid borders are drawn.
            for (int r = 1; r < 12; r++)
            {
                t1.Add(0, r, " ", "");
                t1.Add(1, r, " ", "");
                t1.Add(2, r, " ", "");
                t1.Rows[r].Height = 0.6f;
            }
            t1.innerBorderWidth = 0.01f;
            t1.outerBorderWidth = 0.01f;
            main.Print(e.Graphics);
        }

        /// <summary>
        /// Prints sections 21 to 28 as label and value rows, then the provider RN signature lines
        /// and a weekly schedule grid with signature columns.
        /// </summary>
        private void PrintPage4(System.Drawing.Printing.PrintPageEventArgs e, RepTable.Table main)
        {
            // Each row gets a fixed 2.5 label column so the values of every section line up.
            RepTable.Table t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "21. Client's medications: ", styleSimple, "See Medication Profile", styleData},e.Graphics, true);
            t1.Columns[0].Width = 2.5f;

            // A value that is missing or is not a string becomes null through the as cast, which
            // leaves the value cell empty.
            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "22. Special needs: ", styleSimple, ccp_.getValue("s_needs")as string, styleData}, e.Graphics, true);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "23. DME needs: ", styleSimple, ccp_.getValue("s15") as string, styleData}, e.Graphics, true);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "24. Diet: ", styleSimple, ccp_.getValue("s16") as string, styleData}, e.Graphics, true);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "25. Nutritional needs: ", styleSimple, ccp_.getValue("s17") as string, styleData}, e.Graphics, true);
            t1.Columns[0].Width = 2.5f;

            string st = "- Call 911 in case of Client's fall, injury, or any other life threatening emergency.\n" +
                        "- Always report any changes in Client's condition to the Supervising RN immediately.\n" +
                        "- Promote Client's safety and report any safety hazards in Client's environment to your Supervisor.\n" +
                        "- Always consult with your Supervisor and obtain prior authorization before making any changes in Client's schedule for any reason.\n" +
                        "- Please contact your Supervisor at (555) 010-0199 should you have any questions about Client's care.";

            // Long text needs its value column set to the rest of the row width before
            // AdjustHeightByCell, so the row grows to fit the wrapped lines.
            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "26. Specific instructions: ", styleSimple, st, styleSimple }, e.Graphics);
            t1.Columns[0].Width = 2.5f;
            t1.Columns[1].Width = t1.Width - t1.Columns[0].Width;
            t1.Rows[0].AdjustHeightByCell(1, e.Graphics);

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "27. Goals and objectives of services:", styleSimple, 
                "Provide supportive services so that the Client may maintain an optimal level of independent functioning at home. Keep client safe and comfortable in a homelike setting with assistance of family and Home Care Agency’s caregivers.", 
                styleSimple }, e.Graphics);
            t1.Columns[0].Width = 2.5f;
            t1.Columns[1].Width = main.Width - t1.Columns[0].Width;
            t1.Rows[0].AdjustHeightByCell(1, e.Graphics);

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "28.1 Discharge Plan from CM's order:", styleSimple, ccp_.getValue("s28_1"), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;
            t1.Columns[1].Width = main.Width - t1.Columns[0].Width;
            t1.Rows[0].AdjustHeightByCell(1, e.Graphics);

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "28.2 D/C Plan from Client's/Family's\n        member info:", styleSimple, ccp_.getValue("s28_2"), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;
            t1.Columns[1].Width = main.Width - t1.Columns[0].Width;
            t1.Rows[0].AdjustHeightByCell(1, e.Graphics);
            // This label contains a line break, so the row height is also fitted to the label cell
            // in case that is taller than the value.
            t1.Rows[0].AdjustHeightByCell(0, e.Graphics);
            
            // Adds a blank line between section 28 and the signature block.
            main.Add(0, " ", "");
            t1 = main.AddTable(0, 6, 4);
            t1.Width = main.Width;
            t1.Add(0, 0, "29.Provider RN(s):    ", styleSimple);
            // Only entries 0, 2 and 4 are read, by tt[i - 1] for i = 1, 3, 5; the empty strings
            // between them are never used.
            string[] tt = new string[] { "    Initials   ", "", "     Signature                          ", "", "     Name                  " };
            // For each of columns 1, 3 and 5, rows 0 and 2 are underlined blank lines and rows 1
            // and 3 are the captions under them, giving two sets of Initials, Signature and Name
            // lines.
            for (int i = 1; i < 6; i += 2)
            {
                t1.Add(i, 0, " ", "");
                t1.GetCell(i, 0).bottomBorderWidth = 0.001f;
                t1.Add(i, 1, tt[i - 1], styleSimple);
                t1.Add(i, 2, " ", "");
                t1.GetCell(i, 2).bottomBorderWidth = 0.001f;
                t1.Add(i, 3, tt[i - 1], styleSimple);
            }
            // Columns 2 and 4 are narrow gaps between the three writing columns.
            t1.Columns[2].Width = t1.Columns[4].Width = 0.6f;
            t1.Columns[0].Width = GetSize(e, "28.Provider RN(s):    ", styleSimple).Width;
            t1.Columns[1].Width = 1f;
            t1.Columns[3].Width = 2f;
            t1.Columns[5].Width = 2f;

            // Schedule grid: Date, Frequency, seven weekday columns, then RN, client and
            // administrator signature columns in columns 9 to 11.
            t1 = main.AddTable(0, 10, 1);
            t1.Width = main.Width;
            t1.Add(0, 0, "Date", styleData);
            t1.Columns[0].Width = 1;
            t1.Add(1, 0, "Frequency", styleData);
            for (int i = 0; i < 7; i++)
            {
                // Weekday columns are 0.4 wide and use the three-letter names, with index i going
                // from 0 to 6 in DTime.WeekDayNames3 order.
                t1.Add(2 + i, 0, DTime.WeekDayNames3[i], styleData + ";align:center");
                t1.Columns[2 + i].Width = 0.4f;
            }
            t1.Add(9, 0, "RN's Signature", styleData + ";align:center");
            t1.Add(10, 0, "Client's Signature Date", styleData + ";align:center");
            t1.Add(11, 0, "Administrator's\nSignature", styleData + ";align:center");
            // Header height is fitted to column 11 because its text is split over two lines.
            t1.Rows[0].AdjustHeightByCell(11, e.Graphics);

            // Ten blank rows at 0.25 height, placed in rows 1 to 10 below the header.
            for (int r = 0; r < 10; r++)
            {
                t1.Add(0, r + 1, " ", "");
                t1.Rows[r + 1].Height = 0.25f;
            }
            t1.outerBorderWidth = 0.01f;
            t1.innerBorderWidth = 0.01f;
            main.Print(e.Graphics);
        }
        /// <summary>
        /// Prints the title, sections 1 to 12 as label and value rows, and a four-part bordered box
        /// for sections 13 to 18 whose columns are set to equal heights.
        /// </summary>
        private void PrintTitlePage(System.Drawing.Printing.PrintPageEventArgs e, RepTable.Table main)
        {
            RepTable.Table t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "CLIENT CARE PLAN", styleTitle + ";fontStyle:bold" }, e.Graphics);
            t1.AdjustRows(e.Graphics);

            // Two label and value pairs share this row, which is why the extra flag is passed, as
            // it also is on other multi-pair rows.
            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "1. Client's name:", styleSimple, ccp_.getValue("l1"), styleData, "2. Medicaid #:", styleSimple, ccp_.getValue("l2"), styleData }, e.Graphics, true);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "3. Service Provider: ", styleSimple, Company.Name, styleSubTitle }, e.Graphics);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "4. Services provided: ", styleSimple, "PERSONAL CARE SERVICES", styleSubTitle }, e.Graphics);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "5. Times of Services: ", styleSimple, ccp_.getValue("l5"), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;
            // Service times can wrap, so the value column is widened to the rest of the row before
            // the height is fitted.
            t1.Columns[1].Width = t1.Width - t1.Columns[0].Width;
            t1.Rows[0].AdjustHeightByCell(1, e.Graphics);

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "6. Frequency of services: ", styleSimple, ccp_.getValue("l6"), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "7. Duration of services: ", styleSimple, ccp_.getValue("l7"), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;
            t1.Columns[1].Width = t1.Width - t1.Columns[0].Width;
            t1.Rows[0].AdjustHeightByCell(1, e.Graphics);

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "8. Total service hours per week: ", styleSimple, ccp_.getValue("l8"), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "9. Effective date of service plan: ", styleSimple, ccp_.getValue("l9_1"), styleData, " to ", styleSimple, ccp_.getValue("l9_2"), styleData }, e.Graphics, true);
            t1.Columns[0].Width = 2.5f;

            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "10. Date initial plan is created: ", styleSimple, ccp_.getValue("l10"), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;

            string pcp = ccp_.getValue("pcp") as string;
            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "11. Client’s PCP’s name: ", styleSimple,pcp, styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;

            // Each diagnosis entry from the client's ICD codes at the plan date becomes
            // "Key(Value)", and the entries are joined with ", "; with no codes the cell is empty.
            List<string> diagnoses = Client.Get(ccp_.Owner, false).ICDCodes(ccp_.Date.Date, false).Select(code => code.Key + "(" + code.Value + ")").ToList<string>();
            t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "12. Client’s Medical diagnosis: ", styleSimple, string.Join(", ", diagnoses.ToArray()), styleData }, e.Graphics);
            t1.Columns[0].Width = 2.5f;
            t1.Columns[1].Width = t1.Width - t1.Columns[0].Width;
            t1.Rows[0].AdjustHeightByCell(1, e.Graphics);

            main.AddRowSpace(0.2f);
            // Single-row outer box that holds four nested tables side by side in columns 0 to 3.
            t1 = main.AddTable(0, main.Rows.Count, 1, 1);
            t1.Width = main.Width;
            t1.outerBorderWidth = 0.01f;
            t1.innerBorderWidth = 0.01f;
            
            // Column 0 holds the problems list; its width is fixed at 1.5 in the box, the nested
            // table and its only column.
            RepTable.Table t2 = t1.AddTable(0, 0, 1, 6);
            t1.Columns[0].Width = 1.5f;
            t2.Width = 1.5f;
            t2.Columns[0].Width = 1.5f;
            string[] items = new string[] { "13. Problem", "a)Alteration in:", ccp_.RecordValue("s20_aa"), "Related to:", ccp_.RecordValue("s20_ar"), 
                "b)Alteration in:", ccp_.RecordValue("s20_ba"), "Related to:", ccp_.RecordValue("s20_br"),
                "c)Alteration in:", ccp_.RecordValue("s20_ca"), "Related to:", ccp_.RecordValue("s20_cr") };
            // Item 0 is a bold, centered heading, odd items are labels with a top border that
            // separates the a), b) and c) blocks, and even items after 0 are the bold record
            // values.
            for (int i = 0; i < items.Length; ++i)
            {
                string sty = styleSmall;
                if (i == 0)
                    sty = styleSmallData + ";align:center";
                else if (i > 0 && i % 2 == 0)
                    sty = styleSmallData;
                t2.Add(0, i, items[i], sty);
                if (i % 2 == 1)
                    t2.GetCell(0, i).topBorderWidth = 0.01f;
            }
            t2.AdjustRows(e.Graphics);
            // Row heights are first fitted to content, then the heading is doubled so it matches
            // the taller headings in the other columns.
            t2.Rows[0].Height *= 2;
            // The summed height of the problem rows is the target height for the body rows of the
            // other three columns.
            float height = 0f;
            for (int i = 1; i < t2.Rows.Count; ++i)
            {
                height += t2.Rows[i].Height;
            }

            // Column 1 holds the approach statements, with a nested medical-monitoring grid placed
            // in its row 4.
            RepTable.Table t3 = t1.AddTable(1, 0, 1, 4);
            t1.Columns[1].Width = 2f;
            t3.Width = 2f;
            t3.Columns[0].Width = 2f;
            items = new string[] { "14. Approach", 
                "Assist Client with specific tasks listed in Section 20 of this Care Plan in order to achieve set goals.", 
                "Strictly follow the frequency for all services in order to assist Client to reach set goals.", 
				"Provide Personal Care Services according to frequency specified in Sections 6,7 of this Care Plan in order to assist Client with ADLs and IADLs."
				};

            
            for (int i = 0; i < items.Length; ++i)
            {
                t3.Add(0, i, items[i], i == 0 ? styleSmallData + ";align:center" : styleSmall);
                t3.GetCell(0, i).bottomBorderWidth = 0.01f;
            }
            // Monitoring grid: the label spans all seven columns in row 0, and the checkboxes sit
            // in columns 1 and 4 with their captions in columns 2 and 5.
            RepTable.Table t33 = t3.AddTable(0, 4, 4, 7);
            t33.Width = 1.9f;
            t33.Add(0, 0, "Medical monitoring:", styleSmall);
            t33.GetCell(0, 0).ColSpan = 7;

            DataRecord bp = ccp_.Record("b20_bp");
            DataRecord hr = ccp_.Record("b20_hr");
            DataRecord rr = ccp_.Record("b20_rr");
            DataRecord bs = ccp_.Record("b20_bs");
            DataRecord psox = ccp_.Record("b20_psox");
            DataRecord weight = ccp_.Record("b20_w");

            t33.Add(0, 1, " ", "");
            t33.Add(6, 1, " ", "");
            // A box is ticked only when the record exists and its value is exactly "1"; a missing
            // record or any other value leaves it unticked.
            t33.Add(1, 1, bp != null && bp.Value == "1", styleSmall);
            t33.Add(2, 1, "BP", styleSmall);
            t33.Add(4, 1, hr != null && hr.Value == "1", styleSmall);
            t33.Add(5, 1, "HR", styleSmall);
            t33.Add(1, 2, rr != null && rr.Value == "1", styleSmall);
            t33.Add(2, 2, "RR", styleSmall);
            t33.Add(4, 2, bs != null && bs.Value == "1", styleSmall);
            t33.Add(5, 2, "BS", styleSmall);
            t33.Add(1, 3, psox != null && psox.Value == "1", styleSmall);
            t33.Add(2, 3, "PsOx", styleSmall);
            t33.Add(4, 3, weight != null && weight.Value == "1", styleSmall);
            t33.Add(5, 3, "Weight", styleSmall);
            t33.Columns[0].Width = 0.1f;
            t33.Columns[6].Width = 0.1f;
            // Caption column 5 is fitted to row 3, which holds the captions PsOx and Weight.
            t33.Columns[5].AdjustWidthByCell(3, e.Graphics);
            for(int r=0;r<t33.Rows.Count;r++)
                t33.Rows[r].Height = 0.2f;
            
            // Header height matches the problem column, and the body rows, including the
            // monitoring row, split the problem height evenly so both columns end at the same
            // line.
            t3.Rows[0].Height = t2.Rows[0].Height;
            for (int i = 1; i < t3.Rows.Count; ++i)
                t3.Rows[i].Height = height / (t3.Rows.Count - 1);


            // Column 2 holds the fixed goal statements.
            RepTable.Table t4 = t1.AddTable(2, 0, 1, 6);
            t1.Columns[2].Width = 2f;
            t4.Width = 2f;
            t4.Columns[0].Width = 2f;
            items = new string[] { "15. Goal", "Maintain home cleanliness.", "Facilitate proper treatment.", "Promote physical, cognitive and emotional health.",
                "Prevent institutionalization", "Strengthen support  system.", "Provide safe environment.", "Assure proper hygiene." };


            for (int i = 0; i < items.Length; ++i)
            {
                t4.Add(0, i, items[i], i == 0 ? styleSmallData + ";align:center" : styleSmall);
                t4.GetCell(0, i).bottomBorderWidth = 0.01f;
            }
            t4.Rows[0].Height = t2.Rows[0].Height;
            // Seven goal rows share the body height; with a height of 2.1, each gets 2.1 / 7 =
            // 0.3.
            for (int i = 1; i < t4.Rows.Count; ++i)
                t4.Rows[i].Height = height / (t4.Rows.Count - 1);

            // The last column takes whatever box width is left after 1.5 + 2 + 2; with a box width
            // of 10, delta is 4.5 and each of its three sub-columns is 1.5.
            float delta = t1.Width - t2.Width - t3.Width - t4.Width;
            RepTable.Table t5 = t1.AddTable(3, 0, 3, 6);
            t1.Columns[3].Width = delta;
            t5.Width = delta;

            items = new string[] { "16.Care Plan Update Date", "17.Care Plan Target Date", "18. RN Initials" };
            for (int i = 0; i < items.Length; ++i)
            {
                t5.Add(i, 0, items[i], styleSmallData + ";align:center");
                t5.Columns[i].Width = delta / 3f;
            }
            t5.innerBorderWidth = 0.01f;
            // Twelve rows of blank date placeholders and initials; with the header, the table has
            // 13 rows, so each body row gets height / 12.
            for (int r = 1; r <= 12; r++)
            {
                t5.Add(0, r, "/      /", styleSimple+";align:center");
                t5.Add(1, r, "/      /", styleSimple + ";align:center");
                t5.Add(2, r, " ", styleSimple + ";align:center");
            }
            
            t5.Rows[0].Height = t2.Rows[0].Height;
            for (int i = 1; i < t5.Rows.Count; ++i)
                t5.Rows[i].Height = height / (t5.Rows.Count - 1);

            main.Print(e.Graphics);
        }

        /// <summary>
        /// Prints section 19 as a bordered two-column list of limitation labels and their recorded
        /// values.
        /// </summary>
        public void PrintFunctionalStatus(System.Drawing.Printing.PrintPageEventArgs e, RepTable.Table main)
        {
            // Items come in label and key pairs; a null key marks a heading row, and each
            // bracketed key is looked up with the brackets stripped.
            string[] items = new string[] {"19. Functional status/limitations:", null, 
                "Hearing:", "[s18_1]", "Vision:", "[s18_2]", "Speech:", "[s18_3]",
                "Mobility:", "[s18_4]", "Eating, chewing and swallowing:", "[s18_5]", "Breathing/Oxygen:", "[s18_6]",
                "Cognitive abilities:", "[s18_7]", "Grooming:", "[s18_8]", "Hygiene:", "[s18_20]",
                "Ability to dress upper body:", "[s18_9]", "Ability to dress lower body:", "[s18_10]", "Bathing:", "[s18_11]",
                "Toileting:", "[s18_12]", "Planning and preparing light meals:", "[s18_13]", "Transportation:", "[s18_14]",
                "Laundry:", "[s18_15]", "Housekeeping:", "[s18_16]", "Shopping:", "[s18_17]",
                "Ability to use telephone:", "[s18_18]", "Management of oral medications:", "[s18_19]" };

            RepTable.Table t1 = main.AddTable(0, 2, 1);
            t1.Width = main.Width;
            t1.outerBorderWidth = 0.01f;
            t1.innerBorderWidth = 0.01f;
            for (int i = 0; i < items.Length; i += 2)
            {
                // Each pair goes in a new row at the current row count, so items appear in array
                // order.
                int r = t1.Rows.Count;
                t1.Add(0, r, items[i], styleData);
                if (items[i + 1] == null)
                {
                    // A heading spans both columns, so no value cell is added for it.
                    t1.GetCell(0, r).ColSpan = 2;
                }
                else
                {
                    // For example, "[s18_4]" becomes the key "s18_4"; a value that is not a string
                    // shows as an empty cell.
                    t1.Add(1, r, ccp_.getValue(items[i + 1].Replace("[", "").Replace("]", "")) as string, styleSimple);
                    
                }
                // Column 0 is refitted to each new label, and column 1 then takes the rest, so
                // both columns always fill t1.Width.
                t1.Columns[0].AdjustWidthByCell(r, e.Graphics);
                t1.Columns[1].Width = t1.Width - t1.Columns[0].Width;
            }

            main.Print(e.Graphics);
        }
        /// <summary>
        /// Prints section 20 as a two-sided grid: the first half of the items in columns 0 and 1,
        /// the second half in columns 3 and 4, and column 2 as a gap.
        /// </summary>
        public void PrintTasks(System.Drawing.Printing.PrintPageEventArgs e, RepTable.Table main)
        {
            string title = "20. Tasks are to be performed:\n* - EVERY VISIT, 1 - AS NEEDED(PRN), 2 - PER CLIENT/CAREGIVER REQUEST(PPR)";
            // Pairs are key then label, the reverse of the functional-status list; a null key
            // makes the label a section heading.
            string[] items = new string[] { null, "1. VITAL SIGNS MONITORING:", 
"[fb19_1_1]", "Blood pressure( <90/50, >180/100)", "[fb19_1_2]", "Temperature ( >38.0C or >100F)", "[fb19_1_3]", "Pulse rate (<50, >100)", "[fb19_1_4]", "Respiratory rate (>30) ",
"[fb19_1_5]", "Accu-check(<50, >300)", 
null, "2. ELIMINATION:", "[fb19_2_1]", "Changing diaper (report redness/imitation/diaper rash)", "[fb19_2_2]", "Assisting with bedpan / urinal (empty, clean, desinfect)",
"[fb19_2_3]", "Assisting with bed side commode (empty, clean, desinfect)", "[fb19_2_4]", "Recording date of last Bowel Movement (B.M.)", "[fb19_2_5]",
"Reporting to RN if no BM in 3 days", 
null, "3. AMBULATION AND TRANSFERS:", "[fb19_3_1]", "Implementing safe techniques", "[fb19_3_6]", "Assisting client with transfer (out of bed, chair, w/c)",
"[fb19_3_2]", "Assisting client with transfer / walking", "[fb19_3_3]", "Transporting client in W/C", "[fb19_3_4]", "Turn and reposition client (every 2 hours)",
"[fb19_3_5]", "Encouraging physical activity",
null, "4. PERSONAL CARE TASKS:", "[fb19_4_1]", "Bathing: tub bath", "[fb19_4_2]", "Bathing: shower", "[fb19_4_3]", "Bathing: bed bath", "[fb19_4_4]", "Grooming / shampooing hair",
"[fb19_4_5]", "Oral hygiene: mouth / denture care", "[fb19_4_6]", "Skin care (report any changes in color or condition)", "[fb19_4_7]", "Foot care (report any changes in color or condition)",
"[fb19_4_8]", "Nail care (never cut nails)", "[fb19_4_9]", "Perineal care", "[fb19_4_10]", "Assist with dressing", "[fb19_4_11]", "Assist with toileting", "[fb19_4_12]",
"Assist with shaving", "[fb19_4_13]", "Giving Client a back rub",
null, "5. PROPER NUTRITION:", "[fb19_5_1]", "Preparing / serving meals", "[fb19_5_2]", "Cleaning up / dish washing", "[fb19_5_3]", "Assisting with eating / feeding",
"[fb19_5_4]", "Encouraging fluids / proper nutrition", "[fb19_5_5]", "Observing / reporting meal  accumulation & food storage", "[fb19_5_6]", "Observing / reporting cooking equipment failure",
null, "6. MEDICALLY RELATED TASKS:", "[fb19_6_1]", "Utilizing universal precautions", "[fb19_6_2]", "Observing / reporting changes in client’s condition", "[fb19_6_3]", "Providing watchful supervision and oversight",
"[fb19_6_4]", "Reminding client to take medications", "[fb19_6_5]", "Assisting client with oral medications", "[fb19_6_6]", "Assisting with simple exercises",
"[fb19_6_7]", "Scheduling medical appointments /  arrange trps to the doctormedical trips", "[fb19_6_8]", "Accompany client on medical appointments", "[fb19_6_9]", "Picking up prescription / medications",
"[fb19_6_10]", "Recording client’s weight", "[fb19_6_11]", "Applying First Aid in case of sudden illness or accident", "[fb19_6_12]", "Documenting Client's liquid intake / output",
null, "7. HOUSEKEEPING TASKS:", null, "Cleaning Client's room:", "[fb19_7_1]", "Vacuuming", "[fb19_7_2]", "Sweep (hard surface floors only) ",
"[fb19_7_3]", "Mop (hard surface floors only)", "[fb19_7_4]", "Dusting", "[fb19_7_5]", "Cleaning bathroom", "[fb19_7_6]", "Cleaning kitchen (clean range, defrost refrigerator if needed)", "[fb19_7_7]", "Emptying trash and garbage", "[fb19_7_8]", "Doing laundry",
"[fb19_7_9]", "Changing linens", "[fb19_7_10]", "Ironing",
null, "8. HOME MANAGEMENT:", "[fb19_8_1]", "Assisting with grocery shopping", "[fb19_8_2]", "Assisting with bill paying", "[fb19_8_3]", "Assisting with food stamps or other applications",
null, "9. OTHER TASKS:", 
"[fb19_9_1]", "Providing caregiver relief", "[fb19_9_2]", "Providing companion sitter services",
"[fb19_9_3]","Assisting with reading / writing / interpreting","", "" };

            float rowHeight = 0.21f;
            // Value columns 1 and 4 and gap column 2 are fixed at 0.3 each.
            RepTable.Table c = main.AddTable(0, 5, 1);
            c.Width = main.Width;
            c.outerBorderWidth = 0.01f;
            c.Columns[1].Width = 0.3f;
            c.Columns[2].Width = 0.3f;
            c.Columns[4].Width = 0.3f;

            c.Add(0, 0, title, styleSubTitle);
            c.GetCell(0, 0).ColSpan = 5;
            c.GetCell(0, 0).outerBorderWidth = 0.01f;
            // The title has two lines, so its row is twice the standard row height, 0.42.
            c.Rows[0].Height = 2 * rowHeight;

            // The array is split in half; items.Length must be a multiple of 4 so that index is
            // even and the right half starts on a key rather than a label.
            int index = items.Length / 2;
            int row = 0;
            // Each pass fills one row on both sides; with 8 items, index is 4, and i = 0 and 2
            // pair items 0 and 1 with items 4 and 5, then items 2 and 3 with items 6 and 7.
            for (int i = 0; i < items.Length / 2; i += 2)
            {
                row++;
                if (items[i] == null)
                {
                    // Headings span the label and value columns and get a border of their own.
                    c.Add(0, row, items[i + 1], styleData);
                    c.GetCell(0, row).ColSpan = 2;
                    c.GetCell(0, row).outerBorderWidth = 0.01f;
                }
                else
                {
                    c.Add(0, row, items[i + 1], styleSmall);
                    // The key has its brackets stripped and its value is centered in the narrow
                    // column next to the task label.
                    c.Add(1, row, ccp_.getValue(items[i].Replace("[", "").Replace("]", "")) as string, styleChapter + ";align:center");
                    c.GetCell(0, row).outerBorderWidth = c.GetCell(1, row).outerBorderWidth = 0.01f;
                }
                // The right side follows the same rules, offset by index into the second half of
                // the array.
                if (items[i + index] == null)
                {
                    c.Add(3, row, items[i + 1 + index], styleData);
                    c.GetCell(3, row).ColSpan = 2;
                    c.GetCell(3, row).outerBorderWidth = 0.01f;
                }
                else
                {
                    c.Add(3, row, items[i + 1 + index], styleSmall);
                    c.Add(4, row, ccp_.getValue(items[i + index].Replace("[", "").Replace("]", "")) as string, styleChapter + ";align:center");
                    c.GetCell(3, row).outerBorderWidth = c.GetCell(4, row).outerBorderWidth = 0.01f;
                }
                // Rows are a fixed 0.21 high, so a label that wraps is not given extra height.
                c.Rows[row].Height = rowHeight;
            }

            main.Print(e.Graphics);
        }

        /// <summary>
        /// Turns the field's item list into alternating text and style entries, the same pairing
        /// the AddObjectRow calls use. Literal items keep their text, and bracketed items are
        /// replaced by record data.
        /// </summary>
        public List<object> RecordToRow(DataRecord.Field f)
        {
            List<object> row = new List<object>();
            foreach (string item in f.Items)
            {
                // Only items wrapped in square brackets are looked up; everything else is printed
                // as plain text.
                if (item.StartsWith("[") && item.EndsWith("]"))
                {
                    string name = item.Replace("[", "").Replace("]", "");
                    DataRecord r = ccp_.Record(name);
                    if (name.StartsWith("s"))
                    {
                        // Keys starting with "s" print the raw record value, or a space when the
                        // record is missing.
                        row.Add(r == null ? " " : r.Value);
                        row.Add(styleData);
                    }
                    else if (name.StartsWith("b"))
                    {
                        // Keys starting with "b" become a bool, true only for the value "1".
                        row.Add(r != null && r.Value == "1");
                        row.Add(styleData);
                    }
                    else if (name.StartsWith("lst"))
                    {
                        // Keys starting with "lst" join a string array with line breaks; if the
                        // value is missing or not a string[], the as cast gives null and
                        // string.Join throws ArgumentNullException.
                        row.Add(string.Join("\n", ccp_.getValue(name) as string[]));
                        row.Add(styleData);
                    }
                    else
                    {
                        // Any other key passes getValue's result through unchanged as the cell
                        // object.
                        row.Add(ccp_.getValue(name));
                        row.Add(styleData);
                    }
                }
                else
                {
                    row.Add(item);
                    row.Add(styleSimple);
                }
            }
            // A closing text and style pair of " " and "-" is always appended after the field
            // items.
            row.Add(" ");
            row.Add("-");
            return row;
        }
    }
}
