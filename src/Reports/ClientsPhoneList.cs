/*
 * Prints a landscape contact sheet of active clients that pass a user-set search filter, one
 * bordered row per client with name, phones, emergency contacts and address. PreloadData loads the
 * active clients for the filter day and shows the filter dialog. It keeps the clients the filter's
 * Check accepts, and cancelling returns false. PrintPage builds each row from the client's stored
 * string fields, moving currentClient forward as rows are added, and asks for another page until
 * every kept client is printed.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using RepTable;
using CMN = Common;
using System.Data;
using System.Linq;
using Sql;

namespace Reports
{
    public class ClientsPhoneList : PrintReport
    {
        DateTime dt_;
        public ClientsPhoneList(Client.List_t clients, DateTime day) : this() 
        {
            dt_ = day;
            clients_.AddRange(clients);
        }
        Client.List_t clients_ = new Client.List_t();
        /// <summary>
        /// Set when the filter's EnrollInMonth is non-zero; adds an enrollment date line under each
        /// name.
        /// </summary>
        bool displayenroll = false;


        // styles
        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        System.Drawing.Pen pen = new System.Drawing.Pen(Brushes.Black, 0.01f);

        // config
        int currentClient = 0;
        /// <summary>
        /// Fixed height of every client row, and the unit used to count rows per page.
        /// </summary>
        float rowHeight = 0.4f;
        float sepWidth = 0.3f;

        public ClientsPhoneList()
            : base("Client's phones")
        {
            doc_.DefaultPageSettings.Landscape = true;
        }
        public override bool PreloadData(IDbConnection conn)
        {
            dt_ = Filter.Day.Date;

            Client.List_t all = new Client.List_t();

            // get data
            clients_.Clear();
            // If loading fails, the dialog is skipped and false is returned with clients_ empty.
            bool ok = Client.LoadActiveClients(dt_, conn, all);
            if (ok)
            {
                // ask if we want filter, and by what
                var filter = new Client.SearchFilter();
                VALVIVO.ClientSearchFilterForm search_filter = new VALVIVO.ClientSearchFilterForm(filter);
                if (search_filter.ShowDialog() == DialogResult.OK)
                {
                    // check if we should display enrolments
                    displayenroll = filter.EnrollInMonth != 0;
                    
                    foreach (Client client in all)
                    {
                        if (filter.Check(client))
                        {
                            clients_.Add(client);
                        }
                    }
                }
                else return false;
            }

            return ok;
        }
        public override void PrintPage(PrintPageEventArgs e)
        {
            // table
            RepTable.Table t = new RepTable.Table();

            t.Location = new PointF(page.Left, page.Top);
            t.Width = page.Width;
            t.margin = 0;

            RectangleF clip = new RectangleF();

            // content
            float height = page.Height * 9 / 10;
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }
            // make sure we fit
            int rows_fit = (int)(height / rowHeight);
            int start = currentClient;

            // row
            start = currentClient;
            for (; currentClient < start + rows_fit && currentClient < clients_.Count;currentClient++)
            {
                Client client = clients_[currentClient];
                string phone1 = client.getString("Phone1");
                string phone2 = client.getString("Phone2");
                // The address reads "street, APT: room, city state, zip", and the APT part is
                // dropped when the room field is empty.
                string address = client.getString("r_address") + ", ";
                if (client.getString("r_room").Length > 0) address += "APT: " + client.getString("r_room") + ", ";
                address += client.getString("r_city") + " " + client.getString("r_state") + ", " + client.getString("r_zip");
                string emphones = client.getString("EmPhone1H") + ", " + client.getString("EmPhone1W");
                // Trimming spaces and commas leaves a single phone without a stray separator: a
                // blank home phone turns ", W" into "W", and two blanks give an empty string.
                emphones = emphones.Trim(new char[] { ' ', ',' });
                string emphones2 = client.getString("EmPhone2H") + ", " + client.getString("EmPhone2W");
                emphones2 = emphones2.Trim(new char[] { ' ', ',' });

                if(emphones.Length>0)
                {
                    emphones = client.getString("EmName1") + ":" + emphones;
                }
                if (emphones2.Length > 0)
                {
                    emphones2 = client.getString("EmName2") + ":" + emphones2;
                }
                // The two contacts go on separate lines; trimming line breaks, spaces, commas and
                // colons drops the empty line when one contact is missing, and the leading colon
                // when a name is blank.
                string em = emphones + "\n" + emphones2;
                em = em.Trim(new char[] { ' ', ',', '\n', ':' });

                string name = client.FullName;
                if (displayenroll) name += "\nEnrolled: " + DTime.ToMMddyyyy(client.EnrollDate(dt_, true), "/");
                // Each client becomes its own four-cell row under t: name, phones, emergency
                // contacts and address.
                Table tcontent = t.AddObjectRow(0, t.Rows.Count, new object[] { name, style,
                    (phone1 + ", " + phone2).Trim(new char[]{' ', ','}), style, em, style, address, style }, e.Graphics);
                tcontent.Rows[0].Height = rowHeight;
                tcontent.outerBorderWidth = 0.01f;
                tcontent.innerBorderWidth = 0.01f;
            }

            t.outerBorderWidth = 0.01f;
            t.innerBorderWidth = 0.01f;

            t.Print(e.Graphics, ref clip);

            // load more pages if needed
            if (currentClient < clients_.Count)
            {
                // The loop already advanced currentClient, so any client left over means another
                // PrintPage call.
                e.HasMorePages = true;
            }
        }
    }
}
