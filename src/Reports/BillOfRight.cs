/*
 * Prints a two-page rights-and-responsibilities acknowledgement for each client chosen in the
 * report filter. PreloadData takes the selected client list, and the printing framework then calls
 * PrintPage once per page. Odd page numbers draw the title and the numbered rights. Even page
 * numbers draw the responsibilities, the closing statements and a signature block for the same
 * client. The currentClient index is the state carried between calls: it is reset on page 1 and
 * advanced only after an even page, and HasMorePages is set so the framework keeps calling until
 * the last client's second page is done.
 */
using Sql;
using System;
using System.Data;
using System.Drawing.Printing;

namespace Reports
{
    public class BillOfRight : PrintReport
    {
        /// <summary>
        /// Replaced by PreloadData. Until then it is an empty list, for which PrintPage draws only
        /// the page header.
        /// </summary>
        BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();
        
        /// <summary>
        /// Style strings are semicolon-separated key:value pairs, and callers append further pairs
        /// such as ";align:center" or ";fontStyle:bold" to extend them.
        /// </summary>
        string styleData = "fontSize:10";
        string styleBold = "fontSize:9;fontStyle:bold";
        System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 0.01f);

        /// <summary>
        /// Each entry starts with its number and a period ("7.") or with "-" for a sub-item, then a
        /// tab and the text. PrintPage splits on the first period to put the number in its own
        /// column, so this prefix format is what drives the layout.
        /// </summary>
        string[] rights = { "1.\tThe right of access to accurate and easy-to-understand information.",
                               "2.\tThe right to be treated as an adult with respect, consideration and dignity including privacy in treatment and in care of personal needs.",
                               "3.\tThe right to voice grievances and complaints regarding treatment or care that furnished or not furnished, without fear of retaliation, discrimination, coercion, or reprisal.",
                               "4.\tThe right to a choice of approved service provider(s).",     
                               "5.\tThe right to accept or refuse services.",
                               "6.\tThe right to self-determination within the day care setting, including the opportunity to:",
                               "-\tParticipate in preparing the care plan and any changes in the plan.",
                               "-\tDecide whether or not to participate in any given activity.",
                               "-\tBe involved to the extent possible in program planning and operation",
                               "-\tRefuse treatment and be informed of the consequences of refusal.",
                               "-\tEnd participation in the Adult Day Care Center at any time.",
                               "7.\tThe right to be fully informed, at the time of admission, of care plan, services and activities available and related charges.",
                               "8.\tThe right to be advised in advance of the provider(s) who will furnish care and the frequency and duration of visits ordered.",
                               "9.\tThe right to participate in a program of services and activities designed to encourage independence, learning, growth and awareness of constructive ways to develop one’s interests and talents.",
                               "10.\tThe right to be cared about in atmosphere of sincere interest and concern in which needed support and services are provided.",
                               "11.\tThe right to a safe, secure and clean environment.",
                               "12.\tThe right to communicate with others and be understood by them to the extent of the client’s capability.",
                               "13.\tThe right to confidential treatment of all information, including information in the client’s record.",
                               "14.\tThe right to requirement for written consent for release of information to persons not authorized under law to receive it.",
                               "15.\tThe right to receive services in accordance with the current care plan.",
                               "16.\tThe right to be informed of the name, business telephone number and business address of the person supervising the services and how to contact that person.",
                               "17.\tThe right to be fully and promptly informed of any cost share liability and the consequences if any cost share is not paid.",
                               "18.\tThe right to review client’s record on request.",
                               "19.\tThe right to receive adequate and appropriate care and services without discrimination.",
                               "20.\tThe right to be free from mental, verbal, sexual and physical abuse, neglect, exploitation, isolation, excessive medication, corporal or unusual punishment, including interference with daily functions of living.",
                               "21.\tThe right to be free from chemical or physical restraints.",
                               "22.\tThe right to be fully informed, as evidence by the client’s written acknowledgment of these rights, of all rules and regulations regarding client conduct and responsibilities.",};

        /// <summary>
        /// Same format as rights, but every entry is numbered. Printed on the second page of each
        /// client.
        /// </summary>
        string[] responsibilities = { "1.\tThe responsibility to notify service provider(s) of any changes in care needs.", 
                               "2.\tThe responsibility to treat provider staff in a courteous and respectful manner, as well as cooperate with and respect the right of the caregivers providing care. ", 
                               "3.\tThe responsibility to be as accurate as possible when providing information on health history and personal care needs." ,
                               "4.\tThe responsibility to participate actively in decisions regarding individual health care and service/care plan." ,
                               "5.\tThe responsibility to comply with agreed-upon care plans." ,
                               "6.\tThe responsibility to notify the client’s physician, service provider(s), and/or caregiver of any change in client’s condition." ,
                               "7.\tThe responsibility to maintain a safe home environment or to inform provider(s) of the presence of any safety hazard in the home.", 
                               "8.\tThe responsibility to be available to provider staff at times services are scheduled to be rendered.", 
                               "9.\tThe responsibility to pay any cost share liability, if applicable." };

