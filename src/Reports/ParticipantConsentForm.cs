/*
 * Prints a one-page participant consent form for each client selected in the report filter, in one
 * of two wordings chosen by the version number passed to the constructor. PrintPage builds a main
 * table per page, lets PrintVersion1 or PrintVersion2 append the body rows for version_, then
 * appends a signature block filled in with the client's name. currentClient holds the position in
 * the client list across PrintPage calls. It restarts at page 1 and advances by CLIENT_COUNT while
 * clients remain, setting HasMorePages so the framework asks for the next page.
 */
using Sql;
using System;
using System.Data;
using System.Drawing.Printing;

namespace Reports
{
    public class ParticipantConsentForm : PrintReport
    {
        BaseObject<Client>.List_t clients_ = new BaseObject<Client>.List_t();        

        /// <summary>
        /// Chooses the body text. Only 1 and 2 have a body; any other value yields pages with just
        /// the header and the signature block.
        /// </summary>
        int version_ = 1;

        int currentClient = 0;

        /// <summary>
        /// The version number is also appended to the report title; version 2 gives "Participant
        /// Consent Form (version 2)".
        /// </summary>
        public ParticipantConsentForm(int version) : base("Participant Consent Form (version " + version + ")") 
        {
            version_ = version;            
        }

        /// <summary>
        /// Takes the filter's selected clients and always returns true. The connection is not used.
        /// </summary>
        public override bool PreloadData(IDbConnection conn)
        {
            // Print all selected clients
            clients_ = Filter.SelectedClients;
            return (true);
        }

        string styleData = "fontSize:10;";
        string styleBold = "fontSize:9;fontStyle:bold";
        System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 0.01f);

