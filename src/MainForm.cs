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
    };

    private static KeyValuePair<string, Func<ReportFilter, PrintReport>> Entry(string title, Func<ReportFilter, PrintReport> create)
    {
        return new KeyValuePair<string, Func<ReportFilter, PrintReport>>(title, create);
    }

    private ListBox reportList_ = new ListBox();
    private DateTimePicker day_ = new DateTimePicker();
    private DateTimePicker from_ = new DateTimePicker();
    private DateTimePicker to_ = new DateTimePicker();
    private DateTimePicker month_ = new DateTimePicker();
    private ComboBox doctor_ = new ComboBox();
    private CheckedListBox clients_ = new CheckedListBox();
    private Button preview_ = new Button();
    private Button export_ = new Button();
    public MenuStrip Menu = new MenuStrip();

    public MainForm()
    {
        Text = "Reports";
        ClientSize = new Size(760, 520);

        reportList_.SetBounds(10, 35, 260, 440);
        foreach (var r in Reports) reportList_.Items.Add(r.Key);
        reportList_.SelectedIndexChanged += (s, e) => export_.Enabled = SelectedReport() != null && SelectedReport().ExternalExport;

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
        doctor_.Items.AddRange(Doctor.All.ToArray());

        Controls.Add(new Label { Text = "Clients", Left = 550, Top = 15, Width = 100 });
        clients_.SetBounds(550, 35, 200, 440);
        clients_.CheckOnClick = true;
        clients_.DisplayMember = "FullName";
        clients_.Items.AddRange(Client.AllClients().ToArray());

        preview_.Text = "Preview";
        preview_.SetBounds(285, 220, 120, 30);
        preview_.Click += (s, e) => Run(false);
        export_.Text = "Export";
        export_.SetBounds(420, 220, 120, 30);
        export_.Enabled = false;
        export_.Click += (s, e) => Run(true);

        Controls.AddRange(new Control[] { reportList_, clients_, preview_, export_, Menu });
        MainMenuStrip = Menu;

        var dictionaries = new ToolStripMenuItem("Dictionaries");
        foreach (var format in DataModel.TableFormat.All)
        {
            var f = format;
            dictionaries.DropDownItems.Add(f.Title, null, (s, e) => OpenDictionary(f).Show(this));
        }
        Menu.Items.Add(dictionaries);
    }

    /// <summary>The editor of a dictionary table (the comments' editor for table comments), loaded.</summary>
    public static UI.DictionaryForm OpenDictionary(DataModel.TableFormat format)
    {
        var form = format.Name == "comments" ? new UI.CommentsForm(format) : new UI.DictionaryForm(format);
        form.RefreshDictionary();
        return form;
    }

    private PrintReport SelectedReport()
    {
        return reportList_.SelectedIndex < 0 ? null : Reports[reportList_.SelectedIndex].Value(Filter());
    }

    /// <summary>The filter of the window's fields; the checked clients are the selected ones.</summary>
    public ReportFilter Filter()
    {
        var filter = new ReportFilter();
        filter.Day = new DTime(day_.Value.Date);
        filter.DateFrom = new DTime(from_.Value.Date);
        filter.DateTo = new DTime(to_.Value.Date);
        filter.Month = new DTime(new DateTime(month_.Value.Year, month_.Value.Month, 1));
        var doctor = doctor_.SelectedItem as Doctor;
        if (doctor != null)
        {
            filter.Doctor = doctor.Id;
            filter.DoctorText = doctor.Name;
        }
        filter.SelectedClients.AddRange(clients_.CheckedItems.Cast<Client>());
        return filter;
    }

    private void Run(bool export)
    {
        PrintReport report = SelectedReport();
        if (report == null) return;
        report.Filter = Filter();
        if (!report.PreloadData()) return;
        if (export) report.Export(); else report.Preview();
    }
}
