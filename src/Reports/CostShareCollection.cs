/*
 * Prints a one-page cost-share collection agreement for each client selected in the report filter.
 * PreloadData stores the selected clients and the filter day. PrintPage, called once per page by
 * the printing framework, fills a table for clients_[currentClient] with the client's name and
 * Medicaid number, policy text, program check marks for the filter day, and a signature block.
 * currentClient is reset on page 1 and moved forward by PER_PAGE after each page while clients
 * remain, which keeps HasMorePages true until the last client is printed.
 */
using Sql;
using System;
using System.Data;
using System.Drawing.Printing;

namespace Reports
{
    public class CostShareCollection : PrintReport
    {
        /// <summary>
        /// Filter day with its time part dropped. It is used to look up which program the client is
        /// in.
        /// </summary>
        DateTime dt_;
        BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();        
        string styleData = "fontSize:11";
        string styleBold = "fontSize:10;fontStyle:bold";
        /// <summary>
        /// Font styles for the labels and the filled-in values of the name and Medicaid rows.
        /// </summary>
        string styleT12 = "fontFamily:Times New Roman;fontSize:12;fontStyle:bold";
        string styleT18 = "fontFamily:Times New Roman;fontSize:18;fontStyle:bold";
        string styleT48 = "fontFamily:Times New Roman;fontSize:48;fontStyle:bold";
        string styleA12 = "fontFamily:Arial;fontSize:12;fontStyle:bold";
        System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 0.01f);

        /// <summary>
        /// Index of the client for the current page, carried between PrintPage calls.
        /// </summary>
        int currentClient = 0;

        public CostShareCollection()
            : base("COST SHARE COLLECTION POLICY") { }

        #region PreloadData Method

        /// <summary>
        /// Keeps the filter's client list and day. It always returns true and does not use the
        /// connection.
        /// </summary>
        public override bool PreloadData(IDbConnection conn)
        {
            // load data and initialize variables
            clients_ = Filter.SelectedClients;
            dt_ = Filter.Day.Date;
            return (true);
        }
        #endregion