        /// <summary>
        /// Index into clients_ of the client being printed. It is shared between successive
        /// PrintPage calls and is advanced only after that client's second page.
        /// </summary>
        int currentClient = 0;

        public BillOfRight() : base("Client's bill of rights") { }

        #region PreloadData Method

        /// <summary>
        /// Takes the filter's selected clients as they are and always returns true. The connection
        /// is not used.
        /// </summary>
        public override bool PreloadData(IDbConnection conn)
        {
            // load data and initialize variables
            clients_ = Filter.SelectedClients;
            return (true);
        }
        #endregion

        /// <summary>
        /// Draws one page: the plain header, then a main table holding either the rights page or
        /// the responsibilities-and-signature page for clients_[currentClient], chosen by page
        /// parity. With two clients, page 1 shows rights for client 0, page 2 shows
        /// responsibilities for client 0 and advances the index, page 3 shows rights for client 1,
        /// and page 4 shows responsibilities for client 1; after that HasMorePages stays false.
        /// </summary>
        public override void PrintPage(PrintPageEventArgs e)
        {
            float y = page.Top;
            PrintPlainHeader(e, ref y);

            RepTable.Table main = new RepTable.Table();
            // Content starts 0.1 below where the header ended. It spans the full printable width
            // with no margin, so nested tables can take main.Width.
            main.Location = new System.Drawing.PointF(page.Left, y + 0.1f);
            main.Width = page.Width;
            main.margin = 0f;

            System.Drawing.RectangleF prect = default(System.Drawing.RectangleF);

            // Page 1 marks a new print run, so the client index is reset. Without this, printing
            // or previewing the same report object again would start past the end of the list.
            if (currentPage_ == 1)
                currentClient = 0;           

            // With no clients, or an index past the end, only the header is drawn and HasMorePages
            // is left false, which ends the job.
            if (currentClient < clients_.Count)
            {
                Client c = clients_[currentClient];

                // Odd pages carry the rights, and the same client is kept for the following even
                // page.
                if (currentPage_ % 2 == 1)
                {
                    main.Add(0, main.Rows.Count, " ", "");                    
                    main.AddObjectRow(0, main.Rows.Count, new object[] { "STATEMENT OF CLIENT’S RIGHTS AND RESPONSIBILITIES", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center" }, e.Graphics);                    
                    main.Add(0, main.Rows.Count, " ", styleData);
                    main.Add(0, main.Rows.Count, "All clients admitted to MelsaTix Community Center, Inc. have the following rights:", styleBold + ";align:center");
                

                    RepTable.Table t1 = main.AddTable(0, 2, rights.Length);
                    t1.Width = main.Width;

                    for (int i = 0; i < rights.Length; i++)
                    {

                        // The first period locates the number prefix: "7.\t..." gives 1 and
                        // "12.\t..." gives 2, so the number column gets "7. " or "12. " and the
                        // text column gets the rest, starting with the tab. Sub-item lines start
                        // with "-" and their first period sits near the end of the sentence. They
                        // therefore fall to the else branch, which leaves the number column blank
                        // and prints the whole line, dash included, in the text column.
                        int index = rights[i].IndexOf('.');
                        if (index == 1 || index == 2)
                        {
                            t1.Add(0, i, rights[i].Substring(0, index + 1) + " ", styleData);
                            t1.Add(1, i, rights[i].Substring(index + 1), styleData);
                        }
                        else
                        {
                            t1.Add(0, i, " ", styleData);
                            t1.Add(1, i, rights[i], styleData);
                        }
                        // Widens column 0 to fit this row's number cell. After the loop it fits
                        // the widest number, such as "22. ".
                        t1.Columns[0].AdjustWidthByCell(i, e.Graphics);

                    }

                    // Must come after the loop that sizes column 0, so that the text column takes
                    // exactly the remaining width.
                    t1.Columns[1].Width = t1.Width - t1.Columns[0].Width;

                    // Row heights are fitted to the text cell only after column 1 has its final
                    // width, so long rights wrap to the right number of lines.
                    for (int i = 0; i < rights.Length; i++)
                        t1.Rows[i].AdjustHeightByCell(1, e.Graphics);

                    main.Print(e.Graphics, ref prect);
                    // Always requests another page, because the responsibilities page for this
                    // client is still to come.
                    e.HasMorePages = true;
                
                 }
                else
                {
                    // Even pages hold the responsibilities, the closing statements and the
                    // signature block for the client shown on the previous page.
                    main.Add(0, main.Rows.Count, " ", "");                    
                    main.Add(0, main.Rows.Count, "All clients admitted to MelsaTix Community Center, Inc. have the following responsibilities:", styleBold + ";align:center");
                    main.Add(0, main.Rows.Count, " ", "");

                    RepTable.Table t2 = main.AddTable(0, 2, responsibilities.Length);
                    t2.Width = main.Width;

                    for (int i = 0; i < responsibilities.Length; i++)
                    {
                        // Same number-splitting as for rights. Every responsibility starts with a
                        // one-digit number, so each row takes the first branch with index 1.
                        int index = responsibilities[i].IndexOf('.');
                        if (index == 1 || index == 2)
                        {
                            t2.Add(0, i, responsibilities[i].Substring(0, index + 1) + " ", styleData);
                            t2.Add(1, i, responsibilities[i].Substring(index + 1), styleData);
                        }
                        else
                        {
                            t2.Add(0, i, " ", styleData);
                            t2.Add(1, i, responsibilities[i], styleData);
                        }
                        t2.Columns[0].AdjustWidthByCell(i, e.Graphics);
                    }

                    // As with the rights table, the text column gets whatever width remains after
                    // column 0 has been fitted, and row heights are fitted afterwards.
                    t2.Columns[1].Width = t2.Width - t2.Columns[0].Width;

                    for (int i = 0; i < responsibilities.Length; i++)
                        t2.Rows[i].AdjustHeightByCell(1, e.Graphics);

                    main.Add(0, main.Rows.Count, " ", "");
                    main.Add(0, main.Rows.Count, "Any violation of the above agreement may result in immediate cancellation of services", styleBold + ";align:center");
                    main.Add(0, main.Rows.Count, " ", "");
                    main.Add(0, main.Rows.Count, "The above Client’s Rights and Responsibilities have been verbally explained and a written copy has been given to me. I fully understand the Rights and Responsibilities outlined above and fully agree to abide by them.", styleData);
                    main.Add(0, main.Rows.Count, " ", "");

                    // signature table
                    RepTable.Table t3 = main.AddTable(0, main.Rows.Count, 5, 4);
                    // The signature block uses columns 0, 2 and 4 for entries and columns 1 and 3
                    // as spacers, each a fifteenth of the width. Rows 0 and 2 hold underlined
                    // entry cells, and rows 1 and 3 hold the captions printed under them.
                    t3.Width = main.Width;
                    t3.Columns[1].Width = main.Width / 15f;
                    t3.Columns[3].Width = main.Width / 15f;

                    // Only the client's name is prefilled. The other entry cells hold a single
                    // space, leaving the underlined line blank for handwriting.
                    t3.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                    t3.GetCell(0, 0).bottomBorderWidth = 0.01f;
                    t3.Add(0, 1, "Client’s name:", styleBold);

                    t3.Add(2, 0, " ", styleData);
                    t3.GetCell(2, 0).bottomBorderWidth = 0.01f;
                    t3.Add(2, 1, "Client’s signature:", styleBold);

                    t3.Add(4, 0, " ", styleData);
                    t3.GetCell(4, 0).bottomBorderWidth = 0.01f;
                    t3.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                    // Column 4 is fitted to its row-1 cell, the representative's signature
                    // caption.
                    t3.Columns[4].AdjustWidthByCell(1, e.Graphics);

                    string administrator = "";

                    t3.Add(0, 2, administrator, styleData + ";fontStyle:bold");
                    t3.GetCell(0, 2).bottomBorderWidth = 0.01f;
                    t3.Add(0, 3, "Administrator's name:", styleBold);

                    t3.Add(2, 2, " ", styleData);
                    t3.GetCell(2, 2).bottomBorderWidth = 0.01f;
                    t3.Add(2, 3, "Signature:", styleBold);

                    t3.Add(4, 2, " ", styleData);
                    t3.GetCell(4, 2).bottomBorderWidth = 0.01f;
                    t3.Add(4, 3, "Date:", styleBold);

                    main.Print(e.Graphics, ref prect);
                    // Advances only when a client remains after this one. For example, with 3
                    // clients and currentClient 2, 3 - 2 = 1 is not greater than 1, so
                    // HasMorePages stays false and the job ends after this page.
                    if ((clients_.Count - currentClient) > 1)
                    {
                        currentClient++;
                        e.HasMorePages = true;
                    }
                }
            }            
        }
    }
}
