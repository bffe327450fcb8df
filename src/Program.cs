using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        var conn = DBUtils.OpenConnection;
        CaseManager.LoadCaseManagers(conn, null);
        Application.Run(new MainForm());
    }
}
