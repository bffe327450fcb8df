/*
 * Prints an advance directive checklist, one page per client in the report filter's selection.
 * PreloadData assigns the selected clients to clients_, and the printing framework then calls
 * PrintPage once per page. Each call builds the form for the client at currentClient in a
 * RepTable.Table and prints it. The currentClient field carries the position between calls. It is
 * reset to 0 when currentPage_ is 1, and it moves forward by one, with HasMorePages set, while
 * more clients remain.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;

using Sql;
using Service;
using UI.App;
using Report;
using DBMapper.Extentions;
using System.Resources;
using System.Data.SqlClient;

using TELBELIA.Persistence;
using TELBELIA.Persistence.EVNENIA;
using TELBELIA.DomainModel;


namespace Reports {
//======================================
// AdvanceDirectiveChecklist
//======================================
    public class AdvanceDirectiveChecklist: PrintReport {
//======================================
        private DateTime dt_;
        /// <summary>
        /// Clients to print, one per page. It starts empty, so a PrintPage call before PreloadData
        /// prints only the header and requests no further page.
        /// </summary>
        private BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();
// styles
        private string styleData = "fontSize:11";
        /// <summary>
        /// Style strings are semicolon-separated key:value pairs passed to table cells. Several
        /// calls extend one by appending more pairs, as in styleData + ";fontStyle:bold".
        /// </summary>
        private string styleBold = "fontSize:10;fontStyle:bold";
        private string styleT12	= "fontFamily:Times New Roman;fontSize:12;fontStyle:bold";
        private string styleT12i = "fontFamily:Times New Roman;fontSize:12;fontStyle:italic";
        private string styleT18	= "fontFamily:Times New Roman;fontSize:18;fontStyle:bold";
        private string styleT48	= "fontFamily:Times New Roman;fontSize:48;fontStyle:bold";
        private string styleA12	= "fontFamily:Arial;fontSize:12;fontStyle:bold";

// pen
        private Pen	pen = new Pen(Brushes.Black, 0.01f);

        /// <summary>
        /// Index in clients_ of the client whose form the next PrintPage call draws. It is the only
        /// pagination state this class keeps between calls.
        /// </summary>
        private int currentClient = 0;

//======================================
// AdvanceDirectiveChecklist
//======================================
        public AdvanceDirectiveChecklist() : base(@"ADVANCE DIRECTIVE CHECKLIST") { }
//======================================
// AdvanceDirectiveChecklist
//======================================
// preload data  : step 1

        public override bool PreloadData(System.Data.IDbConnection	conn) {
            // Takes the filter's current selection; clients are printed in list order.
            clients_ = Filter.SelectedClients;
            return true;
        }
//======================================
// AdvanceDirectiveChecklist
//======================================
        public override void PrintPage(PrintPageEventArgs e) {

            float	fromY = page.Top;
            // fromY is passed by reference, so the header's height can be carried into the
            // position where the form table starts.
            PrintPlainHeader(e, ref fromY);

// table
            RepTable.Table main = new RepTable.Table();
            // The form spans the full printable width and starts 0.1 below the position the header
            // left.
            main.Location = new PointF(page.Left, fromY + 0.1f);
            main.Width = page.Width;
            main.margin = 0;

            RectangleF rf = new RectangleF();

            // Rewinding on page 1 makes a new run with the same report object start from the first
            // client, not from where the last run ended.
            if (currentPage_ == 1)
                currentClient = 0;

            // One client per page; the test at the end advances currentClient by this amount.
            int PER_PAGE = 1;
            // Keeps the index in range; with an empty list only the header is drawn.
            if (currentClient < clients_.Count) {
                Client c = clients_[currentClient];

                // Appending at main.Rows.Count puts each spacer row after the last, pushing the
                // title down five blank rows.
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // AddObjectRow takes alternating text and style entries; here a single pair makes
                // the centred title.
                main.AddObjectRow(0, main.Rows.Count, new object[]{"ADVANCE DIRECTIVE CHECKLIST", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center"}, e.Graphics);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                main.Add(0, "Please read the following three statements. After reading the statements, please write your initials at", styleData);
                // Each text/style pair becomes its own column in the row, which lets only the word
                // "each" be bold inside the sentence.
                main.AddObjectRow(0, main.Rows.Count, new object[]{"the end of", styleData, "each", styleBold, "statement.", styleData}, e.Graphics, true);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // Nested table of 4 columns by 6 rows. Column 0 is a 0.2 indent and column 1 holds
                // the number. Each statement spans columns 2–3, and the row beneath it holds the
                // initials line in column 2 and its caption in column 3.
                RepTable.Table t = main.AddTable(0, 4, 6);
                t.Width = main.Width;
                t.Columns[0].Width = 0.2f;
                t.Add(1, 0, "1.", styleData);
                t.Add(1, 2, "2.", styleData);
                t.Add(1, 4, "3.", styleData);
                // The numbering column is fitted to the cell in row 4, the "3." entry.
                t.Columns[1].AdjustWidthByCell(4, e.Graphics);
                t.Add(2, 0, "I have been given written materials on my rights to accept or refuse medical treatment and/or services and on my rights to formulate Advance Directives.", styleData);
                t.Add(2, 1, "_______________", styleData);
                t.Add(3, 1, "Client’s initials", styleBold);
                t.GetCell(2, 0).ColSpan = 2;
                // Column 2 is fitted to the underline in row 1, and column 3 gets the width left
                // over. For example, with a width of 7.5 and columns 0–2 at 0.2, 0.3 and 1.2,
                // column 3 gets 7.5 − 1.7 = 5.8.
                t.Columns[2].AdjustWidthByCell(1, e.Graphics);
                t.Columns[3].Width = t.Width - t.Columns[0].Width - t.Columns[1].Width - t.Columns[2].Width;
                // Rows 1, 3 and 5 carry the initials lines and get a fixed height of 0.4.
                t.Rows[1].Height = 0.4f;

                // The statement ends with the company name, read from Company at print time.
                t.Add(2, 2, "I understand that I am not required to have an Advance Directives in order to receive services or medical treatment from " + Company.Name, styleData);
                t.Add(2, 3, "_______________", styleData);
                t.Add(3, 3, "Client’s initials", styleBold);
                t.GetCell(2, 2).ColSpan = 2;
                t.Rows[3].Height = 0.4f;

				t.Add(2, 4, "I desire that the terms of any Advance Directive that I execute will be followed by " + Company.Name, styleData);
                t.Add(2, 5, "_______________", styleData);
                t.Add(3, 5, "Client’s initials", styleBold);
                t.GetCell(2, 4).ColSpan = 2;
                t.Rows[5].Height = 0.4f;

                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                // The sentence is split into text/style pairs so that "one" can be bold; the final
                // blank pair adds an extra column.
                RepTable.Table k = main.AddObjectRow(0, main.Rows.Count, new object[]{"Please read the following statements.", styleData, "After reading the statements,", styleData, "please check", styleData, "one", styleBold, "of the following", styleData, " ", ""}, e.Graphics);
                // Every column except the last blank one is fitted to its own text in row 0, so
                // the pieces sit side by side.
                for (int i = 0; i < k.Columns.Count - 1; i++)
                    k.Columns[i].AdjustWidthByCell(0, e.Graphics);
                // The sentence continues on the next row.
                main.Add(0, " statements.", styleData);

                main.Add(0, main.Rows.Count, @" ", styleData);
                // Each option is a numbered row with a blank line to tick, and spacer rows
                // separate the options.
                main.Add(0, "1.   ________   I have executed an Advance Directive and will provide a copy to the CCSP/SOURCE provider agency providing services. I understand that the staff of MelsaTix Community Center, Inc. will not be able to follow the terms of my Advance Directive until I provide a copy of it to the staff.", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, "2.   ________   I have not executed an Advance Directive and do not wish to discuss Advance Directives at this time.", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, "3.   ________   I have not executed an Advance Directive but would like to obtain additional information about Advance Directives.", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // Signature block of 5 columns by 4 rows. Columns 0, 2 and 4 each hold a value in
                // rows 0 and 2, drawn with a bottom border as the writing line, and a caption
                // under each value in rows 1 and 3. Columns 1 and 3 are gaps of one fifteenth of
                // the width.
                RepTable.Table sign = main.AddTable(0, main.Rows.Count, 5, 4);
                sign.Width = main.Width;
                sign.Columns[1].Width = main.Width / 15;
                sign.Columns[3].Width = main.Width / 15;
                // The client's name is the only filled value; the signature cells hold a single
                // space above their line.
                sign.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                sign.GetCell(0,0).bottomBorderWidth = 0.01f;
                sign.Add(0, 1, "Client’s name:", styleBold);
                sign.Add(2, 0, @" ", styleData);
                sign.GetCell(2,0).bottomBorderWidth = 0.01f;
                sign.Add(2, 1, "Client’s signature:", styleBold);
                sign.Add(4, 0, @" ", styleData);
                sign.GetCell(4,0).bottomBorderWidth = 0.01f;
                sign.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                // Column 4 is fitted to its row 1 caption, the authorized representative's
                // signature label.
                sign.Columns[4].AdjustWidthByCell(1, e.Graphics);

                // The administrator line mirrors the client line in rows 2 and 3, with the same
                // underline on each value cell.
                string admin = "";
                sign.Add(0, 2, admin, styleData + ";fontStyle:bold");
                sign.GetCell(0,2).bottomBorderWidth = 0.01f;
                sign.Add(0, 3, "Administrator's name:", styleBold);
                sign.Add(2, 2, @" ", styleData);
                sign.GetCell(2,2).bottomBorderWidth = 0.01f;
                sign.Add(2, 3, "Signature:", styleBold);
                sign.Add(4, 2, @" ", styleData);
                sign.GetCell(4,2).bottomBorderWidth = 0.01f;
                sign.Add(4, 3, "Date:", styleBold);

                // Everything added above is drawn here in one call on this page's Graphics.
                main.Print(e.Graphics, ref rf);
            }

            // Advances only while another client follows. With 3 clients, the pages show indexes
            // 0, 1 and 2. On the third call 3 − 2 = 1 is not above 1, so HasMorePages stays false
            // and printing stops.
            if (clients_.Count - currentClient > PER_PAGE) {
                currentClient += PER_PAGE;
                e.HasMorePages = true;
            }
        }
//======================================
    }
}
