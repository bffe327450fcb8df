/*
 * Prints a one-page medication profile for the client and profile given to the constructor. Under
 * the plain header, one RepTable.Table stacks four parts: a details grid for the client, case
 * manager, physician and pharmacy, a numbered table of medication records, a bordered policy
 * notice and a grid of blank review lines. The case manager, doctor and pharmacy are looked up
 * through their services on each print, and any that is missing leaves its cells empty.
 * HasMorePages is never set, so everything is printed on a single page.
 */
using TELBELIA.Persistence.Facade.Common;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Reports
{
    public class MedProfileReport : PrintReport
    {
        /// <summary>
        /// Set once by the constructor and read on every PrintPage; the number of records in
        /// medprofile_ sets the size of the medication table.
        /// </summary>
        Client client_ = null;
        Client.MedProfile medprofile_ = null;

        string styleTitle = "fontSize:12;fontStyle:bold;align:center";
        string style = "fontSize:9";
        string styleBold = "fontSize:8;fontStyle:bold";
        string styleData = "fontSize:9;fontStyle:bold";
        string styleCheck = "fontSize:8;fontStyle:bold;align:right";
        Pen pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 0.01f);

        public MedProfileReport(Client c, Client.MedProfile medprofile)
        {
            client_ = c;
            medprofile_ = medprofile;
        }

        public override void PrintPage(PrintPageEventArgs e)
        {
            float y = page.Top;
            PrintPlainHeader(e, ref y);
            RepTable.Table tbl = new RepTable.Table();
            tbl.Location = new PointF(page.Left, y + 0.1f);
            tbl.Width = page.Width;
            tbl.margin = 0.0f;


            RectangleF r = new RectangleF();
            tbl.Add(0, " ", "");
            tbl.Add(0, " ", "");
            tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { "MEDICATION PROFILE", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center" }, e.Graphics);
            tbl.Add(0, " ", "");
            tbl.Add(0, " ", "");

            // Details grid addressed as (column, row), with labels in columns 0, 3 and 5, values
            // in 1, 4 and 6, and rows 0 to 4.
            RepTable.Table t = tbl.AddTable(0, tbl.Rows.Count, 8, 5);
            t.Width = tbl.Width;

            t.Add(0, 0, "Client's Name:  ", style);
            t.Add(0, 1, "Case Manager's Name:  ", style);
            t.Add(0, 2, "Phisician's Name:", style);
            t.Add(0, 3, "Pharmacy's Name:", style);
            t.Add(0, 4, "Allergies:", style);
            // Column 0 is sized by the case manager label in row 1, its longest label.
            t.Columns[0].AdjustWidthByCell(1, e.Graphics);
            t.Add(1, 0, client_.FullName, styleData);

            var manager = CaseManagerService.Get(client_);
            // A missing case manager, doctor or pharmacy gives an empty cell instead of reading a
            // member of null.
            t.Add(1, 1, manager != null ? (manager.Name ?? "") : "", styleData);
            var doctor = DoctorService.Get(client_);
            t.Add(1, 2, doctor != null ? doctor.Name : "", styleData);
            var pharmacy = PharmacyService.Get(client_);
            t.Add(1, 3, pharmacy != null ? pharmacy.Name : "", styleData);
            t.Add(1, 4, client_.getString("allergies"), styleData);
            // Allergies start in column 1 and span the other 7 columns, so long text runs across
            // the whole grid.
            t.GetCell(1, 4).ColSpan = t.Columns.Count - 1;
            // Column 1 is fitted to rows 0 to 3 only, so the allergies text in row 4 cannot widen
            // it.
            for (int i = 0; i <= 3; i++)
                t.Columns[1].AdjustWidthByCell(i, e.Graphics);

            t.Add(3, 0, "  Date of Birth: ", style);
            t.Add(3, 1, "  Phone #: ", style);
            t.Add(3, 2, "  Phone #: ", style);
            t.Add(3, 3, "  Phone #: ", style);
            t.Columns[3].AdjustWidthByCell(0, e.Graphics);
            t.Add(4, 0, DTime.ToMMddyyyy(client_.get("DBirth") as DTime, "/"), styleData);
            t.Add(4, 1, manager != null ? manager.Phone : "", styleData);
            t.Add(4, 2, doctor != null ? doctor.Phone : "", styleData);
            t.Add(4, 3, pharmacy != null ? (pharmacy.Phone ?? "") : "", styleData);
            for (int i = 0; i <= 3; i++)
                t.Columns[4].AdjustWidthByCell(i, e.Graphics);

            t.Add(5, 0, " Age:  ", style);
            // Age is worked out from the current date at print time.
            t.Add(6, 0, client_.AgeOnDate(DateTime.Now).ToString(), styleData);
            t.Columns[5].AdjustWidthByCell(0, e.Graphics);

            tbl.Add(0, tbl.Rows.Count, " ", styleData);
            tbl.Add(0, tbl.Rows.Count, " ", styleData);

            // One header row plus one row for each record.
            t = tbl.AddTable(0, tbl.Rows.Count, 5, medprofile_.Records.Count + 1);
            t.outerBorderWidth = 0.01f;
            t.innerBorderWidth = 0.01f;
            t.Width = tbl.Width;
            
            t.Add(0, 0, "  ", style + ";align:center");
            t.Add(1, 0, "  Medication Name             ", style + ";align:center");
            t.Add(2, 0, "  Drug Dose  ", style + ";align:center");
            t.Add(3, 0, "  Frequency / Route  ", style + ";align:center");
            t.Add(4, 0, "  Comments  ", style + ";align:center");
            int iRow = 0;
            // Columns 0, 2 and 3 are fitted to the header and to every record; the name and
            // comments columns, 1 and 4, share what is left.
            for (int j = 0; j < 5; j++)
                if (j != 1 && j != 4)
                    t.Columns[j].AdjustWidthByCell(iRow, e.Graphics);

            // Records are numbered from 1 in list order.
            int c = 1;
            foreach (var m in medprofile_.Records)
            {
                ++iRow;
                t.Add(0, iRow, c.ToString(), styleData);
                t.Add(1, iRow, m.Name + "               ", styleData);
                t.Add(2, iRow, m.Dose, styleData);
                t.Add(3, iRow, m.Route, styleData);
                t.Add(4, iRow, m.Comment, styleData);
                
                for (int j = 0; j < 5; j++)
                    if (j != 1 && j != 4)
                        t.Columns[j].AdjustWidthByCell(iRow, e.Graphics);
                ++c;
            }
            // Comments get half the width left after the other columns. With a width of 10 and
            // columns 0, 2 and 3 at 0.3, 1.2 and 1.5, 7 is left and comments get 3.5.
            var w = t.Width;
            for (int j = 0; j < t.Columns.Count; j++)
                if (j != 1 && j != 4)
                    w -= t.Columns[j].Width;
            t.Columns[4].Width = w / 2;

            // Each row's height follows its comments cell, so wrapped comments make the row
            // taller.
            for (int i = 0; i < t.Rows.Count; i++)
            {
                t.Rows[i].AdjustHeightByCell(4, e.Graphics);
            }
            
            tbl.Add(0, tbl.Rows.Count, " ", styleData);
            tbl.Add(0, tbl.Rows.Count, " ", styleData);
            tbl.Add(0, tbl.Rows.Count, " ", styleData);

            t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { "IT IS EXAMPLE CARE POLICY TO REPORT PROMPTLY TO THE PHISICIAN ANY ADDVERSE REACTIONS, SIGNIFICANT SIDE EFFECTS, DRUG ALLERGIES, INEFFECTIVE DRUG THERAPY OR CONTRAINDICATED MEDICATIONS", SHPlain_Address}, e.Graphics);
            t.outerBorderWidth = 0.02f;
            t.innerBorderWidth = 0.02f;
            // The single cell takes the full table width, and its row height fits the wrapped
            // notice inside a border of 0.02.
            t.Columns[0].Width = t.Width;
            t.Rows[0].AdjustHeightByCell(0, e.Graphics);


            tbl.Add(0, tbl.Rows.Count, " ", styleData);

            t = tbl.AddTable(0, tbl.Rows.Count, 3, 4);
            t.Width = tbl.Width;
            t.Add(0, 0, "Date Reviewed:", style + ";align:center");
            t.Add(2, 0, "Signature:", style + ";align:center");
            // Column 1 is a gap one tenth of the page width between the date and signature
            // columns.
            t.Columns[1].Width = page.Width / 10f;
            for (int i = 1; i <= 3; i++)
            {
                // Rows 1 to 3 copy the header height and hold underscore lines to write on.
                t.Rows[i].Height = t.Rows[0].Height;
                t.Add(0, i, "__________________________________________", style + ";align:center");
                t.Add(2, i, "__________________________________________", style + ";align:center");
            }

            tbl.Print(e.Graphics, ref r);
        }
    }
}
