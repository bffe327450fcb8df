/*
 * Prints a swimming pool participation form once per client in the report filter's selection. It
 * fills in the client's name and Medicaid number, and marks the line after the CCSP or the SOURCE
 * option according to the client's program on the filter day. PreloadData assigns the selected
 * clients and that day. Each PrintPage call builds the current client's form in a RepTable.Table
 * and prints it. currentClient resets on page 1 and advances, setting HasMorePages, while clients
 * remain.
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
using TELBELIA.DomainModel.Billing;


namespace Reports {
//======================================
// SwimmingPoolParticipationPolicy
//======================================
    public class SwimmingPoolParticipationPolicy: PrintReport {
//======================================
        private DateTime dt_;
        /// <summary>
        /// Clients printed one per page; the list is empty until PreloadData assigns it.
        /// </summary>
        private BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();
// styles
        private string styleData = "fontSize:11";
        /// <summary>
        /// Style strings are semicolon-separated key:value pairs, extended in places by appending
        /// pairs such as ";fontStyle:bold".
        /// </summary>
        private string styleBold = "fontSize:10;fontStyle:bold";
        private string styleT12	= "fontFamily:Times New Roman;fontSize:12;fontStyle:bold";
        private string styleT18	= "fontFamily:Times New Roman;fontSize:18;fontStyle:bold";
        private string styleT48	= "fontFamily:Times New Roman;fontSize:48;fontStyle:bold";
        private string styleA12	= "fontFamily:Arial;fontSize:12;fontStyle:bold";

// pen
        private Pen	pen = new Pen(Brushes.Black, 0.01f);

        /// <summary>
        /// Position in clients_ carried between PrintPage calls.
        /// </summary>
        private int currentClient = 0;

//======================================
// SwimmingPoolParticipationPolicy
//======================================
        public SwimmingPoolParticipationPolicy() : base(@"SWIMMING POOL PARTICIPATION POLICY") { }
//======================================
// SwimmingPoolParticipationPolicy
//======================================
// preload data  : step 1

        public override bool PreloadData(System.Data.IDbConnection	conn) {
            clients_ = Filter.SelectedClients;
            // Only the date part is kept; it selects the client's program below.
            dt_ = Filter.Day.Date;
            return true;
        }
//======================================
// SwimmingPoolParticipationPolicy
//======================================
        public override void PrintPage(PrintPageEventArgs e) {

            float	fromY = page.Top;
            // fromY goes in by reference so the header's height can shift where the form starts.
            PrintPlainHeader(e, ref fromY);

// table
            RepTable.Table main = new RepTable.Table();
            main.Location = new PointF(page.Left, fromY + 0.1f);
            main.Width = page.Width;
            main.margin = 0;

            RectangleF rf = new RectangleF();

            // Page 1 begins a run, so the index goes back to the first client.
            if (currentPage_ == 1)
                currentClient = 0;

            int PER_PAGE = 1;
            // Nothing beyond the header is drawn when the index is past the list.
            if (currentClient < clients_.Count) {
                Client c = clients_[currentClient];

                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                main.AddObjectRow(0, main.Rows.Count, new object[]{"SWIMMING POOL PARTICIPATION POLICY", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center"}, e.Graphics);
                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // Label, value and blank columns built from text/style pairs. Columns 1 and 2 are
                // underlined, and column 0 is fitted to its label so the value follows it
                // directly.
                RepTable.Table ct = main.AddObjectRow(0, main.Rows.Count, new object[]{"CLIENT'S NAME:", styleT12, c.FullName, styleA12, " ", ""}, e.Graphics);
                ct.GetCell(1, 0).bottomBorderWidth = 0.01f;
                ct.GetCell(2, 0).bottomBorderWidth = 0.01f;
                ct.Columns[0].AdjustWidthByCell(0, e.Graphics);
                // The Medicaid number row repeats the name row's layout.
                ct = main.AddObjectRow(0, main.Rows.Count, new object[]{"MEDICAID #:", styleT12, c.Medicaid, styleA12, " ", ""}, e.Graphics);
                ct.GetCell(1, 0).bottomBorderWidth = 0.01f;
                ct.GetCell(2, 0).bottomBorderWidth = 0.01f;
                ct.Columns[0].AdjustWidthByCell(0, e.Graphics);

                main.Add(0, main.Rows.Count, @" ", styleData);
                main.Add(0, main.Rows.Count, @" ", styleData);

                // The client's program on the filter day decides which option gets the "V" mark.
                uint pr = c.Program(dt_);
                // Exactly one of the two lines carries the mark: the CCSP line when the provider
                // type is CCSP, otherwise the SOURCE line.
                string fill_sc = (Client.ProgramItem.ProviderType(pr) == MedicaidProviderType.CCSP)? "_____V_____" : "___________";
                string fill_sr = (Client.ProgramItem.ProviderType(pr) != MedicaidProviderType.CCSP)? "_____V_____" : "__________";
                // Four text/style pairs place the CCSP text, its line, "SOURCE" and its line side
                // by side in one row.
                ct = main.AddObjectRow(0, main.Rows.Count, new object[]{" I have applied for EVNENIA services through the CCSP", styleData, fill_sc, styleBold, "SOURCE", styleData, fill_sr, styleBold}, e.Graphics, true);
                // Continues the sentence from the row above; the cost share is left as a blank
                // line.
                main.Add(0, "program. I am aware that I am responsible for the cost of services under the program and agree to pay $   ____________   each month to " + Company.Name + ", which is my cost share for Medicaid services.", styleData);
                main.Add(0, " I am also informed that all Clients of MelsaTix Community Center, Inc. have the right to participate in the swimming pool activity program voluntarily under the following conditions:", styleData);
                main.Add(0, "1. Since Medicaid does not cover swimming pool activity program, each participating\nClient agrees to pay yearly membership fee which will be determined by the swimming pool facility administration. In case Client fails to pay yearly membership fee, MelsaTix Community Center, Inc. has the right to terminate Client’s participation in the swimming pool activity program without prior notice.", styleData);
                main.Add(0, "2. Eligible Clients may receive membership with discount as determined by the swimming pool facility administration.", styleData);
                main.Add(0, "3. All participating Clients have to obtain written permission from their PCP for exercise program in the swimming pool.", styleData);
				// Blank rows here use an empty style string rather than styleData.
				main.Add(0, " ", "");
                main.Add(0, "I am informed that any conduct (violence, noise, force, coercion, sexual misconduct, threats, intimidation, unsafe conduct regarding children, fear, resistance, insult) intentionally or unintentionally causing disruption or preventing other members’ ability to enjoy their membership or pool staff’s and/or volunteer’s ability to conduct class or their job duties, is not acceptable behavior and may result in the termination of my membership.", styleData);
				main.Add(0, " ", "");
                main.Add(0, "By signing this form, I agree that I have read this entire form and understand my responsibilities for participation in the swimming pool activity program.", styleData);
				main.Add(0, " ", "");
				main.Add(0, " ", "");

                // Signature block of 5 columns by 4 rows. Columns 0, 2 and 4 hold underlined
                // values in rows 0 and 2 with captions below. Columns 1 and 3 are gaps of one
                // fifteenth of the width.
                RepTable.Table sign = main.AddTable(0, main.Rows.Count, 5, 4);
                sign.Width = main.Width;
                sign.Columns[1].Width = main.Width / 15;
                sign.Columns[3].Width = main.Width / 15;
                // The client's name is the only pre-filled value in the block.
                sign.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                sign.GetCell(0,0).bottomBorderWidth = 0.01f;
                sign.Add(0, 1, "Client’s name:", styleBold);
                sign.Add(2, 0, @" ", styleData);
                sign.GetCell(2,0).bottomBorderWidth = 0.01f;
                sign.Add(2, 1, "Client’s signature:", styleBold);
                sign.Add(4, 0, @" ", styleData);
                sign.GetCell(4,0).bottomBorderWidth = 0.01f;
                sign.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                // Column 4 is fitted to its row 1 caption, the longest label.
                sign.Columns[4].AdjustWidthByCell(1, e.Graphics);

                // The administrator line occupies rows 2 and 3 of each column.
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

                // All rows added above are drawn here in one call on this page's Graphics.
                main.Print(e.Graphics, ref rf);
            }

            // Requests another page only while a client remains after the current one. With 4
            // clients, calls at indexes 0–2 continue, and at index 3 the test 4 − 3 = 1 fails.
            if (clients_.Count - currentClient > PER_PAGE) {
                currentClient += PER_PAGE;
                e.HasMorePages = true;
            }
        }
//======================================
    }
}
