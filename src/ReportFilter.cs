/// <summary>
/// What the user chose in the main window for a report.
/// </summary>
public class ReportFilter
{
    public DTime Day = new DTime(System.DateTime.Now.Date);
    public DTime DateFrom = new DTime(System.DateTime.Now.Date);
    public DTime DateTo = new DTime(System.DateTime.Now.Date);
    public DTime Month = new DTime(System.DateTime.Now.Date);
    public uint Doctor = 0;
    public string DoctorText = "";
    public Client.List_t SelectedClients = new Client.List_t();
}
