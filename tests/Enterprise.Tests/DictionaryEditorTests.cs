/*
 * Drives the dictionary editor windows as a user would and checks each edit against the database.
 * Open finds a table format by name, opens its form through MainForm and reads the private grid by
 * reflection. Type and Delete then act on that grid, and Rows reads tables back as one string for
 * comparison. Each test starts from the rows TestKit.Reset leaves, so the editor sees only the
 * rows the test itself inserts.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class DictionaryEditorTests
{
    public DictionaryEditorTests()
    {
        // xUnit builds a new instance for each test, so the database is emptied before every test.
        TestKit.Reset();
    }

    /// <summary>
    /// Fields are joined by "|" and rows by ";", so rows (3, a) and (4, b) come back as "3|a;4|b",
    /// and no rows come back as "".
    /// </summary>
    static string Rows(string sql)
    {
        var rows = new System.Collections.Generic.List<string>();
        using (var r = SqlMacros.QueryCommand(sql, DBUtils.OpenConnection).ExecuteReader())
            while (r.Read()) rows.Add(string.Join("|", Enumerable.Range(0, r.FieldCount).Select(i => Convert.ToString(r.GetValue(i)))));
        return string.Join(";", rows);
    }

    /// <summary>The editor of the table, opened as the main window's menu opens it.</summary>
    static DataGridView Open(string table, out UI.DictionaryForm form)
    {
        form = MainForm.OpenDictionary(DataModel.TableFormat.All.First(f => f.Name == table));
        form.Show();
        Application.DoEvents();
        // The grid is a private field of the form, so it is read by reflection; renaming that
        // field breaks every test here.
        return (DataGridView)typeof(UI.DictionaryForm).GetField("gvTable", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
    }

    /// <summary>Types the text into the cell's editing control and leaves the cell.</summary>
    static void Type(DataGridView grid, int row, string column, string text)
    {
        grid.CurrentCell = grid.Rows[row].Cells[column];
        // Fails at once if the cell cannot enter edit mode, instead of setting text on a null
        // editing control.
        Assert.True(grid.BeginEdit(true));
        grid.EditingControl.Text = text;
        grid.EndEdit();
        // Runs queued messages, so the work set off by leaving the cell finishes before the caller
        // reads the database.
        Application.DoEvents();
    }

    /// <summary>Presses Delete on the row and answers the question with the button.</summary>
    static void Delete(DataGridView grid, int row, string answer)
    {
        grid.ClearSelection();
        grid.Rows[row].Selected = true;
        // The question box is modal, so the key handler blocks inside its message loop. This
        // WinForms timer still ticks on the UI thread there, and it clicks the button whose
        // caption, with access-key ampersands removed, equals the answer.
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Delete").ToList())
                foreach (Button b in box.Controls.OfType<Button>().Where(b => b.Text.Replace("&", "") == answer))
                {
                    // Stopped before the click, so no later tick answers another box.
                    timer.Stop();
                    b.PerformClick();
                }
        };
        timer.Start();
        // OnKeyDown is protected, so it is called by reflection to deliver Delete as if the key
        // were pressed on the grid.
        typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
        timer.Stop();
    }

    [Fact]
    public void DoctorsEditorUpdatesInsertsAndDeletesRows()
    {
        TestKit.Exec("insert into doctors(id,name,phone) values(3,'Dr. Grey','217-555-0100')");
        UI.DictionaryForm form;
        var grid = Open("doctors", out form);
        Assert.Equal("Doctors", form.Text);
        // The row header shows the id, because the grid has no id column.
        Assert.Equal("3", grid.Rows[0].HeaderCell.Value);
        Assert.False(grid.Columns.Contains("id"));
        Assert.IsType<UI.DataGridViewMaskedTextBoxColumn>(grid.Columns["phone"]);

        Type(grid, 0, "name", "Dr. Green");
        // The ten typed digits pass through the phone mask and are stored with a dash after the
        // third and the sixth digit.
        Type(grid, 0, "phone", "2175550199");
        Assert.True(grid.BeginEdit(true));   // entering and leaving the masked cell keeps its value
        Assert.IsType<UI.DataGridViewMaskedTextBoxControl>(grid.EditingControl);
        grid.EndEdit();
        Assert.Equal("3|Dr. Green|217-555-0199", Rows("select id,name,phone from doctors"));
        Assert.True(grid.BeginEdit(true));   // typing, then cancelling, keeps the old value
        grid.EditingControl.Text = "3125550100";
        // CancelEdit drops the typed text, so the EndEdit after it has nothing to commit and
        // neither the cell nor the row changes.
        grid.CancelEdit();
        grid.EndEdit();
        Application.DoEvents();
        Assert.Equal("217-555-0199", grid.Rows[0].Cells["phone"].Value);
        Assert.Equal("3|Dr. Green|217-555-0199", Rows("select id,name,phone from doctors"));

        int row = grid.NewRowIndex;
        Type(grid, row, "phone", "3125550100");
        Assert.Equal(1, Convert.ToInt32(Rows("select count(*) from doctors")));   // name, not null, still empty
        Type(grid, row, "name", "Dr. Brown");
        string id = Rows("select id from doctors where name='Dr. Brown' and phone='312-555-0100'");
        Assert.NotEqual("", id);
        // Once the row is inserted, its header shows the id the database assigned.
        Assert.Equal(id, grid.Rows[row].HeaderCell.Value);

        Delete(grid, 0, "No");
        Assert.Equal("3", Rows("select id from doctors where id=3"));
        Delete(grid, 0, "Yes");
        Assert.Equal(id, Rows("select id from doctors"));
        // With the first row deleted, the new row moves up to index 0.
        Assert.Equal(id, grid.Rows[0].HeaderCell.Value);
        form.Close();
    }

    [Fact]
    public void UsersEditorWritesHistoryAndStoresTypedPasswordsEncoded()
    {
        TestKit.Exec("insert into users(id,name) values(5,'admin')");   // the program's user (App.config)
        UI.DictionaryForm form;
        var grid = Open("users", out form);
        int row = grid.NewRowIndex;
        Type(grid, row, "name", "nurse");
        string id = Rows("select id from users where name='nurse'");
        Type(grid, row, "password", "--secret");
        Assert.Equal(Utils.text.EncodeUserPasswordBase64("secret"), Rows("select password from users where id=" + id));
        Delete(grid, row, "Yes");
        Assert.Equal("", Rows("select id from users where id=" + id));
        Assert.Equal(id + "|1|name<=>nurse|5;" + id + "|1|name<=>nurse|5;" + id + "|1||5",
            Rows("select object,type,text,user from history order by id"));
        form.Close();
    }

    [Fact]
    public void CommentsEditorEditsOneCategoryAtATime()
    {
        TestKit.Exec("insert into comments(text,type,gr) values('Mammogram due',1,1),('Refused outing',3,1)");
        UI.DictionaryForm form;
        var grid = Open("comments", out form);
        Assert.Equal("Mammogram due", grid.Rows[0].Cells["text"].Value);
        Assert.Equal(2, grid.Rows.Count);
        var types = form.TableLayout.Controls.OfType<ComboBox>().Single();
        types.SelectedIndex = 2;   // APR
        Assert.Equal("Refused outing", grid.Rows[0].Cells["text"].Value);
        Type(grid, grid.NewRowIndex, "text", "Hospital stay");
        Assert.Equal("3", Rows("select type from comments where text='Hospital stay'"));
        var list = new Sql.BaseObject<DictItem>.List_t();
        Assert.True(DataModel.Comment.LoadList(DataModel.Comment.Type.APR, DBUtils.OpenConnection, null, list));
        Assert.Equal(new[] { "Hospital stay", "Refused outing" }, list.Select(c => c.Name));
        form.Close();
    }
}
