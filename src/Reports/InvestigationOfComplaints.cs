/*
 * Prints the complaints and grievance procedure notice once per client in the report filter's
 * selection, with that client's name in the signature block. PreloadData assigns the filter's
 * selected clients to clients_. Each PrintPage call builds a RepTable.Table for the client at
 * currentClient, prints it, and sets HasMorePages while clients remain. currentClient is reset to
 * 0 whenever currentPage_ is 1, so a run begins with the first client.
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
// InvestigationOfComplaints
//======================================
    public class InvestigationOfComplaints: PrintReport {
//======================================
        private DateTime dt_;
        /// <summary>
        /// Clients printed one per page; the list is empty until PreloadData assigns it.
        /// </summary>
        private BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();
// styles
        private string styleData = "fontSize:11";
        /// <summary>
        /// Styles are semicolon-separated key:value strings. The italic and Times New Roman ones
        /// format the centred contact blocks, and the others format body text and captions.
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
        /// Position in clients_ carried from one PrintPage call to the next.
        /// </summary>
        private int currentClient = 0;

//======================================
// InvestigationOfComplaints
//======================================
        public InvestigationOfComplaints() : base(@"INVESTIGATION OF COMPLAINTS") { }
//======================================
// InvestigationOfComplaints
//======================================
// preload data  : step 1

        public override bool PreloadData(System.Data.IDbConnection	conn) {
            // The selection is read once here and used for all following pages.
            clients_ = Filter.SelectedClients;
            return true;
        }
//======================================
// InvestigationOfComplaints
//======================================
        public override void PrintPage(PrintPageEventArgs e) {

            float	fromY = page.Top;
            // fromY goes in by reference so the header's height can move the table's starting
            // point.
            PrintPlainHeader(e, ref fromY);

// table
            RepTable.Table main = new RepTable.Table();
            main.Location = new PointF(page.Left, fromY + 0.1f);
            main.Width = page.Width;
            main.margin = 0;

            RectangleF rf = new RectangleF();

            // Page 1 starts a run, so the client index is rewound to the first client.
            if (currentPage_ == 1)
                currentClient = 0;

            int PER_PAGE = 1;
            // With no clients, or past the end, nothing but the header is drawn.
            if (currentClient < clients_.Count) {
                Client c = clients_[currentClient];

                // Appending at main.Rows.Count adds five blank spacer rows above the title.
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // The embedded newline splits the title over two centred lines.
                main.AddObjectRow(0, main.Rows.Count, new object[]{"INVESTIGATION OF COMPLAINTS AND GRIEVANCE\nPROCEDURE POLICY", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center"}, e.Graphics);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // Company fields are inserted at print time, and the embedded line breaks fix
                // where this sentence wraps.
                main.Add(0, "As a Consumer receiving services from " + Company.Name + ", client may register\n a complaint or grievance against " + Company.Name + " or staff to the\n", styleData);

                // Two text/style pairs give two columns. Fitting column 0 to its text keeps the
                // bold word directly before the rest of the sentence.
                RepTable.Table f = main.AddObjectRow(0, main.Rows.Count, new object[]{"ADMINISTRATOR", styleBold, " of " + Company.Name + " and may submit it to:", styleData}, e.Graphics);
                f.Columns[0].AdjustWidthByCell(0, e.Graphics);

                // Three-column row with blank columns 0 and 2, each 0.7 wide, around a centred
                // bold name in column 1. Only column 1 gets an underline.
                f = main.AddObjectRow(0, main.Rows.Count, new object[]{" ", "", "Jane Sample", styleBold + ";align:center", " ", ""}, e.Graphics);
                f.Columns[0].Width = 0.7f;
                f.Columns[2].Width = 0.7f;
                f.GetCell(1, 0).bottomBorderWidth = 0.01f;

                // Company contact block, one centred row per field. The third row joins city,
                // state and ZIP as "City, State Zip".
                main.Add(0, Company.Name.ToUpper(), styleT12 + ";align:center");
                main.Add(0, Company.Address, styleT12i + ";align:center");
                main.Add(0, Company.City + ", " + Company.State + " " + Company.Zip, styleT12i + ";align:center");
                main.Add(0, "Phone: " + Company.Phone, styleT12i + ";align:center");
                main.Add(0, "Fax: "   + Company.Fax, styleT12i + ";align:center");

                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, "Any complaint or grievance registered with the Administrator of " + Company.Name + " will be responded within 24 hours and the person placing said complaints or grievance will be informed in writing as to solution of said complaint/grievance within 5 (five) working days.", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, "Every attempt will be made to arrive at solution that will benefit the client. If, after this action, the client is not satisfied, the client can choose to use the option of placing his/her complaint with the\n", styleData);

                // Same two-column pattern as above: the bold agency name first, with column 0
                // fitted to it.
                f = main.AddObjectRow(0, main.Rows.Count, new object[]{"Georgia Department of Human Resources", styleBold, "without reprisal or disruption of service ", styleData}, e.Graphics);
                f.Columns[0].AdjustWidthByCell(0, e.Graphics);

                main.Add(0, "and may submit it to:", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // Fixed agency contact block, centred and styled like the company block above.
                main.Add(0, "Division of Aging and Community Services", styleT12 + ";align:center");
                main.Add(0, "2 Peachtree Street, N.W.", styleT12i + ";align:center");
                main.Add(0, "Suite 9.398", styleT12i + ";align:center");
                main.Add(0, "Atlanta, GA 30303-3142", styleT12i + ";align:center");
                main.Add(0, "Phone: (404)657-5258", styleT12i + ";align:center");
                main.Add(0, "Fax: (404)657-5285", styleT12i + ";align:center");
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // Signature block of 5 columns by 4 rows. Columns 0, 2 and 4 hold an underlined
                // value in rows 0 and 2 with a caption below each. Columns 1 and 3 are gaps of one
                // fifteenth of the table width.
                RepTable.Table sign = main.AddTable(0, main.Rows.Count, 5, 4);
                sign.Width = main.Width;
                sign.Columns[1].Width = main.Width / 15;
                sign.Columns[3].Width = main.Width / 15;
                // The client's name is the only pre-filled value; the other value cells hold a
                // single space above their line.
                sign.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                sign.GetCell(0,0).bottomBorderWidth = 0.01f;
                sign.Add(0, 1, "Client’s name:", styleBold);
                sign.Add(2, 0, @" ", styleData);
                sign.GetCell(2,0).bottomBorderWidth = 0.01f;
                sign.Add(2, 1, "Client’s signature:", styleBold);
                sign.Add(4, 0, @" ", styleData);
                sign.GetCell(4,0).bottomBorderWidth = 0.01f;
                sign.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                // Column 4 is fitted to the long authorized representative caption in row 1.
                sign.Columns[4].AdjustWidthByCell(1, e.Graphics);

                // The administrator line uses rows 2 and 3 of each column, below the client line.
                string adminName = "";
                sign.Add(0, 2, adminName, styleData + ";fontStyle:bold");
                sign.GetCell(0,2).bottomBorderWidth = 0.01f;
                sign.Add(0, 3, "Administrator's name:", styleBold);
                sign.Add(2, 2, @" ", styleData);
                sign.GetCell(2,2).bottomBorderWidth = 0.01f;
                sign.Add(2, 3, "Signature:", styleBold);
                sign.Add(4, 2, @" ", styleData);
                sign.GetCell(4,2).bottomBorderWidth = 0.01f;
                sign.Add(4, 3, "Date:", styleBold);

                // The whole form is drawn here in one call on this page's Graphics.
                main.Print(e.Graphics, ref rf);
            }

            // Asks for another page only while a client remains after this one. With 2 clients,
            // the first call sees 2 − 0 = 2 > 1 and moves to index 1. The second call sees 2 − 1 =
            // 1 and stops.
            if (clients_.Count - currentClient > PER_PAGE) {
                currentClient += PER_PAGE;
                e.HasMorePages = true;
            }
        }
//======================================
    }
}