        public override void PrintPage(PrintPageEventArgs e)
        {
            float y = page.Top;
            PrintPlainHeader(e, ref y);

            RepTable.Table main = new RepTable.Table();
            main.Location = new System.Drawing.PointF(page.Left, y + 0.1f);
            main.Width = page.Width;
            main.margin = 0f;

            System.Drawing.RectangleF prect = default(System.Drawing.RectangleF);

            // A new print run begins at page 1, so the index is reset to the first client.
            if (currentPage_ == 1)
                currentClient = 0;

            // Number of clients per page. It is also the step by which currentClient advances and
            // the threshold in the final check.
            int PER_PAGE = 1;

            if (currentClient < clients_.Count)
            {
                Client c = clients_[currentClient];

                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);

                main.AddObjectRow(0, main.Rows.Count, new object[] { "COST SHARE COLLECTION POLICY", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center" }, e.Graphics);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                // AddObjectRow takes text and style in pairs, giving three cells here: the label,
                // the name and a blank trailing cell. Cells 1 and 2 are underlined to form a
                // fill-in line, and column 0 is fitted to the label.
                RepTable.Table t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "CLIENT'S NAME:", styleT12, c.FullName, styleA12, " ", "" }, e.Graphics);
                t1.GetCell(1, 0).bottomBorderWidth = 0.01f;
                t1.GetCell(2, 0).bottomBorderWidth = 0.01f;
                t1.Columns[0].AdjustWidthByCell(0, e.Graphics);

                // Same three-cell layout, with the client's Medicaid number as the value.
                t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "MEDICAID #:", styleT12, c.Medicaid, styleA12, " ", "" }, e.Graphics);
                t1.GetCell(1, 0).bottomBorderWidth = 0.01f;
                t1.GetCell(2, 0).bottomBorderWidth = 0.01f;
                t1.Columns[0].AdjustWidthByCell(0, e.Graphics);

                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);

                main.Add(0, main.Rows.Count, "\"Medicaid cost-share for CCSP/SOURCE Clients will be determined by DFACS and submitted to " + Company.Name + " Adult Day Health Services at time of determination.", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, "An estimated cost-share will be collected monthly if CCSP/SOURCE manager determines that Client will be assigned a cost-share and the Case Manager will give provider the estimated amount.", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, Company.Name + " will hold the Client responsible for paying the entire cost-share or the entire cost of services if DFACS determines that the Client is ineligible for Medicaid or the Client fails to proceed with the Medicaid application at the time of determination by DFACS. The signature here acknowledges this procedure and agreement to payment in full by one payment plan prior to every month of service. Service will be placed on hold until payment is received at the end of every month.", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, "If the Client overpays the cost-share, the next monthly payment will be reduced to reflect the overpayment or check will be issued.\"", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);

                // is CCSP or SOURCE check box checked?
                uint cp = c.Program(dt_);
                // cp is the client's program on the filter day. The ccsp box gets a "V" when the
                // provider type is Source1915C, and the source box gets one when it is Medicaid;
                // otherwise a box holds a space. At most one box is marked, because a single
                // provider type is compared with two different values.
                bool ccsp = (Client.ProgramItem.ProviderType(cp) == TELBELIA.DomainModel.Billing.MedicaidProviderType.Source1915C);
                bool source = (Client.ProgramItem.ProviderType(cp) == TELBELIA.DomainModel.Billing.MedicaidProviderType.Medicaid);

                // Five text/style pairs give five cells: opening text, first box, "SOURCE", second
                // box and closing text.
                t1 = main.AddObjectRow(0, main.Rows.Count, new object[] { "I have applied for EVNENIA services through the CCSP ",
                                                                          styleData, ccsp? "V" : " ", styleData + ";align:center",
                                                                           "SOURCE", styleData, source? "V" : " ", styleData + ";align:center", 
                                                                           " program.", styleData }, e.Graphics);

                // Text columns 0, 2 and 4 are fitted to their contents. Box cells 1 and 3 get a
                // bottom border so the marks sit on a line.
                t1.Columns[0].AdjustWidthByCell(0, e.Graphics);
                t1.Columns[2].AdjustWidthByCell(0, e.Graphics);
                t1.Columns[4].AdjustWidthByCell(0, e.Graphics);

                t1.GetCell(1, 0).bottomBorderWidth = 0.01f;
                t1.GetCell(3, 0).bottomBorderWidth = 0.01f;

                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, "I am aware that I am responsible for the cost of services under the program and agree\nto pay $   ____________   each month to MelsaTix Community Center, Inc., which is my cost share for Medicaid services.", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);
                main.Add(0, main.Rows.Count, "I understand that if I fail to pay this amount, or a payment plan is not instituted by me and caregiver, MelsaTix Community Center, Inc. may refuse to continue provision of services without prior notice.", styleData);
                main.Add(0, main.Rows.Count, " ", styleData);

                // signature table
                RepTable.Table t = main.AddTable(0, main.Rows.Count, 5, 4);
                // Signature block with entry columns 0, 2 and 4 separated by spacer columns a
                // fifteenth of the width. Entries are on rows 0 and 2, with their captions on rows
                // 1 and 3.
                t.Width = main.Width;
                t.Columns[1].Width = main.Width / 15f;
                t.Columns[3].Width = main.Width / 15f;

                // The client's name is prefilled. The other entry cells hold a space, leaving the
                // underlined line for handwriting.
                t.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;
                t.Add(0, 1, "Client’s name:", styleBold);

                t.Add(2, 0, " ", styleData);
                t.GetCell(2, 0).bottomBorderWidth = 0.01f;
                t.Add(2, 1, "Client’s signature:", styleBold);

                t.Add(4, 0, " ", styleData);
                t.GetCell(4, 0).bottomBorderWidth = 0.01f;
                t.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                // Column 4 is sized to its longest caption, the representative's signature label.
                t.Columns[4].AdjustWidthByCell(1, e.Graphics);

                string administrator = "";

                t.Add(0, 2, administrator, styleData + ";fontStyle:bold");
                t.GetCell(0, 2).bottomBorderWidth = 0.01f;
                t.Add(0, 3, "Administrator's name:", styleBold);

                t.Add(2, 2, " ", styleData);
                t.GetCell(2, 2).bottomBorderWidth = 0.01f;
                t.Add(2, 3, "Signature:", styleBold);

                t.Add(4, 2, " ", styleData);
                t.GetCell(4, 2).bottomBorderWidth = 0.01f;
                t.Add(4, 3, "Date:", styleBold);

                main.Print(e.Graphics, ref prect);
            }

            // Move to the next client 
            if ((clients_.Count - currentClient) > PER_PAGE)
            {
                // Runs after the client block whether or not a client was printed. With 3 clients,
                // 3 - 0 = 3 > 1 advances to 1, then 2 > 1 advances to 2, then 1 is not > 1, so
                // HasMorePages stays false and printing stops. An empty list gives 0 and ends
                // after the header.
                currentClient += PER_PAGE;
                e.HasMorePages = true;//go to next page
            }
        }
    }
}
