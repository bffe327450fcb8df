/*
 * Prints a one-page client information sheet. It builds a single outer RepTable from top to
 * bottom: company header, referral, admission and name grid, address, phone, date of birth and
 * SSN, demographics, and the program with the case manager's contact details. The primary payor
 * block follows, then the update and review lines. Values come from the Client, mostly by field
 * name through getString, getDate, getUInt and getBool, plus CaseManagerService for the case
 * manager. Enrollment, discharge and program are resolved as of the report date dt_. The private
 * Print helpers draw single strings or a check box directly through the base PrintString.
 */
using System;
using System.Drawing.Printing;
using System.Drawing;
using DateRange = Common.DateRange;
using DataModel;
using System.Windows.Forms;
using TELBELIA.DomainModel.Cloud.ClientManagement.Aggregates;
using TELBELIA.DomainModel.Cloud.Common;
using TELBELIA.Persistence.Facade.Common;

namespace Reports
{
    /// <summary>
    /// Summary description for ClientInformation.
    /// </summary>
    public class ClientInformation : PrintReport
    {
        // 'dt_' is the date the report is printed
        DateTime dt_;

        // the client... the client to print the report for
        Client client_ = null;

        // defines the positioning of this table
        float y = 0;

        /// <summary>
        /// Plain and bold-italic 10-point styles; the private Print helpers use these rather than
        /// the Arial styles below.
        /// </summary>
        string style10 = "fontSize:10";
        string style10Bold = "fontSize:10;fontStyle:bold,italic";

        string styleTitle = "fontName:Arial;fontSize:12;fontStyle:bold,italic";
        string styleTitle1 = "fontName:Arial;fontSize:14;fontStyle:bold";
        string styleAddress = "fontName:Arial;fontSize:10;fontStyle:bold,italic";
        string styleSimple = "fontName:Arial;fontSize:10";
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
        public ClientInformation(Client c, DateTime date)
        {
            dt_ = date;
            client_ = c;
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
            // full page tall.
            return new RectangleF(page.Left + x, y, width, page.Height);
        }

        RectangleF Rec(float x)
        {
            // Width defaults to the whole page width.
            return Rec(x, page.Width);
        }

