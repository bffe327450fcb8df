/*
 * Prints active clients grouped by city as a paged table of row number, name, city and phone.
 * PreloadData buckets the clients by City and flattens the buckets into clients_, so clients of
 * one city sit together; the city order is the dictionary's enumeration order, not a sort, and
 * within a city the ActiveClients order is kept. PrintPage then prints one page at a time from
 * currentClient, using double-height rows, and requests more pages until clients_ is used up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

using Common;
using Sql;
using RepTable;

namespace Reports
{
	public class ClientsByCity: PrintReport
	{
        Client.List_t clients_ = new Client.List_t(); // filtered by date clients

        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
		string style = "fontFamily:Arial;fontSize:10";	
		string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
		string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
		string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
		string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";
		Pen pen = new Pen(Brushes.Black, 0.01f);
		
		int currentClient = 0;
		float rowHeight = 0.2f;
		float sepWidth = 0.3f;

        public ClientsByCity()
            : base("Clients by City")
        {
        }

		public override bool PreloadData(System.Data.IDbConnection conn)
		{
            clients_.Clear();
            Dictionary<string, Client.List_t> byCity = new Dictionary<string, Client.List_t>();
            Client.List_t clients = Client.ActiveClients();
            foreach (var c in clients)
            {
                if (!byCity.ContainsKey(c.City))
                    byCity[c.City] = new Client.List_t();
                byCity[c.City].Add(c);
            }

            foreach (var city in byCity.Keys)
            {
                clients_.AddRange(byCity[city]);
            }

			return true;
		}

		public override void PrintPage(PrintPageEventArgs e)
		{
			float curPos = page.Top;
			Table table = new Table();
			table.Location = new PointF(page.Left, curPos + 0.1f);
			table.Width = page.Width;
			table.margin = 0;
			RectangleF bbox = new RectangleF();
            // The title row carries the page number from the base class counter.
            table.AddObjectRow(0, table.Rows.Count, new object[] { "Clients by City:", styleBold, "page " + currentPage_.ToString(), style }, e.Graphics);
			
			table.Print(e.Graphics, ref bbox);
			curPos = bbox.Bottom;

			// Rows may use all the height from the title's bottom edge to the page height.
			float availHeight = page.Height - curPos;

			if(currentPage_ == 1)
			{
				currentClient = 0;
			}
			
			float HeadHeight = 0.2f;
			// tables with 2 rows per client name
            int rowCount = (int)((availHeight - HeadHeight) / rowHeight / 2);
			// Each client row is 2 × 0.2 high, so 7.5 units give (7.5 - 0.2) / 0.2 / 2 = 18.25,
			// which truncates to 18 clients, capped at the clients left.
			if(rowCount > clients_.Count - currentClient)
				rowCount = clients_.Count - currentClient;
			
			Table tab = table.AddTable(0, 2, rowCount);
			tab.Width = table.Width;
			tab.Add(0, 0, "", styleBold);
            tab.Add(1, 0, "Name", styleBold);
            tab.Add(2, 0, "City", styleBold);
            tab.Add(3, 0, "Phone", styleBold);
			
			tab.Rows[0].Height = 2 * HeadHeight;
			for(int ci = 0; ci < tab.Columns.Count; ci++)
			{
				tab.GetCell(ci, 0).outerBorderWidth = 0.01f;
				// The name column is not fitted to its cells; long names are wrapped instead.
				if (ci != 1)
                    tab.Columns[ci].AdjustWidthByCell(0, e.Graphics);
			}

			for(int i = 0; i < rowCount; i++)
			{
				var c = clients_[currentClient + i];
                tab.Add(0, i + 1, (currentClient + i + 1).ToString(), style + ";align:center");
                string name = c.FullName;
                // Names over 26 characters are split onto separate lines at each ", ".
                if (name.Length > 26) name = name.Replace(", ", "\n");
                tab.Add(1, i + 1, name, styleTitle + ";align:center");
                tab.Add(2, i + 1, c.City, styleTitle + ";align:center");
                // Dashes and brackets are trimmed only from the end and just commas and spaces
                // from the start, so a leading "(" survives: ", (555) 123-4567" becomes "(555)
                // 123-4567".
                string phone = (c.getString("Phone1") + ", " + c.getString("Phone2")).TrimEnd(new char[] { ',', ' ', '-', '(', ')' }).TrimStart(new char[] { ',', ' ' });
                tab.Add(3, i + 1, phone, styleTitle + ";align:center");
				tab.Rows[i + 1].Height = HeadHeight * 2;
				for(int ci = 0; ci < tab.Columns.Count; ci++)
				{
					tab.GetCell(ci, i + 1).outerBorderWidth = 0.01f;
                    if (ci != 1)
                        tab.Columns[ci].AdjustWidthByCell(i + 1, e.Graphics);
				}
			}
			table.Print(e.Graphics, ref bbox);

			// Move past this page's rows and request another page while clients remain.
			if(clients_.Count - currentClient > rowCount)
			{
				currentClient += rowCount;
				e.HasMorePages = true;
			}
		}
	}
}
