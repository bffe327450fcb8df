/*
 * Prints active clients who take any medication the user picks, where a medication is the
 * lowercased name and dose of a record in the client's med profile on the filter day. PreloadData
 * first groups clients under each medication string in filtered and offers the sorted strings for
 * selection. It then fills clients_ with one name/medication pair per client and texts_ with the
 * picks. PrintPage lays the pairs out page by page, with currentClient as a cursor shared across
 * calls, and asks for more pages until the list is done.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using RepTable;
using CMN = Common;
using System.Data;
using System.Linq;
using Sql;
using TELBELIA.Persistence.Facade.Cloud.Common;
using TELBELIA.DomainModel;
using TELBELIA.DomainModel.Common;
using Utils;
using Utils.Dialog;

namespace Reports
{
    public class ClientsByMedication : PrintReport
    {
        DateTime dt_;
        List<string> texts_ = new List<string>();
        List<List<string>> clients_ = new List<List<string>>();
        /// <summary>
        /// Maps each medication string to the clients whose records carry it; a client with the
        /// same string on two records appears twice in its list.
        /// </summary>
        Dictionary<string, Client.List_t> filtered = new Dictionary<string, Client.List_t>();
        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        System.Drawing.Pen pen = new System.Drawing.Pen(Brushes.Black, 0.01f);
        int currentClient = 0;
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;
        
        public ClientsByMedication() : base("Clients by Medication") { }
        // return: true = ok, false =cancel
        public override bool PreloadData(IDbConnection conn)
        {
            // clear
            clients_.Clear();
            texts_.Clear();
            filtered.Clear();

            // date
            dt_ = Filter.Day.Date;

            // get data
            foreach (Client client in Client.ActiveClients(dt_))
            {
                Client.MedProfile med = Client.MedProfile.ItemOnDate(dt_, client.Profile, true);
                // Clients with no med profile on the day are skipped.
                if (med == null) continue;

                foreach (MedicationRecord record in med.Records)
                {
                    // Name and dose are trimmed, lowercased and joined with a space, so " Foo "
                    // and "10 MG" give "foo 10 mg"; with both blank the result trims to empty and
                    // is skipped.
                    string medication = record.Name.Trim().ToLower();
                    medication += " " + record.Dose.Trim().ToLower();
                    medication = medication.Trim();

                    if (medication.Length == 0) continue;

                    if (!filtered.ContainsKey(medication))
                    {
                        filtered[medication] = new Client.List_t();
                    }
                    filtered[medication].Add(client);
                }
            }

            // ask codes
            List<string> codes = filtered.Keys.ToList();
            codes.Sort();

            AskItemList form = new AskItemList(codes.ToArray());
            // Cancelling returns false after the scan, leaving clients_ and texts_ empty.
            if (form.ShowDialog() == DialogResult.OK)
            {
                Client.List_t all = new Client.List_t();

                // Picks are handled in the order the dialog returns them; a client on several
                // picked medications is listed once, under the first pick that reaches them.
                foreach (object o in form.Values)
                {
                    string value = (string)o;
                    texts_.Add(value);

                    // get data
                    foreach (Client client in filtered[value])
                    {
                        if (all.Contains(client)) continue;

                        all.Add(client);
                        List<string> values = new List<string>();
                        values.Add(client.FullName);
                        values.Add(value);
                        clients_.Add(values);
                    }
                }

                return true;
            }

            return false;
        }
        public override void PrintPage(PrintPageEventArgs e)
        {
            // table
            float top = page.Top;
            RepTable.Table t = new RepTable.Table();

            t.Location = new PointF(page.Left, top + 0.1f);
            t.Width = page.Width;
            t.margin = 0;

            RectangleF clip = new RectangleF();

            // title
            t.AddObjectRow(0, t.Rows.Count, new object[] { "SEARCH CLIENTS BY MEDICATION ", styleTitle, " on " + DTime.ToMMddyyyy(dt_, "/"), styleBold }, e.Graphics);
            // All picks are joined with ", " into a single heading row.
            t.AddObjectRow(0, t.Rows.Count, new object[] { string.Join(", ", texts_.ToArray()), styleBold }, e.Graphics);
            t.Print(e.Graphics, ref clip);

            // The printed heading's bottom edge sets where the table starts, so a longer heading
            // leaves fewer rows for the page.
            top = clip.Bottom;

            // content
            float height = page.Height - top;
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }
            // make sure we fit
            float c_height = 0.20f;
            // One c_height is reserved and each row takes two; 7.0 units left give (7.0 - 0.2) /
            // 0.2 / 2 = 17 rows, capped at the pairs still unprinted.
            int rows_fit = (int)((height - c_height) / c_height / 2f);
            if (rows_fit > clients_.Count - currentClient) rows_fit = clients_.Count - currentClient;

            // content header
            Table tcontent = t.AddTable(0, 2, rows_fit);
            tcontent.Width = t.Width;
            tcontent.Add(0, 0, "", styleBold);
            tcontent.Add(1, 0, "Client's Name", styleBold);
            tcontent.Add(2, 0, "Medication", styleBold);
            tcontent.Rows[0].Height = 2 * c_height;
            // content details
            for (int col = 0; col < tcontent.Columns.Count; col++)
            {
                tcontent.GetCell(col, 0).outerBorderWidth = 0.01f;
                if (col == 3) continue;
                tcontent.Columns[col].AdjustWidthByCell(0, e.Graphics);
            }
            for (int row = 0; row < rows_fit; row++)
            {
                List<string> values = clients_[currentClient + row];

                tcontent.Add(0, row + 1, (currentClient + row + 1).ToString(), style + ";align:center");
                string fullname = values[0];
                // Long names wrap at ", " into the double-height row.
                if (fullname.Length > 26) fullname = fullname.Replace(", ", "\n");
                tcontent.Add(1, row + 1, fullname, styleTitle + ";align:center");
                tcontent.Add(2, row + 1, values[1], styleTitle + ";align:center");
                tcontent.Rows[row + 1].Height = c_height * 2;

                for (int col = 0; col < tcontent.Columns.Count; col++)
                {
                    tcontent.GetCell(col, row + 1).outerBorderWidth = 0.01f;
                    if (col == 3) continue;
                    tcontent.Columns[col].AdjustWidthByCell(row + 1, e.Graphics);
                }
            }
            t.Print(e.Graphics, ref clip);

            // load more pages if needed
            if (clients_.Count - currentClient > rows_fit)
            {
                // Advancing only when pairs remain keeps the cursor correct; HasMorePages triggers
                // the next PrintPage call.
                currentClient += rows_fit;
                e.HasMorePages = true;
            }
        }
    }
}