        // prints a page:
        // generate a RepTable 'a'
        // add a few cells
        // print the table
        public override void PrintPage(PrintPageEventArgs e)
        {
            RepTable.Table a = new RepTable.Table();
            a.Location = new PointF(page.Left, page.Top);
            a.Width = page.Width;
            a.margin = 0;
            RectangleF rec = default(RectangleF);

            // Same header block as the emergency report: the company name spans four rows beside
            // the address lines in column 1, and each row is fixed at 0.25 tall.
            RepTable.Table t = a.AddTable(0, 2, 4);
            t.Width = a.Width;
            t.Add(0, 0, Company.Name.ToUpper(), styleTitle);
            t.Add(1, 0, Company.Address, styleAddress);
            t.Add(1, 1, Company.City + ", " +
                Company.State + " " + Company.Zip, styleAddress);
            t.Add(1, 2, "Phone: " + Company.Phone, styleAddress);
            t.Add(1, 3, "Fax: " + Company.Fax, styleAddress);
            for (int i = 0; i < t.Rows.Count; i++)
            {
                t.Columns[1].AdjustWidthByCell(i, e.Graphics);
                t.Rows[i].Height = 0.25f;
            }
            t.GetCell(0, 0).RowSpan = 4;

            a.Add(0, "CLIENT INFORMATION", styleTitle1);
            a.Add(0, " ", "");

            // Twenty-four entries fill an eight-column grid row by row. Row 0 holds referral and
            // contact dates, row 1 admission and discharge, and row 2 last, first and middle name,
            // with " " entries padding the unused columns.
            string[] f = {
                "REFERRAL DATE:", DTime.ToMMddyyyy(client_.getDate("DReferral"), "/"), " ", 
                     "CONTACT DATE:", DTime.ToMMddyyyy(client_.getDate("DContact"), "/"), " ", 
                    " ", " ", 
                     "ADMISSION DATE:", 
                         DTime.ToMMddyyyy(client_.EnrollDate(dt_, true), "/"), " ", 
                     "DISCHARGE DATE:", 
                         DTime.ToMMddyyyy(client_.DischargeDate(dt_, true),"/"), " ", 
                    " ", " ", 
                     "LAST NAME:", client_.LastName, " ",   "FIRST NAME", client_.FirstName, " ",
                     "MI:", client_.getString("MidName")
            };
            t = a.AddTable(0, 8, 4);
            t.Width = a.Width;
            for (int i = 0; i < f.Length; i++)
            {
                // Values fall in columns 1, 4 and 7. For example, entry 23 (the middle name) gives
                // j=7 and k=2, so it gets the data style.
                int j = i % t.Columns.Count;
                int k = i / t.Columns.Count;
                t.Add(j, k, f[i], 
                    (j == 1 || j == 4 || j == 7) ? styleData : styleSimple);
                t.Columns[j].AdjustWidthByCell(k, e.Graphics);
            }
            // Row 3 is a single blank cell spanning every column, only 0.03 tall and bordered
            // below, which draws a thin rule under the name grid.
            t.Add(0, 3, " ", "");
            t.GetCell(0, 3).ColSpan = t.Columns.Count;
            // Column 2 (gap after the first value) and column 5 (gap after the second) get fixed
            // widths once the content-based fitting is done.
            t.Columns[2].Width = 1;
            t.Columns[5].Width = 0.5f;
            t.Rows[3].Height = 0.03f;
            t.GetCell(0, 3).bottomBorderWidth = 0.01f;

            a.Add(0, " ", "");

            t = a.AddObjectRow(0, a.Rows.Count,
                new object[] {
                    "ADDRESS:", styleSimple, client_.getString("r_address"), styleData, " ", "",
                    "APT#", styleSimple, client_.getString("r_room"), styleData
                },
                e.Graphics);
            // Cells are label, address, filler, "APT#" and room number; only the filler column 2
            // is left to take the spare width.
            for (int i = 0; i < t.Columns.Count; i++)
                if (i != 2) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

            t = a.AddObjectRow(0, a.Rows.Count,
                new object[] {
                    "CITY:", styleSimple, client_.getString("r_city"), styleData, " ", "",
                    "STATE:", styleSimple, client_.getString("r_state"), styleData, "  ZIP:", styleSimple, 
                        client_.getString("r_zip"), styleData, " ", "",
                    "COUNTY:", styleSimple, client_.RealCountyName, styleData, " ", ""
                },
                e.Graphics);
            // Cells run CITY 0, city 1, filler 2, STATE 3, state 4, ZIP 5, zip 6, filler 7, COUNTY
            // 8, county 9, filler 10; columns 2, 6 and 9 are left unfitted.
            for (int i = 0; i < t.Columns.Count; i++)
                if (i != 2 && i != 6 && i != 9) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

            // Two phone numbers sit in columns 0 to 1, and date of birth and SSN in columns 3 to
            // 4. Columns 2 and 5 get no content and no fitting.
            t = a.AddTable(0, 6, 2);
            t.Width = a.Width;
            t.Add(0, 0, "PHONE:", styleSimple);
            t.Add(0, 1, "PHONE:", styleSimple);
            t.Add(3, 0, "DOB:", styleSimple);
            t.Add(3, 1, "SSN:", styleSimple);
            t.Add(1, 0, client_.getString("Phone1"), styleData);
            t.Add(1, 1, client_.getString("Phone2"), styleData);
            t.Add(4, 0, DTime.ToMMddyyyy(client_.getDate("DBirth"), "/"), styleData);
            t.Add(4, 1, client_.SSNReport, styleData);
            t.Columns[0].AdjustWidthByCell(0, e.Graphics);
            t.Columns[3].AdjustWidthByCell(0, e.Graphics);
            t.Columns[1].AdjustWidthByCell(0, e.Graphics);
            t.Columns[1].AdjustWidthByCell(1, e.Graphics);
            t.Columns[4].AdjustWidthByCell(0, e.Graphics);
            t.Columns[4].AdjustWidthByCell(1, e.Graphics);

            t = a.AddObjectRow(0, a.Rows.Count,
                new object[] { " ", "" }, e.Graphics);
            t.bottomBorderWidth = 0.01f;

            a.Add(0, " ", "");
            
            // Age is computed for DateTime.Now rather than dt_, so a sheet printed for a past date
            // still shows the current age. The Sex value 1 marks the Male cell and 2 the Female
            // cell.
            t = a.AddObjectRow(0, a.Rows.Count,
                new object[] {
                    "AGE: ", styleSimple, client_.AgeOnDate(DateTime.Now).ToString(), styleData, 
                        "  ", "", 
                        "   MARITAL STATUS: ", styleSimple, client_.MaritalName, styleData, 
                        " ", "", 
                    "   SEX: ", styleSimple, client_.getUInt("Sex") == 1, styleSimple, " Male", 
                        styleSimple, " ", "", 
                        client_.getUInt("Sex") == 2, styleSimple, " Female", styleSimple, 
                        " ", "", 
                    "  RACE: ", styleSimple, client_.RaceName, styleData 
                },
                e.Graphics);
            // Every cell in this row, including the fillers, is fitted to its content, so the row
            // takes only its natural width.
            for (int i = 0; i < t.Columns.Count; i++) {
                t.Columns[i].AdjustWidthByCell(0, e.Graphics);
            }


            t = a.AddObjectRow(0, a.Rows.Count,
                new object[] {
                    "WEIGHT: ", styleSimple, client_.getString("weight"), styleData, 
                    "  ", "", "   HEIGHT: ", styleSimple, client_.getString("height"), styleData, " ", "" 
                },
                e.Graphics);
            for (int i = 0; i < t.Columns.Count; i++)
            {
                t.Columns[i].AdjustWidthByCell(0, e.Graphics);
            }

            t = a.AddObjectRow(0, a.Rows.Count,
                new object[] { " ", "" }, e.Graphics);
            t.bottomBorderWidth = 0.01f;

            a.Add(0, " ", "");

            // Three rows by three columns: columns 1 and 2 carry the program label and name in row
            // 0, with blank rows below. Column 0 receives the nested case-manager rows added next.
            RepTable.Table inf = a.AddTable(0, 3, 3);
            inf.Width = a.Width;
            inf.Add(1, 0, "PROGRAM:", styleSimple);
            // The program is resolved for the report date dt_.
            inf.Add(2, 0, client_.ProgramName(dt_), styleData);
            inf.Add(1, 1, " ", styleSimple);
            inf.Add(2, 1, " ", styleSimple);
            inf.Add(1, 2, " ", styleSimple);
            inf.Add(2, 2, " ", styleSimple);
            inf.Columns[1].AdjustWidthByCell(0, e.Graphics);
            inf.Columns[2].AdjustWidthByCell(0, e.Graphics);

            // The case manager may be null. With no manager, the name and fax cells show " "; with
            // a manager but a null name or fax, they show "".
            var caseManager = CaseManagerService.Get(client_);
            t = inf.AddObjectRow(0, 0,
                    new object[] {
                        "CASE MANAGER NAME:", styleSimple, 
                        (caseManager != null ? caseManager.Name ?? "" : " "), 
                        styleData, " ", ""
                    },
                    e.Graphics);
            for (int i = 0; i < t.Columns.Count; i++)
                if (i != 2) t.Columns[i].AdjustWidthByCell(0, e.Graphics);

            // The extension is appended only when a manager exists and has a non-empty extension.
            // For example, Phone "100" with PhoneExt "7" prints as "100 (ext. 7)".
            string strPhone = caseManager != null ? caseManager.Phone : " ";
            if ((caseManager?.PhoneExt ?? "").Length > 0) 
                strPhone += " (ext. " + caseManager.PhoneExt + ")";
            // The row index 1 places this row under the name row within column 0 of the program
            // table.
            t = inf.AddObjectRow(0, 1,
                new object[] {
                    "PHONE:", styleSimple, 
                        strPhone, styleData,
                    " ", "", 
                    "         FAX: ", styleSimple, 
                    (caseManager != null ? caseManager.Fax ?? "" : " "), styleData
                },
                e.Graphics);
            for (int i = 0; i < t.Columns.Count; i++)
                t.Columns[i].AdjustWidthByCell(0, e.Graphics);
            a.Add(0, " ", "");
            a.Add(0, " ", "");

            a.Add(0, "PRIMARY PAYOR SOURCE", styleTitle1);
            a.Add(0, " ", "");
            // Row 0 holds the Medicare number and the Part A to D flags, with labels in columns 3,
            // 5, 7 and 9 and the bool values right after them. Row 1 holds the Medicaid number and
            // the private-pay and indigent flags.
            t = a.AddTable(0, 9, 2);
            t.Width = a.Width;
            t.Add(0, 0, "MEDICARE #", styleSimple);
            t.Add(3, 0, "PART \"A\"", styleSimple);
            t.Add(5, 0, "    PART \"B\"", styleSimple);
            t.Add(7, 0, "    PART \"C\"   ", styleSimple);
            t.Add(9, 0, "    PART \"D\"   ", styleSimple);
            t.Add(0, 1, "MEDICAID #", styleSimple);
            t.Add(3, 1, "PRIVATE PAY        ", styleSimple);
            t.Add(5, 1, " ", styleSimple);
            t.Add(7, 1, "    INDIGENT", styleSimple);
            t.Add(1, 0, client_.getString("Medicare"), styleData);
            t.Add(4, 0, client_.getBool("MedicaidA"), styleSimple);
            t.Add(6, 0, client_.getBool("MedicaidB"), styleSimple);
            t.Add(8, 0, client_.getBool("MedicaidC"), styleSimple);
            t.Add(10, 0, client_.getBool("MedicaidD"), styleSimple);
            t.Add(1, 1, client_.Medicaid, styleData);
            t.Add(4, 1, client_.getBool("PrivatePay"), styleSimple);
            t.Add(8, 1, client_.getBool("Indigent"), styleSimple);
            // Column 2 is left empty in both rows and is the only column not fitted, so it absorbs
            // the spare width between the numbers and the flags.
            for (int i = 0; i < t.Columns.Count; i++) {
                if (i != 2) t.Columns[i].AdjustWidthByCell(0, e.Graphics);
                if (i != 2) t.Columns[i].AdjustWidthByCell(1, e.Graphics);
            }

            t = a.AddObjectRow(0, a.Rows.Count,
                new object[] {
                    "PRIVATE INSURANCE:", styleSimple, client_.getString("PrivateInsurance"), 
                    styleData, " ", ""
                },
                e.Graphics);
            for (int i = 0; i < t.Columns.Count; i++) {
                t.Columns[i].AdjustWidthByCell(0, e.Graphics);
            }

            // The blank rows push the update and review lines down toward the bottom of the page.
            a.Add(0, " ", "");
            a.Add(0, " ", "");
            a.Add(0, " ", "");
            a.Add(0, " ", "");
            a.Add(0, " ", "");
            a.Add(0, " ", "");

            // One centred heading row is followed by four underscore cells, which give blank lines
            // for handwritten update or review entries.
            a.AddObjectRow(0, a.Rows.Count, new object[] {
                "INFORMATION UPDATES/REVIEWS:", styleData + ";align:center" }, e.Graphics);
            a.AddObjectRow(0, a.Rows.Count, new object[] {
                "_______________", styleData, "_______________", styleData, 
                "_______________", styleData, "_______________", styleData }, e.Graphics);

            a.Print(e.Graphics, ref rec);
        }

