/*
 * Exports every active client to a CSV file along with each client's enroll date. PreloadData
 * fetches the active clients and stores them name-ordered in clients_. Export numbers the rows in
 * that order, asks each client for its enroll date as of the current moment, and writes the file
 * only if the save dialog is confirmed. PrintPage is empty, so nothing is printed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using TELBELIA.DomainModel;
using TELBELIA.Persistence.Facade.Common.Services;
using Common;
using TELBELIA;

namespace Reports
{
    public class ClientsCSV : PrintReport
    {
        /// <summary>
        /// Empty until PreloadData replaces it with the name-ordered active clients.
        /// </summary>
        Sql.BaseObject<Client>.List_t clients_ = new Sql.BaseObject<Client>.List_t();

        string styleTitle = "fontFamily:Arial;fontSize:12;fontStyle:bold;align:center";
        string style = "fontFamily:Arial;fontSize:10";
        string styleSmall = "fontFamily:Arial;fontSize:8;align:center";
        string styleBold = "fontFamily:Arial;fontSize:9;fontStyle:bold";
        string styleData = "fontFamily:Arial;fontSize:10;fontStyle:bold";
        string styleCheck = "fontFamily:Arial;fontSize:9;fontStyle:bold;align:right";

        System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Brushes.Black, 0.01f);

        int currentClient = 0;
        float rowHeight = 0.2f;
        float sepWidth = 0.3f;

        public ClientsCSV() : base("Clients in CSV") => ExternalExport = true;

        public override bool PreloadData(IDbConnection conn)
        {
            var activeClients = Client.ActiveClients();

            // This order fixes the Number column that Export writes.
            clients_ = Client.NameOrdered(activeClients.ToArray());

            return true;
        }

        /// <summary>
        /// Left empty: printing draws nothing for this report.
        /// </summary>
        public override void PrintPage(PrintPageEventArgs e)
        {

        }

        public override void Export()
        {
            var csvRows = new List<List<string>>();
            DateTime ToDay = DateTime.Now.Date;
            // Unlike the enroll report, the fourth header is always Enrolled.
            var headers = new string[] { "Number", "Name", "Medicaid", "Enrolled", "Phone", "Real Address" };

            // Row numbers start at 1, so the third client in name order gets Number 3.
            for (int i = 0; i < clients_.Count; i++)
            {
                var c = clients_[i];
                var phoneStr = ClientAddressService.GetPhonesString(c);
                // The date comes from the client at call time, not from PreloadData, so it
                // reflects the moment of export.
                var enroll = c.EnrollDate(DateTime.Now, true);

                csvRows.Add(new List<string>()
                {
                        (i + 1).ToString(),
                        c.FullName,
                        c.Medicaid,
                        DTime.ToMMddyyyy(enroll,"/"),
                        phoneStr,
                        c.FullRealAddress
                    });
            }

            // Rows and headers are joined with commas into the text that is saved.
            var csvString = CsvExport.Generate(csvRows, ",", headers);

            // The suggested file name carries today's date in MMddyyyy form.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "CSV files | *.csv",
                RestoreDirectory = false,
                FileName = $"Clients by location {ToDay:MMddyyyy}.csv"
            };
            // The CSV is written only on OK; cancelling leaves no file.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                System.IO.File.WriteAllText(saveFileDialog.FileName, csvString);
                // Opening the folder is best-effort; a Win32Exception is ignored because the file
                // is already saved.
                try { System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(saveFileDialog.FileName)); } catch (System.ComponentModel.Win32Exception) { } // no shell to open folders with (Mono)
            }
        }
    }
}
