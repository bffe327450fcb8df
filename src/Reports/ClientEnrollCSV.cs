/*
 * Builds a CSV of clients whose enroll or discharge record falls in the filter's date range, and
 * saves it where the user chooses. PreloadData gathers every client's enroll items dated inside
 * the range and drops those whose State belongs to the other type. It then keeps each owner's
 * latest remaining item in enrolls_. Export reads enrolls_ as PreloadData left it, writes one
 * numbered row per client in name order, and saves only when the dialog is confirmed. PrintPage
 * draws nothing, so Export is the only output.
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
    public class ClientEnrollCSV : PrintReport
    {
        DateTime from_;
        DateTime to_;
        /// <summary>
        /// Maps each client to its latest in-range item of the chosen type; the indexer assignment
        /// keeps one entry per client.
        /// </summary>
        Dictionary<Client, StateDataItem> enrolls_ = new Dictionary<Client, StateDataItem>();
        /// <summary>
        /// True selects enroll records and false discharge records; it also sets the fourth header
        /// and the file name.
        /// </summary>
        bool enroll_ = true;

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

        public ClientEnrollCSV(bool enrollType) : base($"{(enrollType ? "Enrolled" : "Discharged")} Clients in CSV")
        {
            ExternalExport = true;
            enroll_ = enrollType;
        }

        public override bool PreloadData(IDbConnection conn)
        {
            // Both bounds are truncated to dates and compared with truncated item dates, so items
            // on the DateTo day are included.
            from_ = Filter.DateFrom.Date;
            to_ = Filter.DateTo.Date;

            // Reset on each load so clients from an earlier filter do not carry over.
            enrolls_ = new Dictionary<Client, StateDataItem>();

            var clients = Client.AllClients();
            var recList = clients.SelectMany(c => c.Profile.GetItems(typeof(Client.EnrollItem))).Where(it => it.Date != null && it.Date.Date >= from_ && it.Date.Date <= to_).Cast<StateDataItem>().ToList();
            // With enroll_ true, items with State 0 are removed; with false, items with State 1
            // are removed.
            recList.RemoveAll(r => r.State == (enroll_ ? 0UL : 1UL));

            foreach (var grp in recList.GroupBy(x => x.Owner))
            {
                // Sorting by date and taking Last picks the newest: items dated on the 2nd and 9th
                // give the 9th. Items on the same day keep their original order, so the later one
                // wins.
                var rec = grp.OrderBy(s => s.Date.Date).Last();
                var c = clients.FirstOrDefault(cl => cl.Id == rec.Owner);

                enrolls_[c] = rec;
            }

            return true;
        }

        /// <summary>
        /// Left empty: printing produces no page content for this report.
        /// </summary>
        public override void PrintPage(PrintPageEventArgs e)
        {

        }

        public override void Export()
        {
            var csvRows = new List<List<string>>();
            DateTime ToDay = DateTime.Now.Date;
            var headers = new string[] { "Number", "Name", "Medicaid", $"{(enroll_ ? "Enrolled" : "Discharged")}", "Phone", "Real Address" };

            // Number is the position in this name-ordered list plus one, not a client Id.
            var clients = Client.NameOrdered(enrolls_.Keys.ToArray());
            for (int i = 0; i < clients.Count; i++)
            {
                var c = clients[i];
                var phoneStr = ClientAddressService.GetPhonesString(c);
                StateDataItem rec = enrolls_[c];

                csvRows.Add(new List<string>()
                {
                        (i + 1).ToString(),
                        c.FullName,
                        c.Medicaid,
                        DTime.ToMMddyyyy(rec.Date,"/"),
                        phoneStr,
                        c.FullRealAddress
                    });
            }

            // Each inner list becomes one comma-separated line under the headers.
            var csvString = CsvExport.Generate(csvRows, ",", headers);

            // The default name embeds today's date as MMddyyyy.
            var saveFileDialog = new SaveFileDialog
            {
                Filter = "CSV files | *.csv",
                RestoreDirectory = false,
                FileName = $"Client's {(enroll_ ? "enroll" : "discharge")} {ToDay:MMddyyyy}.csv"
            };
            // Cancelling the dialog discards csvString without writing anything.
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                System.IO.File.WriteAllText(saveFileDialog.FileName, csvString);
                // The file is already written here, so a failure to open its folder is swallowed
                // rather than ending the export.
                try { System.Diagnostics.Process.Start(System.IO.Path.GetDirectoryName(saveFileDialog.FileName)); } catch (System.ComponentModel.Win32Exception) { } // no shell to open folders with (Mono)
            }
        }
    }
}
