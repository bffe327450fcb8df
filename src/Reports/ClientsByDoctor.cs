/*
 * Prints a paged two-column table of row number and name, listing the clients active on the
 * filter's day whose Doctor field equals the doctor chosen in the filter. PreloadData reads the
 * day, doctor id and doctor label from Filter and keeps the matching clients in ActiveClients
 * order. PrintPage prints from currentClient, one double-height row per client, and requests
 * further pages while clients remain.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

using Common;
using Sql;
using RepTable;
using DataModel;

namespace Reports
{
	public class ClientsByDoctor: PrintReport
	{
        DateTime dt_;
        Client.List_t clients_ = new Client.List_t(); // filtered by date clients
        /// <summary>
        /// Doctor id compared with each client's Doctor value; doctorText is only the label shown
        /// in the title.
        /// </summary>
        uint doctor_ = 0;
        string doctorText = "";
        DictItem.List_t doctors = new DictItem.List_t();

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

        public ClientsByDoctor()
            : base("Clients by doctor")
        {
        }

		public override bool PreloadData(System.Data.IDbConnection conn)
		{
            clients_.Clear();
            dt_ = Filter.Day.Date;
            doctor_ = Filter.Doctor;
            doctorText = Filter.DoctorText;
            // Only clients active on the chosen day are considered.
            Client.List_t clients = Client.ActiveClients(dt_);
            foreach(var c in clients) 
            {
                if (c.getUInt("Doctor") == doctor_)
                {
                    clients_.Add(c);
                }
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
            // The title shows the doctor label, the day and the page number.
            table.AddObjectRow(0, table.Rows.Count, new object[] { "Clients for PCP: " + doctorText +" on " + DTime.ToMMddyyyy(dt_, "/"), styleBold, "page " + currentPage_.ToString(), style }, e.Graphics);
			
			table.Print(e.Graphics, ref bbox);
			curPos = bbox.Bottom;

			float availHeight = page.Height - curPos;

			// Page 1 starts the list again, so a reprint begins from the first client.
			if(currentPage_ == 1)
			{
				currentClient = 0;
			}
			
			float HeadHeight = 0.2f;
			// tables with 2 rows per client name
			int rowCount = (int)((availHeight - HeadHeight)/rowHeight/2);
			// Rows are 0.4 high, so the count is the available height less the header, divided by
			// 0.4, truncated, then capped at the clients left.
			if(rowCount > clients_.Count - currentClient)
				rowCount = clients_.Count - currentClient;
			
			Table tab = table.AddTable(0, 2, rowCount);
			tab.Width = table.Width;
			tab.Add(0, 0, "", styleBold);
			tab.Add(1, 0, "Client's Name", styleBold);
			
			tab.Rows[0].Height = 2 * HeadHeight;
			for(int ci = 0; ci < tab.Columns.Count; ci++)
			{
				tab.GetCell(ci, 0).outerBorderWidth = 0.01f;
                if (ci != 1)
                    tab.Columns[ci].AdjustWidthByCell(0, e.Graphics);
			}

			Client cl;
			for(int i = 0; i < rowCount; i++)
			{
				cl = clients_[currentClient + i];
				tab.Add(0, i + 1, (currentClient + i + 1).ToString(), style + ";align:center");
                string name = cl.FullName;
                // Names over 26 characters break into lines at each ", ", since the name column is
                // not auto-sized.
                if (name.Length > 26) name = name.Replace(", ", "\n");
                tab.Add(1, i + 1, name, styleTitle + ";align:center");
                string phone = (cl.getString("Phone1") + ", " + cl.getString("Phone2")).Trim(new char[] { ',', ' ', '-', '(', ')' });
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
