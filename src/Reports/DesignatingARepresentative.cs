/*
 * Prints a one-page representative form for each client chosen in the filter. PreloadData only
 * takes that selection, and PrintPage builds the whole form for the client at currentClient in one
 * RepTable.Table below the plain header. The first half lets the client name a representative and
 * the second lets them decline, and each half has its own signature block. The index is rewound on
 * page 1 and moved forward by PER_PAGE after each page, so pages must be printed in order and
 * clients_ must stay the same between them.
 */
using Sql;
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Reports
{
    public class DesignatingARepresentative : PrintReport
    {
        /// <summary>
        /// Starts as an empty list, so if PrintPage runs before PreloadData, Count is 0 and only
        /// the header prints.
        /// </summary>
        private BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();
        /// <summary>
        /// Styles are key:value pairs separated by semicolons; extra keys such as align are
        /// appended with a leading semicolon.
        /// </summary>
        string styleData = "fontSize:11";
        string styleBold = "fontSize:10;fontStyle:bold";
        string styleT12 = "fontFamily:Times New Roman;fontSize:12;fontStyle:bold";
        string styleT18 = "fontFamily:Times New Roman;fontSize:18;fontStyle:bold";
        string styleT48 = "fontFamily:Times New Roman;fontSize:48;fontStyle:bold";
        string styleA12 = "fontFamily:Arial;fontSize:12;fontStyle:bold";
        Pen pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 0.01f);
        /// <summary>
        /// Index into clients_ of the client on the current page; it keeps its value from one
        /// PrintPage call to the next.
        /// </summary>
        int currentClient = 0;

        public DesignatingARepresentative()
            : base("DESIGNATING A REPRESENTATIVE")
        {
        }

        /// <summary>
        /// Ignores the connection and always succeeds, because the form needs only clients that are
        /// already selected.
        /// </summary>
        public override bool PreloadData(IDbConnection conn)
        {
            clients_ = Filter.SelectedClients;
            return true;
        }

        public override void PrintPage(PrintPageEventArgs e)
        {
            float y = page.Top;
            // PrintPlainHeader gets y by reference, and the form starts 0.1 below the value it
            // leaves there.
            PrintPlainHeader(e, ref y);
            RepTable.Table tbl = new RepTable.Table();
            tbl.Location = new PointF(page.Left, y + 0.1f);
            tbl.Width = page.Width;
            tbl.margin = 0.0f;

            RectangleF r = new RectangleF();

            // A new print run starts on page 1, so the index is rewound; otherwise a second
            // preview or print would begin after the previous run's last client.
            if (currentPage_ == 1)
                currentClient = 0;

            int PER_PAGE = 1;
            // With no clients, or an index past the end, the page carries only the header.
            if (currentClient < clients_.Count)
            {
                Client c = clients_[currentClient];
                tbl.Add(0, tbl.Rows.Count, " ", styleData);
                tbl.Add(0, tbl.Rows.Count, " ", styleData);
                tbl.Add(0, tbl.Rows.Count, " ", styleData);
                tbl.Add(0, tbl.Rows.Count, " ", styleData);
                tbl.Add(0, tbl.Rows.Count, " ", styleData);
                tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { "DESIGNATING A REPRESENTATIVE", "fontFamily:Arial;fontSize:14;fontStyle:bold;align:center" }, e.Graphics);
                tbl.Add(0, tbl.Rows.Count, " ", styleData);
                tbl.Add(0, tbl.Rows.Count, " ", styleData);

                // AddObjectRow takes pairs of text and style, so this makes three cells. Columns 0
                // and 2 are fitted to their words, column 1 keeps the remaining width, and its
                // bottom border is the line for the name.
                RepTable.Table t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { "I, ", styleData, " ", "", "autorize", styleBold }, e.Graphics);
                t.Columns[0].AdjustWidthByCell(0, e.Graphics);
                t.Columns[2].AdjustWidthByCell(0, e.Graphics);
                t.GetCell(1, 0).bottomBorderWidth = 0.01f;

                // In the caption rows a narrow blank column 0 indents the caption, so it sits
                // under the line above it.
                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", "", "Client's name", styleData }, e.Graphics);
                t.Columns[0].Width = 0.3f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", "", "as my representative", styleData }, e.Graphics);
                // Column 0 takes 60 percent of the row, so this line stops short of the margin;
                // with a width of 8 it is 4.8 long.
                t.Columns[0].Width = t.Width * 0.6f;
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", "", "Representative's name", styleData }, e.Graphics);
                t.Columns[0].Width = 0.1f;

                // A full-width blank cell with a bottom border is the address line, captioned by
                // the next row; the telephone line repeats this pattern.
                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", styleData }, e.Graphics);
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", "", "Representative's address", styleData }, e.Graphics);
                t.Columns[0].Width = 0.1f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", styleData }, e.Graphics);
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", "", "Representative's telephone number", styleData }, e.Graphics);
                t.Columns[0].Width = 0.1f;


                tbl.Add(0, " ", "");

                tbl.Add(0, "To act on my direction in matters of", styleBold + ";align:center");

                // Each matter row has a 0.8-wide underlined cell to mark, followed by the matter
                // text.
                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", styleData, "Health and Well-Being", styleData }, e.Graphics);
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;
                t.Columns[0].Width = 0.8f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", styleData, "Access to any records pertaining to me or my care", styleData }, e.Graphics);
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;
                t.Columns[0].Width = 0.8f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { " ", styleData, "Receiving information and notices pertaining to my care and condition", styleData }, e.Graphics);
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;
                t.Columns[0].Width = 0.8f;

                tbl.Add(0, " ", "");
                // Signature grid of 5 columns and 4 rows, addressed as (column, row). Columns 0, 2
                // and 4 hold lines in rows 0 and 2 and captions under them in rows 1 and 3;
                // columns 1 and 3 are gaps, each one fifteenth of the width.
                t = tbl.AddTable(0, tbl.Rows.Count, 5, 4);
                t.Width = tbl.Width;
                t.Columns[1].Width = tbl.Width / 15f;
                t.Columns[3].Width = tbl.Width / 15f;
                t.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;
                t.Add(0, 1, "Client’s name:", styleBold);
                t.Add(2, 0, " ", styleData);
                t.GetCell(2, 0).bottomBorderWidth = 0.01f;
                t.Add(2, 1, "Client’s signature:", styleBold);
                t.Add(4, 0, " ", styleData);
                t.GetCell(4, 0).bottomBorderWidth = 0.01f;
                t.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                // Column 4 is sized by its caption in row 1, the longest caption in the grid.
                t.Columns[4].AdjustWidthByCell(1, e.Graphics);
                string adminName = "";
                t.Add(0, 2, adminName, styleData + ";fontStyle:bold");
                t.GetCell(0, 2).bottomBorderWidth = 0.01f;
                t.Add(0, 3, "Administrator's name:", styleBold);
                t.Add(2, 2, " ", styleData);
                t.GetCell(2, 2).bottomBorderWidth = 0.01f;
                t.Add(2, 3, "Signature:", styleBold);
                t.Add(4, 2, " ", styleData);
                t.GetCell(4, 2).bottomBorderWidth = 0.01f;
                t.Add(4, 3, "Date:", styleBold);


                // Six line breaks in one row open a gap before the half for declining.
                tbl.Add(0, "\n\n\n\n\n\n", "");
                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { "I, ", styleData, " ", "", "choose not", styleBold }, e.Graphics);
                t.Columns[0].AdjustWidthByCell(0, e.Graphics);
                t.Columns[2].AdjustWidthByCell(0, e.Graphics);
                t.GetCell(1, 0).bottomBorderWidth = 0.01f;

                t = tbl.AddObjectRow(0, tbl.Rows.Count, new object[] { "to designate", styleBold, "a representative at this time", styleData }, e.Graphics, true);

                tbl.Add(0, "\n", "");
                t = tbl.AddTable(0, tbl.Rows.Count, 5, 4);
                t.Width = tbl.Width;
                t.Columns[1].Width = tbl.Width / 15f;
                t.Columns[3].Width = tbl.Width / 15f;
                t.Add(0, 0, c.FullName, styleData + ";fontStyle:bold");
                t.GetCell(0, 0).bottomBorderWidth = 0.01f;
                t.Add(0, 1, "Client’s name:", styleBold);
                t.Add(2, 0, " ", styleData);
                t.GetCell(2, 0).bottomBorderWidth = 0.01f;
                t.Add(2, 1, "Client’s signature:", styleBold);
                t.Add(4, 0, " ", styleData);
                t.GetCell(4, 0).bottomBorderWidth = 0.01f;
                t.Add(4, 1, "Authorized Representative’s signature:", styleBold);
                t.Columns[4].AdjustWidthByCell(1, e.Graphics);
                adminName = "";
                t.Add(0, 2, adminName, styleData + ";fontStyle:bold");
                t.GetCell(0, 2).bottomBorderWidth = 0.01f;
                t.Add(0, 3, "Administrator's name:", styleBold);
                t.Add(2, 2, " ", styleData);
                t.GetCell(2, 2).bottomBorderWidth = 0.01f;
                t.Add(2, 3, "Signature:", styleBold);
                t.Add(4, 2, " ", styleData);
                t.GetCell(4, 2).bottomBorderWidth = 0.01f;
                t.Add(4, 3, "Date:", styleBold);

                tbl.Print(e.Graphics, ref r);
            }
            // Another page is asked for only while clients remain after this one. With 3 clients,
            // pages 1 and 2 move currentClient to 1 and then 2; on page 3, 3 - 2 = 1 is not above
            // 1, so printing stops.
            if ((clients_.Count - currentClient) > PER_PAGE)
            {
                currentClient += PER_PAGE;
                e.HasMorePages = true;
            }
        }
    }
}
