/*
 * Prints a two-page emergency sheet for one client. Each PrintPage call builds a fresh outer
 * RepTable, starting with the company header block. It then adds the page's rows according to
 * currentPage_ and prints the table once at the end. Page 1 holds identity, address, physician,
 * hospital, allergy, directive and emergency-contact details, and sets HasMorePages so a second
 * call follows. Page 2 lists the diagnoses in force on dt_ and the free-text medical history. Both
 * pages end with the same blank block of lines for information updates and reviews.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Drawing;
using DateRange = Common.DateRange;
using TELBELIA.DomainModel.Cloud.ClientManagement.Aggregates;
using TELBELIA.DomainModel.Cloud.Common;
using TELBELIA.Persistence.Facade.ClientManagement;
using DataModel;
using Reports;

namespace Reports
{
    /// <summary>
    /// Summary description for ClientEmergencyInformation.
    /// </summary>
    public class ClientEmergencyInformation : PrintReport
    {	
        // 'dt_' is the date the report is printed
        DateTime dt_;

        // the client... the client to print the report for
        Client client_ = null;

        // defines the positioning of this table
        float y = 0;

        // various font styles
        string styleTitle = "fontName:Arial;fontSize:12;fontStyle:bold,italic";
        string styleTitle1 = "fontName:Arial;fontSize:14;fontStyle:bold";
        string styleAddress = "fontName:Arial;fontSize:10;fontStyle:bold,italic";
        string styleSimple = "fontName:Arial;fontSize:11";
        string styleData = "fontName:Arial;fontSize:12;fontStyle:bold,italic";

        // used to draw some rectangles
        Pen pen = new Pen(Brushes.Black, 0.01f);
        /// <summary>
        /// Vertical step value; the shown code never reads it.
        /// </summary>
        float dy = 0.1f;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="c">the client to print the report for</param>
        /// <param name="date">the date the report is printed</param>
        public ClientEmergencyInformation(Client c, DateTime date)
        {
            dt_ = date;
            client_ = c;
            // Forces one-sided printing on the inherited document, so the two pages come out on
            // separate sheets.
            doc_.PrinterSettings.Duplex = Duplex.Simplex;
        }

        /// <summary>
        /// Returns a rectangle
        /// </summary>
        /// <param name="x">the horizontal position of the rectangle</param>
        /// <param name="width">the width of the rectangle</param>
        /// <returns>a rectangle</returns>
        RectangleF Rec(float x, float width)
        {
            // The rectangle is offset from the page's left edge, sits at the current y and is a
            // full page tall; since y stays 0, it always starts at the top.
            return new RectangleF(page.Left + x, y, width, page.Height);
        }

        RectangleF Rec(float x)
        {
            // Width defaults to the whole page width, so the rectangle runs past the right margin
            // whenever x is positive.
            return Rec(x, page.Width);
        }

        // prints a page:
        // generate a RepTable 'a'
        // add a few cells
        // print the table
        // ask for one more page
        public override void PrintPage(PrintPageEventArgs e)
        {
            // The whole page is one outer table. Every row below is appended with row index
            // a.Rows.Count, so the append order is the top-to-bottom order on paper.
            RepTable.Table a = new RepTable.Table();
            a.Location = new PointF(page.Left, page.Top);
            a.Width = page.Width;
            a.margin = 0;
            RectangleF rec = default(RectangleF);

            // The header is a nested two-column, four-row table: the company name sits in column
            // 0, and the address, city line, phone and fax fill rows 0 to 3 of column 1.
            RepTable.Table t = a.AddTable(0, 2, 4);
            t.Width = a.Width;
            t.Add(0, 0, Company.Name.ToUpper(), styleTitle);
            t.Add(1, 0, Company.Address, styleAddress);
            t.Add(1, 1, Company.City + ", " +
                Company.State + " " + Company.Zip, styleAddress);
            t.Add(1, 2, "Phone: " + Company.Phone, styleAddress);
            t.Add(1, 3, "Fax: " + Company.Fax, styleAddress);
            // Each address cell sets the width of column 1, and every header row gets the fixed
            // 0.25 height, so the block is four rows tall however long the text is.
            for (int i = 0; i < t.Rows.Count; i++)
            {
                t.Columns[1].AdjustWidthByCell(i, e.Graphics);
                t.Rows[i].Height = 0.25f;
            }
            // The name cell is made to span all four rows, so it stands beside the whole address
            // column.
            t.GetCell(0, 0).RowSpan = 4;

            // The header is built on every call but drawn only by a.Print inside these branches.
            // On any page number other than 1 or 2, nothing is printed and HasMorePages stays
            // false.
            if (currentPage_ == 1)
            {
                a.Add(0, "CLIENT EMERGENCY INFORMATION", styleTitle1);
                a.Add(0, " ", "");
                a.Add(0, " ", "");
                // The object array is read in pairs of value then style string, one cell per pair.
                // A trailing " " with an empty style acts as a filler cell.
                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { "CLIENT'S NAME:", styleSimple, client_.FullName, styleData, " ", "" },
                    e.Graphics);

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { " ", "" },
                    e.Graphics);
                // A blank row with a thin bottom border serves as a horizontal divider between
                // sections.
                t.bottomBorderWidth = 0.01f;

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "CLIENT'S ADDRESS:", styleSimple, client_.getString("r_address"), styleData, " ", "",
                        "Room#", styleSimple, client_.getString("r_room"), styleData
                    },
                    e.Graphics);
                // Cells are label 0, address 1, filler 2, "Room#" 3 and room 4. Every column
                // except the filler is fitted to its content, so the filler takes up the slack.
                for (int i = 0; i < t.Columns.Count; i++)
                    if (i != 2) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "CITY:", styleSimple, client_.getString("r_city"), styleData, " ", "",
                        "STATE:", styleSimple, client_.getString("r_state"), styleData, 
                        "  ZIP:", styleSimple, client_.getString("r_zip"), styleData, " ", "",
                        "COUNTY:", styleSimple, client_.RealCountyName, styleData, " ", ""
                    },
                    e.Graphics);
                // Cells run CITY 0, city 1, filler 2, STATE 3, state 4, ZIP 5, zip 6, filler 7,
                // COUNTY 8, county 9, filler 10. Columns 2, 6 and 9 are the ones not fitted.
                for (int i = 0; i < t.Columns.Count; i++)
                    if (i != 2 && i != 6 && i != 9) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "PHONE#:", styleSimple, client_.getString("Phone1"), styleData, " ", "",
                        client_.getString("Phone2"), styleData, " ", ""
                    },
                    e.Graphics);

                // Ten entries fill a grid row by row: label, value, spacer, label, value.
                string[] inf = new string[] {
                    "DATE OF BIRTH:", DTime.ToMMddyyyy(client_.getDate("DBirth"), "/"), " ", 
                        "SSN:", client_.SSNReport, "MEDICAID #", client_.Medicaid, " ", 
                            "MEDICARE #", client_.getString("Medicare")
                };
                t = a.AddTable(0, 5, 2);
                t.Width = a.Width;
                for (int i = 0; i < inf.Length; i++)
                {
                    // j is the column and k the row. With five columns, entry 6 (the Medicaid
                    // number) gets j=1 and k=1 and therefore the data style. The index 7 in the
                    // test never occurs at this width.
                    int j = i % t.Columns.Count, k = i / t.Columns.Count;
                    t.Add(j, k, inf[i], 
                        (j == 1 || j == 4 || j == 7) ? styleData : styleSimple);
                    t.Columns[j].AdjustWidthByCell(k, e.Graphics);
                }
                // Column 2 holds only the spacer strings. Setting its width after the loop fixes
                // the gap between the two label/value pairs at 1.
                t.Columns[2].Width = 1;

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { " ", "" }, e.Graphics);
                t.bottomBorderWidth = 0.01f;

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "PHYSICIAN'S  NAME:", styleSimple, client_.getValue("Doctor.Name"), 
                        styleData, " ", "", "UPIN #", styleSimple, client_.getValue("Doctor.Upin"), styleData, 
                        " ", ""
                    },
                    e.Graphics);
                // Cells are label, name, filler, UPIN label, UPIN and filler; only the two fillers
                // (2 and 5) are left unfitted.
                for (int i = 0; i < t.Columns.Count; i++)
                    if (i != 2 && i != 5) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "ADDRESS:", styleSimple, client_.getValue("Doctor.Address"), 
                        styleData, " ", ""
                    },
                    e.Graphics);
                t.Columns[0].AdjustWidthByCell(0, e.Graphics);
                t.Columns[1].AdjustWidthByCell(0, e.Graphics);

                // The extension is joined with a space even when it is empty, so a missing
                // extension leaves a trailing blank after the number.
                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { 
                        "PHONE:", styleSimple, client_.getValue("Doctor.Phone") + " " + client_.getString("Doctor.PhoneExt"), 
                        styleData, " ", "", "FAX:", styleSimple, client_.getValue("Doctor.Fax") + " " + client_.getValue("Doctor.FaxExt"), styleData, 
                        " ", ""
                    },
                    e.Graphics);
                for (int i = 0; i < t.Columns.Count; i++)
                    if (i != 2 && i != 5) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { " ", "" }, e.Graphics);
                t.bottomBorderWidth = 0.01f;

                // The two hospital preferences are looked up separately and joined with ", ".
                string hospitals = DictItem.FindName(client_.getUInt("Hospital1"), Hospital.Items);
                hospitals += ", " + DictItem.FindName(client_.getUInt("Hospital2"), Hospital.Items);
                // Trimming commas and spaces from both ends drops the joiner when one name is
                // empty: "A" + ", " + "" becomes "A", and two empty names give "".
                hospitals = hospitals.Trim(new char[] { ',', ' ' });

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { 
                        "HOSPITAL PREFERENCE:", styleSimple, hospitals, styleData, " ", ""}, e.Graphics);
                t.Columns[0].AdjustWidthByCell(0, e.Graphics);
                t.Columns[1].AdjustWidthByCell(0, e.Graphics);

                a.Add(0, " ", "");

                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "ALLERGIES:", styleSimple, client_.getString("allergies"), 
                        styleData, " ", ""
                    },
                    e.Graphics);
                t.Columns[0].AdjustWidthByCell(0, e.Graphics);
                t.Columns[1].AdjustWidthByCell(0, e.Graphics);

                a.Add(0, " ", "");

                // The bool entries are cell values, not styles. AdvanceDirectives 1 marks the Yes
                // cell and 2 the No cell; any other value such as 0 leaves both false. LivingWill
                // works the same way.
                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "ADVANCE DIRECTIVES:     ", styleSimple,
                        "     ", "", client_.getUInt("AdvanceDirectives") == 1, styleSimple, 
                        "  Yes    ", styleSimple, client_.getUInt("AdvanceDirectives") == 2, styleSimple, 
                        "  No    ", styleSimple, " ", "", 
                        "LIVING WILL:       ", styleSimple, 
                        "     ", "", client_.getUInt("LivingWill") == 1, styleSimple, "  Yes   ", 
                        styleSimple, client_.getUInt("LivingWill") == 2, styleSimple, "  No   ", 
                        styleSimple, " ", ""
                    },
                    e.Graphics);
                // Cells 6 and 13 are the fillers after each Yes/No group; every other cell,
                // including the bool cells, is fitted.
                for (int i = 0; i < t.Columns.Count; i++)
                    if (i != 6 && i != 13) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

                a.Add(0, " ", "");
                a.Add(0, " ", "");
                a.Add(0, "CLIENT EMERGENCY CONTACTS", styleTitle1);
                a.Add(0, " ", "");
                // Twenty-two entries laid out five per row give rows 0 to 4. Rows 0 and 2 hold
                // name and relationship, rows 1 and 3 the home and work phones, and row 4 only a
                // spacer pair.
                inf = new string[] {
                    "NAME:", client_.getString("EmName1"), " ", 
                        "RELATIONSHIP:", client_.getString("EmRel1"), "PHONE# (H)    ", 
                    client_.getString("EmPhone1H"), " ", "(W)", client_.getString("EmPhone1W"), 
                    "NAME:", client_.getString("EmName2"), " ", 
                        "RELATIONSHIP:", client_.getString("EmRel2"), "PHONE# (H)    ", 
                    client_.getString("EmPhone2H"), " ", "(W)", client_.getString("EmPhone2W"),
                    " ", ""
                };
                t = a.AddTable(0, 5, 4);
                t.Width = a.Width;
                for (int i = 0; i < inf.Length; i++)
                {
                    int j = i % t.Columns.Count, k = i / t.Columns.Count;
                    string style = (j == 1 || j == 4 || j == 7) ? styleData : styleSimple;
                    // Column 3 on odd rows is the "(W)" label, so only that label is centred
                    // within its cell.
                    if (j == 3 && (k % 2 == 1)) style += ";align:center";
                    t.Add(j, k, inf[i], style);
                    t.Columns[j].AdjustWidthByCell(k, e.Graphics);
                }
                // As in the date-of-birth grid, column 2 is the spacer column and gets a fixed
                // width of 1 after all fitting is done.
                t.Columns[2].Width = 1;

                a.Add(0, " ", "");
                a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "INFORMATION UPDATES/REVIEWS:", styleData + ";align:center"
                    },
                    e.Graphics);
                // Four underscore cells side by side give blank lines for handwritten update or
                // review entries.
                a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "_______________", styleData, "_______________", styleData, 
                        "_______________", styleData, "_______________", styleData
                    },
                    e.Graphics);

                a.Print(e.Graphics, ref rec);
                // This requests one more call of PrintPage, which the branch below handles. Page 2
                // never sets the flag, so printing stops after it.
                e.HasMorePages = true;
            }
            else if (currentPage_ == 2)
            {
                a.Add(0, "CLIENT'S DIAGNOSES", styleTitle1);
                a.Add(0, " ", "");
                a.Add(0, " ", "");

                // Diagnoses are taken as of the report date dt_; each one becomes a row of code in
                // data style and description in upper case.
                List<KeyValuePair<string, string>> diag = client_.ICDCodes(dt_, true);
                foreach (var item in diag)
                    a.AddObjectRow(0, a.Rows.Count,
                        new object[] {
                            item.Key, styleData, item.Value.ToUpper(), styleSimple
                        },
                        e.Graphics, true);

                string history = client_.Info;

                a.Add(0, " ", "");
                a.Add(0, " ", "");
                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { "Member's medical history and health problem:", styleTitle1 },
                    e.Graphics);

                a.Add(0, " ", "");
                t = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { history, styleSimple },
                    e.Graphics);
                // The history row is widened to the full page width before AdjustHeightByCell
                // runs, so the height is measured for that full width.
                t.Width = a.Width;
                t.Columns[0].Width = a.Width;
                t.Rows[0].AdjustHeightByCell(0, e.Graphics);
                // The border under the history text closes the section before the blank rows and
                // the review lines.
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;

                a.Add(0, " ", "");
                a.Add(0, " ", "");
                a.Add(0, " ", "");
                a.Add(0, " ", "");
                a.Add(0, " ", "");
                a.Add(0, " ", "");
                a.Add(0, " ", "");
                
                RepTable.Table updatesTitle = a.AddObjectRow(0, a.Rows.Count,
                    new object[] { 
                        "INFORMATION UPDATES/REVIEWS:", styleData + ";align:center" 
                    },
                    e.Graphics);
                RepTable.Table updatesLines = a.AddObjectRow(0, a.Rows.Count,
                    new object[] {
                        "_______________", styleData, "_______________", styleData, 
                        "_______________", styleData, "_______________", styleData
                    },
                    e.Graphics);
                // Both update tables are passed to AdjustRows before the final print, which sizes
                // their rows from the current Graphics.
                updatesTitle.AdjustRows(e.Graphics);
                updatesLines.AdjustRows(e.Graphics);

                a.Print(e.Graphics, ref rec);
            }
        }
    }
}
