/*
 * Loads the case managers over the open database connection, then runs the main window.
 */
using System;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        CaseManager.LoadCaseManagers(DBUtils.OpenConnection, null);
        Application.Run(new MainForm());
    }
}