        private void PrintStringMember(PrintPageEventArgs e, string member, RectangleF rec, ref SizeF size)
        {
            // String.Format turns a null member value into an empty string rather than failing.
            string info = String.Format("{0}", client_.get(member));
            PrintString(e, info, style10Bold, rec, ref size);
        }

        private void PrintDateMember(PrintPageEventArgs e, string member, RectangleF rec, ref SizeF size)
        {
            // The "as" cast gives null when the member is not a DTime, and that null goes on to
            // ToMMddyyyy.
            DTime t = client_.get(member) as DTime;
            string info = DTime.ToMMddyyyy(t,"/");
            PrintString(e, info, style10Bold, rec, ref size);
        }

        private void PrintBool(PrintPageEventArgs e, bool check, RectangleF rec, ref SizeF size)
        {
            // A checked box prints "V" in bold; an unchecked one prints a space.
            string s = check ? "V" : " ";
            // "V" is always measured, so the box is the same size whether or not it is checked.
            SizeF v = base.GetSize(e, "V", style10Bold);
            PrintString(e, s, check ? style10Bold : style10, rec, ref size);
            // The square has a side equal to the measured height of "V" and is drawn at the
            // rectangle's top-left corner.
            e.Graphics.DrawRectangle(pen, rec.X, rec.Y, v.Height, v.Height);
            // The returned size is overwritten with the square's dimensions, so the caller
            // advances by the box size rather than the text size. A "V" 0.2 tall yields 0.2 by
            // 0.2.
            size.Height = v.Height; size.Width = v.Height;
        }
    }
}
