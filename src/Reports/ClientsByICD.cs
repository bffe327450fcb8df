/*
 * Prints a paged list of active clients whose ICD record on the filter day carries any ICD-10 code
 * the user picks. PreloadData builds a sorted pick list of "code - description" strings from the
 * active clients' codes and shows it. It then rescans the clients and stores one name/code pair
 * per matching client in clients_, keeping the picked strings for the heading. PrintPage prints
 * the heading and as many pairs as fit, using currentClient as a cursor kept between page calls,
 * and asks for another page while pairs remain.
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
    public class ClientsByICD : PrintReport
    {
        DateTime dt_;
        /// <summary>
        /// Picked "code - description" strings; each is printed as its own heading row.
        /// </summary>
        List<string> texts_ = new List<string>();
        /// <summary>
        /// One entry per listed client: index 0 is the full name, index 1 the matching ICD-10 code.
        /// </summary>
        List<List<string>> clients_ = new List<List<string>>();
        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
        System.Drawing.Pen pen = new System.Drawing.Pen(Brushes.Black, 0.01f);
        /// <summary>
        /// Index into clients_ of the first pair the next page prints.
        /// </summary>
        int currentClient = 0;
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;
        
        public ClientsByICD() : base("Clients by ICD9") { }
        // return: true = ok, false =cancel
        public override bool PreloadData(IDbConnection conn)
        {
            // clear
            clients_.Clear();
            texts_.Clear();

            // date
            dt_ = Filter.Day.Date;

            // ask codes
            List<string> codes = new List<string>();
            // Each active client's ICD record on the day is reduced to its ICD-10 codes as "code -
            // description", deduplicated and sorted; clients with no record on the day add
            // nothing.
            codes.AddRange(Client.ActiveClients(dt_).Select(c => c.ICDOnDate(dt_, false)).Where(ci => ci != null).SelectMany(ci => ClientICDFacade.Codes10(ci, true)).Select(c => c.Code + " - " + c.Description).Distinct().OrderBy(s => s));
            List<string> codes10 = new List<string>();
            AskItemList form = new AskItemList(codes.ToArray());
            // Cancelling returns false before any client is matched, so clients_ and texts_ stay
            // empty.
            if (form.ShowDialog() == DialogResult.OK)
            {
                texts_ = new List<string>();
                foreach (object o in form.Values)
                {
                    string value = (string)o;
                    // The code is the text before the first " - ", so "A1 - Foo" gives "A1"; the
                    // whole string goes to texts_.
                    codes10.Add(value.Substring(0, value.IndexOf(" - ")).Trim());
                    texts_.Add(value);
                }
            }
            else return false;

            // get data
            Sql.BaseObject<Client>.List_t all = new Sql.BaseObject<Client>.List_t();
            // Second pass: a client is kept with the first of its ICD-10 codes that is among the
            // picked codes, and the all list keeps each client to one entry.
            foreach (Client client in Client.ActiveClients(dt_))
            {
                ClientICD ci = client.ICDOnDate(dt_, false);
                if (ci == null) continue;

                bool found = false;
                if (!found)
                {
                    List<ClientICD10> codes10current = ClientICDFacade.Codes10(ci, true);
                    foreach (ClientICD10 code in codes10current)
                    {
                        // current code interferes with our codes
                        if (codes10.Contains(code.Code))
                        {
                            if (!all.Contains(client))
                            {
                                all.Add(client);
                                List<string> values = new List<string>();
                                values.Add(client.FullName);
                                values.Add(code.Code);
                                clients_.Add(values);
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }

            return true;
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
            t.AddObjectRow(0, t.Rows.Count, new object[] { "ICD9 REPORT ", styleTitle, " on " + DTime.ToMMddyyyy(dt_, "/"), styleBold }, e.Graphics);
            foreach (string s in texts_)
            {
                t.AddObjectRow(0, t.Rows.Count, new object[] { s, styleBold }, e.Graphics);
            }
            // Printing the heading first fills clip, whose bottom edge marks where the client
            // table starts.
            t.Print(e.Graphics, ref clip);

            top = clip.Bottom;

            // content
            float height = page.Height - top;
            // Page 1 resets the cursor, so printing the report again starts from the first client.
            if (currentPage_ == 1)
            {
                currentClient = 0;
            }
            // make sure we fit
            float c_height = 0.20f;
            // One c_height is held back and each row takes two; with 9.0 units left, (9.0 - 0.2) /
            // 0.2 / 2 = 22 rows. The count is capped at the unprinted pairs, and is 0 when none
            // remain.
            int rows_fit = (int)((height - c_height) / c_height / 2f);
            if (rows_fit > clients_.Count - currentClient) rows_fit = clients_.Count - currentClient;

            // content header
            Table tcontent = t.AddTable(0, 2, rows_fit);
            tcontent.Width = t.Width;
            tcontent.Add(0, 0, "", styleBold);
            tcontent.Add(1, 0, "Client's Name", styleBold);
            tcontent.Add(2, 0, "Code", styleBold);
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
                // Rows are offset by currentClient, so the numbering column runs on across pages.
                List<string> values = clients_[currentClient + row];

                tcontent.Add(0, row + 1, (currentClient + row + 1).ToString(), style + ";align:center");
                string fullname = values[0];
                // Names over 26 characters have each ", " turned into a line break, so "Last,
                // First" wraps inside the double-height row.
                if (fullname.Length > 26) fullname = fullname.Replace(", ", "\n");
                tcontent.Add(1, row + 1, fullname, styleTitle + ";align:center");
                tcontent.Add(2, row + 1, values[1], styleBold + ";align:center");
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
                // The cursor moves only when pairs remain past this page; HasMorePages makes the
                // print document call PrintPage again.
                currentClient += rows_fit;
                e.HasMorePages = true;
            }
        }
    }
}
