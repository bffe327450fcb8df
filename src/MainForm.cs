/*
 * The reports window: the titles in Reports fill a list box, and the fields beside it (day, date
 * range, month, doctor, checked clients) make up a ReportFilter. Preview and Export both go
 * through Run, which builds the chosen report from a fresh filter, hands it that filter, preloads
 * its data and then shows or exports it. Entries that need a client return null when none is
 * checked, or when nothing is on file for the day, and Run then does nothing. The Dictionaries
 * menu opens one editor per table format.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// The main window: the reports, their filter and the clients to choose from.
/// </summary>
public class MainForm : Form
{
    /// <summary>The reports of the list: title and how to make one for the window's filter.</summary>
    public static readonly List<KeyValuePair<string, Func<ReportFilter, PrintReport>>> Reports = new List<KeyValuePair<string, Func<ReportFilter, PrintReport>>>
    {
        Entry("Allergies", f => new Reports.AllergiesReport()),
        Entry("Clients by City", f => new Reports.ClientsByCity()),
        Entry("Clients by Doctor", f => new Reports.ClientsByDoctor()),
        Entry("Full Client List", f => new Reports.FullClientList()),
        Entry("Client Information", f => f.SelectedClients.Count == 0 ? null : new Reports.ClientInformation(f.SelectedClients[0], f.Day.Date)),
        Entry("Client Emergency Information", f => f.SelectedClients.Count == 0 ? null : new Reports.ClientEmergencyInformation(f.SelectedClients[0], f.Day.Date)),
        Entry("Client Care Plan", f => {
            // The care plan in effect on the Day field for the first checked client; when no
            // client is checked or none is on file, the entry yields null and no report is made.
            var ccp = f.SelectedClients.Count == 0 ? null : Client.CCP.ItemOnDate(f.Day.Date, f.SelectedClients[0].Profile, false);
            return ccp == null ? null : new Reports.CCPReport(f.SelectedClients[0], ccp); }),
        Entry("CCNF Letters", f => f.SelectedClients.Count == 0 ? null : new Reports.CCNFReport(Letter.ClientLetters(f.SelectedClients[0], "CCNF"))),
        Entry("MIF Letters", f => f.SelectedClients.Count == 0 ? null : new Reports.MIFReport(Letter.ClientLetters(f.SelectedClients[0], "MIF"))),
        Entry("Medication Profile", f => {
            // The medication profile in effect on the Day field for the first checked client, or
            // null with the same effect as for the care plan.
            var profile = f.SelectedClients.Count == 0 ? null : Client.MedProfile.ItemOnDate(f.Day.Date, f.SelectedClients[0].Profile, false);
            return profile == null ? null : new Reports.MedProfileReport(f.SelectedClients[0], profile); }),
        Entry("Clients' Diagnoses", f => new Reports.ClientsDiagnosisList()),
        Entry("Clients by ICD", f => new Reports.ClientsByICD()),
        Entry("Clients by Medication", f => new Reports.ClientsByMedication()),
        Entry("Clients' Phones", f => new Reports.ClientsPhoneList()),
        Entry("Clients' Eligibility", f => new Reports.ClientsEligibility()),
        Entry("Month Admitted Clients", f => new Reports.MonthAdmittedClients()),
        Entry("Birthdays (by date)", f => new Reports.ClientsBirthdays(true)),
        Entry("Birthdays (by name)", f => new Reports.ClientsBirthdays(false)),
        Entry("Discharge Report", f => new Reports.DischargeReport()),
        Entry("Emergency Room", f => new Reports.EmergencyRoomReport()),
        Entry("Emergency Room (cloud)", f => new Reports.ClientEmergencyRoomReport()),
        Entry("Level of Care", f => new Reports.LevelOfCareReport()),
        Entry("Peggy Letter", f => new Reports.PeggyLetter()),
        Entry("Clients CSV", f => new Reports.ClientsCSV()),
        Entry("Enrolled Clients CSV", f => new Reports.ClientEnrollCSV(true)),
        Entry("Discharged Clients CSV", f => new Reports.ClientEnrollCSV(false)),
        Entry("Clients Excel", f => new Reports.ClientsExcel()),
        Entry("Enrolled Clients Excel", f => new Reports.ClientEnrollExcel(true)),
        Entry("Discharged Clients Excel", f => new Reports.ClientEnrollExcel(false)),
        Entry("Addendum to Swimming Pool Policy", f => new Reports.AddendumToSwimmingPoolPolicy()),
        Entry("Advance Directive Checklist", f => new Reports.AdvanceDirectiveChecklist()),
        Entry("Bill of Rights", f => new Reports.BillOfRight()),
        Entry("Chart Check List", f => new Reports.ChartCheckList()),
        Entry("Consent to Photograph", f => new Reports.ConsentPhotograph()),
        Entry("Consent to Treatment", f => new Reports.ConsentTreatmentReport()),
        Entry("Cost Share Collection Policy", f => new Reports.CostShareCollection()),
        Entry("Designating a Representative", f => new Reports.DesignatingARepresentative()),
        Entry("HIPAA Notice", f => new Reports.HIPAANotice()),
        Entry("Investigation of Complaints", f => new Reports.InvestigationOfComplaints()),
        Entry("Participant Consent Form (version 1)", f => new Reports.ParticipantConsentForm(1)),
        Entry("Participant Consent Form (version 2)", f => new Reports.ParticipantConsentForm(2)),
        Entry("Personnel Code of Ethics", f => new Reports.PersonnelCodeOfethics(false)),
        Entry("Personnel Code of Ethics (Russian)", f => new Reports.PersonnelCodeOfethics(true)),
        Entry("Swimming Pool Participation Policy", f => new Reports.SwimmingPoolParticipationPolicy()),
        Entry("TB Test", f => new Reports.TbTest()),
        Entry("Schedule Changes (from the day)", f => new Reports.ScheduleChanges(true)),
        Entry("Schedule Changes", f => new Reports.ScheduleChanges(false)),
        Entry("Schedule Changes (first client)", f => f.SelectedClients.Count == 0 ? null : new Reports.ScheduleChanges(f.SelectedClients[0])),
    };

    /// <summary>
    /// The order of Reports is the order of the list box items, and SelectedReport indexes Reports
    /// by the list box index, so the two stay aligned only while items are added from this list
    /// alone.
    /// </summary>
    private static KeyValuePair<string, Func<ReportFilter, PrintReport>> Entry(string title, Func<ReportFilter, PrintReport> create)
    {
        return new KeyValuePair<string, Func<ReportFilter, PrintReport>>(title, create);
    }

    private ListBox reportList_ = new ListBox();
    private DateTimePicker day_ = new DateTimePicker();
    private DateTimePicker from_ = new DateTimePicker();
    private DateTimePicker to_ = new DateTimePicker();
    /// <summary>
    /// Shows just month and year; Filter turns its value into the first day of that month.
    /// </summary>
    private DateTimePicker month_ = new DateTimePicker();
    private ComboBox doctor_ = new ComboBox();
    /// <summary>
    /// Holds the Client objects themselves, so the checked items can be cast back to Client in
    /// Filter.
    /// </summary>
    private CheckedListBox clients_ = new CheckedListBox();
    private Button preview_ = new Button();
    private Button export_ = new Button();
    private MenuStrip menu_ = new MenuStrip();

    public MainForm()
    {
        Text = "Reports";
        ClientSize = new Size(760, 520);

        reportList_.SetBounds(10, 35, 260, 440);
        foreach (var r in Reports) reportList_.Items.Add(r.Key);
        // Building the report here runs its factory, twice in this line; a client-based entry with
        // no client checked yields null and leaves Export disabled. The button's state changes
        // only when the selected report changes.
        reportList_.SelectedIndexChanged += (s, e) => export_.Enabled = SelectedReport() != null && SelectedReport().ExternalExport;

        // Each field gets a label at x 285 and its control at x 360, one row every 32 pixels from
        // y 35: Day at 35, Date from at 67, Date to at 99, Month at 131 and Doctor at 163, above
        // the buttons at 220.
        int y = 35;
        foreach (var field in new KeyValuePair<string, Control>[] {
            new KeyValuePair<string, Control>("Day", day_), new KeyValuePair<string, Control>("Date from", from_),
            new KeyValuePair<string, Control>("Date to", to_), new KeyValuePair<string, Control>("Month", month_),
            new KeyValuePair<string, Control>("Doctor", doctor_) })
        {
            var label = new Label { Text = field.Key, Left = 285, Top = y + 3, Width = 70 };
            field.Value.SetBounds(360, y, 180, 24);
            Controls.Add(label);
            Controls.Add(field.Value);
            y += 32;
        }
        foreach (var picker in new[] { day_, from_, to_ }) picker.Format = DateTimePickerFormat.Short;
        month_.Format = DateTimePickerFormat.Custom;
        month_.CustomFormat = "MMMM yyyy";
        doctor_.DropDownStyle = ComboBoxStyle.DropDownList;
        doctor_.DisplayMember = "Name";
        // Loaded once when the window is built; with nothing chosen, Filter leaves the filter's
        // doctor unset.
        doctor_.Items.AddRange(Doctor.All.ToArray());

        Controls.Add(new Label { Text = "Clients", Left = 550, Top = 15, Width = 100 });
        clients_.SetBounds(550, 35, 200, 440);
        clients_.CheckOnClick = true;
        clients_.DisplayMember = "FullName";
        // Loaded once, in the order of Client's query (last name, then first name), shown as
        // "Last, First".
        clients_.Items.AddRange(Client.AllClients().ToArray());

        preview_.Text = "Preview";
        preview_.SetBounds(285, 220, 120, 30);
        preview_.Click += (s, e) => Run(false);
        export_.Text = "Export";
        export_.SetBounds(420, 220, 120, 30);
        export_.Enabled = false;
        export_.Click += (s, e) => Run(true);

        Controls.AddRange(new Control[] { reportList_, clients_, preview_, export_, menu_ });
        MainMenuStrip = menu_;

        var dictionaries = new ToolStripMenuItem("Dictionaries");
        foreach (var format in DataModel.TableFormat.All)
        {
            // Each pass of the loop captures its own format, so every item opens the editor of its
            // own table; each click opens a new editor owned by this window.
            dictionaries.DropDownItems.Add(format.Title, null, (s, e) => OpenDictionary(format).Show(this));
        }
        menu_.Items.Add(dictionaries);
    }

    /// <summary>The editor of a dictionary table (the comments' editor for table comments), loaded.</summary>
    public static UI.DictionaryForm OpenDictionary(DataModel.TableFormat format)
    {
        // The table named "comments" gets the comments' editor; every other table gets the plain
        // dictionary editor.
        var form = format.Name == "comments" ? new UI.CommentsForm(format) : new UI.DictionaryForm(format);
        // Loads the rows before the caller shows the form.
        form.RefreshDictionary();
        return form;
    }

    private PrintReport SelectedReport()
    {
        // Null when no report is chosen or its factory returns null; every call runs the factory
        // anew on a new filter, so it reflects the fields as they are now.
        return reportList_.SelectedIndex < 0 ? null : Reports[reportList_.SelectedIndex].Value(Filter());
    }

    /// <summary>The filter of the window's fields; the checked clients are the selected ones.</summary>
    public ReportFilter Filter()
    {
        var filter = new ReportFilter();
        filter.Day = new DTime(day_.Value.Date);
        filter.DateFrom = new DTime(from_.Value.Date);
        filter.DateTo = new DTime(to_.Value.Date);
        // Only the year and month are kept: a picker set to the 17th gives the 1st of the same
        // month and year.
        filter.Month = new DTime(new DateTime(month_.Value.Year, month_.Value.Month, 1));
        var doctor = doctor_.SelectedItem as Doctor;
        if (doctor != null)
        {
            filter.Doctor = doctor.Id;
            filter.DoctorText = doctor.Name;
        }
        // CheckedItems come in list order, which is name order, so SelectedClients[0] is the first
        // checked client by name, not the first one clicked.
        filter.SelectedClients.AddRange(clients_.CheckedItems.Cast<Client>());
        return filter;
    }

    private void Run(bool export)
    {
        // A fresh report, built from the fields as they stand at the click.
        PrintReport report = SelectedReport();
        if (report == null) return;
        // The factory only read the filter; the report is given one here before it loads its data.
        report.Filter = Filter();
        // When preloading fails, neither preview nor export runs.
        if (!report.PreloadData()) return;
        if (export) report.Export(); else report.Preview();
    }
}