        /// <summary>
        /// Appends the version 1 body to main: blank spacer rows, a centered title and three
        /// privacy-consent paragraphs, each followed by a blank row. It only adds rows; PrintPage
        /// adds the signature block and does the printing.
        /// </summary>
        public void PrintVersion1(RepTable.Table main, PrintPageEventArgs e)
        {
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.AddObjectRow(0, main.Rows.Count, new object[] {"PARTICIPANT CONSENT FORM", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center"}, e.Graphics);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, "   Our Notice of Privacy Practices provides information about how we may use and disclose protected health information about you. You have the right to review our Notice before signing this consent. As provided in our notice, the terms of our Notice may change. If we change our Notice, you may obtain a revised copy by asking the Administrator for one.", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, "    You have the right to request that we restrict how protected health information about you is used or disclosed for treatment, payment or health care operations. We are not required to agree to this restrictions, but if we do so, we are bound by our agreement.", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, "    By signing this form, you consent to our use and disclosure of protected health information about you for treatment, payment and health care operations. You have the right to revoke this consent, in writing, except where we have already made disclosures in reliance on your prior consent.", styleData);
            main.Add(0, main.Rows.Count, " ", "");
            main.Add(0, main.Rows.Count, " ", "");
        }

        /// <summary>
        /// Appends the version 2 body: the title, a service description, and three numbered rules
        /// laid out as three-cell rows.
        /// </summary>
        public void PrintVersion2(RepTable.Table main, PrintPageEventArgs e)
        {
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            main.AddObjectRow(0, main.Rows.Count, new object[] { "PARTICIPANT CONSENT FORM", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center" }, e.Graphics);
            main.Add(0, main.Rows.Count, " ", styleData);
            // Company.Name is inserted at run time, so the paragraph names whatever company is
            // configured.
            string c1 = Company.Name + " provides health and social services to cognitively aware adults who may have physical limitations or suffer from depression. EVNENIA services are being provided in a safe and comfortable environment. EVNENIA program offers activities, field trips, nursing services, care management services, and personal care. All types of activities are designed and approved by the ADHC management specifically for the Clients to be stimulating and improve or maintain the Clients’ functional abilities. ";
            main.Add(0, main.Rows.Count, c1, styleData);
            main.Add(0, main.Rows.Count, " ", styleData);
            string c2 = "During the EVNENIA hours Clients are not allowed to receive any other services, such as doctor’s appointments, PT, ST, OT, PSS or HDM. However, the ADHC can provide Therapy Services prescribed by the PCP and indicated in the Comprehensive Care Plan. All Therapy Services should be performed by or under the supervision of the appropriate therapist licensed to practice in the State of Georgia. Therapy Services are coordinated by the RN and a copy of the therapist’s evaluation, reevaluations and progress notes are retained in the Client’s chart.";
            // Three text/style pairs give a row made of an indent cell, the number and the
            // paragraph. Column 0 is set to 0.3 and column 2 to main.Width - 0.5, which leaves
            // about 0.2 for the number if the row spans main.Width.
            RepTable.Table t = main.AddObjectRow(0, main.Rows.Count, new object[] { " ", "-", "1.", styleData, c2, styleData }, e.Graphics);
            t.Columns[0].Width = 0.3f;
            t.Columns[2].Width = main.Width - 0.5f;
            main.Add(0, main.Rows.Count, " ", styleData);
            // Both placeholders receive Company.Name.
            string c3 = string.Format("“{0}” is liable for the Clients only during the EVNENIA hours. If the Client receives any mentioned above services before or after EVNENIA services “{1}” is not responsible for the Client.", Company.Name, Company.Name);
            t = main.AddObjectRow(0, main.Rows.Count, new object[] { " ", "-", "2.", styleData, c3, styleData }, e.Graphics);
            t.Columns[0].Width = 0.3f;
            t.Columns[2].Width = main.Width - 0.5f;
            main.Add(0, main.Rows.Count, " ", styleData);
            // Template with a {0} placeholder, filled with Company.Name on the next line before
            // the row is added.
            string c4 = "The Clients are not allowed to leave the premises without an approval of the ADHC management and proper check-out procedure. “{0}” shall not be liable for loss or damage or injury of the Client if he/she vacates the Center during EVNENIA hours without an approval.";
            c4 = string.Format(c4, Company.Name);
            t = main.AddObjectRow(0, main.Rows.Count, new object[] { " ", "-", "3.", styleData, c4, styleData }, e.Graphics);
            t.Columns[0].Width = 0.3f;
            t.Columns[2].Width = main.Width - 0.5f;
            main.Add(0, main.Rows.Count, " ", "");
            main.Add(0, main.Rows.Count, "This form has been fully explained to me and I certify that I understand its contents.", styleData);
            main.Add(0, main.Rows.Count, " ", "");
        }

        /// <summary>
        /// Draws one client's form per page: the header, the version body, then the signature
        /// block, all inside a single main table that is printed once.
        /// </summary>
        public override void PrintPage(PrintPageEventArgs e)
        {
            float y = page.Top;
            PrintPlainHeader(e, ref y);

            RepTable.Table main = new RepTable.Table();
            main.Location = new System.Drawing.PointF(page.Left, y + 0.1f);
            main.Width = page.Width;
            main.margin = 0f;

            System.Drawing.RectangleF prect = default(System.Drawing.RectangleF);

            // Page 1 starts a new print run, so the index returns to the first client.
            if (currentPage_ == 1)
                currentClient = 0;

            // Number of clients printed per page. It is also the advance step and the threshold
            // for requesting another page.
            int CLIENT_COUNT = 1;

            if (currentClient < clients_.Count)
            {
                Client c = clients_[currentClient];

                // version_ is fixed by the constructor, so every page of a run uses the same body.
                switch (version_)
                {
                    case 1:
                        PrintVersion1(main, e);
                        break;
                    case 2:
                        PrintVersion2(main, e);
                        break;
                    default:
                        break;
                }

                // signature table
                RepTable.Table t = main.AddTable(0, main.Rows.Count, 5, 4);
                // Signature block: columns 0, 2 and 4 hold entries, and columns 1 and 3 are
                // spacers a fifteenth of the width. Rows 0 and 2 carry underlined blanks, with the
                // client name prefilled, and rows 1 and 3 carry the captions below them.
                t.Width = main.Width;
                t.Columns[1].Width = main.Width / 15f;
                t.Columns[3].Width = main.Width / 15f;

                t.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;
                t.Add(0, 1, "Client’s name:", styleBold);

                t.Add(2, 0, " ", styleData);
                t.GetCell(2, 0).bottomBorderWidth = 0.01f;
                t.Add(2, 1, "Client’s signature:", styleBold);

                t.Add(4, 0, " ", styleData);
                t.GetCell(4, 0).bottomBorderWidth = 0.01f;
                t.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                // Sized to its widest caption, the representative's signature label in row 1.
                t.Columns[4].AdjustWidthByCell(1, e.Graphics);

                string administrator = "";

                t.Add(0, 2, administrator, styleData + ";fontStyle:bold");
                t.GetCell(0, 2).bottomBorderWidth = 0.01f;
                t.Add(0, 3, "Administrator’s name:", styleBold);

                t.Add(2, 2, " ", styleData);
                t.GetCell(2, 2).bottomBorderWidth = 0.01f;
                t.Add(2, 3, "Administrator’s signature:", styleBold);

                t.Add(4, 2, " ", styleData);
                t.GetCell(4, 2).bottomBorderWidth = 0.01f;
                t.Add(4, 3, "Date:", styleBold);

                main.Print(e.Graphics, ref prect);
            }

            // Move to the next client 
            if ((clients_.Count - currentClient) > CLIENT_COUNT)
            {
                // With 2 clients, 2 - 0 = 2 > 1 advances to client 1 and asks for another page.
                // After client 1, 1 is not > 1, so printing ends. With an empty list, nothing but
                // the header is drawn.
                currentClient += CLIENT_COUNT;
                e.HasMorePages = true;//go to next page
            }
        }
    }
}
