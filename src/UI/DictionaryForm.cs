/*
 * Loads a database table described by a TableFormat into a grid and writes cell edits back to it.
 * The field labelled "id" gets no column; its value is kept as each row's header text and serves
 * as the row key. An edited row that has a key becomes an update. A row without a key becomes an
 * insert once its not-null columns are filled, and then receives the new key. Deleting asks for
 * confirmation first, and for the "users" table each change also writes history records.
 * Subclasses adjust behaviour by overriding the query builders and InitValues.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using CMN;

namespace UI
{
   public partial class DictionaryForm : Form
   {
      private DataModel.TableFormat format_ = null;
      /// <summary>
      /// Set by MakeColumns to the name of the field labelled "id". While it is empty, rows get no
      /// header key.
      /// </summary>
      private string rowHeaderField = "";
      /// <summary>
      /// Captured in CellBeginEdit and compared by reference in CellEndEdit. It is also the value
      /// restored when an update fails.
      /// </summary>
      private Object editedValue = null;

      public DictionaryForm()
      {
         
      }

      public DictionaryForm(DataModel.TableFormat format)
      {
         InitializeComponent();

         format_ = format;
         gvTable.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
         this.Text = format.Title;
         // Mono's grid makes the new row a real row (with its values) only after CellEndEdit, and removes the
         // selected rows on Delete without raising UserDeletingRow: handle the new row's edit after that, and
         // ask before the removal, keeping selected only the rows to remove
         if (Type.GetType("Mono.Runtime") != null)
         {
            // The designer's handler is removed first, so an edit is not handled twice once the
            // wrapper below is attached.
            gvTable.CellEndEdit -= gvTable_CellEndEdit;
            gvTable.CellEndEdit += (s, e) =>
            {
               // For the new row, handling is posted with BeginInvoke so it runs after the current
               // event, once the grid has made the row real.
               if (e.RowIndex == gvTable.NewRowIndex) BeginInvoke(new Action(() => gvTable_CellEndEdit(s, e)));
               else gvTable_CellEndEdit(s, e);
            };
            gvTable.KeyDown += (s, e) =>
            {
               if (e.KeyCode != Keys.Delete) return;
               // Iterates over a copy because the loop changes selection. A row whose deletion is
               // declined or fails is deselected, so Mono's removal leaves it in place.
               foreach (DataGridViewRow row in new System.Collections.ArrayList(gvTable.SelectedRows))
               {
                  var args = new DataGridViewRowCancelEventArgs(row);
                  gvTable_UserDeletingRow(gvTable, args);
                  row.Selected = !args.Cancel;
               }
            };
         }
      }

      public DataModel.TableFormat Format
      {
         get
         {
            return format_;
         }
      }

      public string RowHeaderField
      {
         get
         {
            return rowHeaderField;
         }
      }

      /// <summary>
      /// The value is formatted per field by SqlMacros.SqlValue, and so is the key. For example,
      /// table "users", field "name" and key 5 give "update users set name=... where id=...".
      /// </summary>
      protected virtual String UpdateCellQuery(int col, int row, Object value, string valName, Object id)
      {
         string v_str = SqlMacros.SqlValue(value, valName, Format);
         string query = String.Format("update {0} set {1}={2} where {3}={4}",
            Format.Name, valName, v_str, rowHeaderField, SqlMacros.SqlValue(id, rowHeaderField, Format));
         return query;

      }

      /// <summary>
      /// The key is inserted as given, without SqlValue formatting.
      /// </summary>
      protected virtual String DeleteRowQuery(Object id)
      {
         return String.Format("delete from {0} where {1}={2}",
            Format.Name, rowHeaderField, id);
      }

      /// <summary>
      /// The default loads every record; subclasses such as the comments form add a filter.
      /// </summary>
      protected virtual String LoadQuery(DataModel.TableFormat format)
      {
         return String.Format("select * from {0}", format.Name);
      }

      /// <summary>
      /// Builds one column per field returned by Sql.FieldList. A not-null field gets "*" after its
      /// title. A field with a mask gets a masked column. A field labelled "hidden" is still added
      /// but made invisible, so its value is loaded and included in inserts. If several fields
      /// carry the "id" label, the last one becomes the key field.
      /// </summary>
      public virtual void MakeColumns(IDataReader r, DataModel.TableFormat format)
      {
         gvTable.Columns.Clear();

         List<string> names = Sql.FieldList(r, format);
         foreach (string name in names)
         {
            bool hidden = format_.ContainFieldLabel(name, "id");
            string headerText = format.FieldTitle(name) == null ? name : format.FieldTitle(name);
            if (format_.IsNotNull(name))
               headerText += "*";
            if (!hidden)
            {
               if (format.FieldMasks.ContainsKey(name))
               {
                  UI.DataGridViewMaskedTextBoxColumn column = new DataGridViewMaskedTextBoxColumn();
                  column.Name = name;
                  column.HeaderText = headerText;
                  column.Mask = format.FieldMasks[name];
                  gvTable.Columns.Add(column);
               }
               else
               {
                  gvTable.Columns.Add(name, headerText);
               }
               if (format.ContainFieldLabel(name, "hidden"))
               {
                  gvTable.Columns[name].Visible = false;
               }
            }
            else
            {
               rowHeaderField = name;
            }
         }

         gvTable.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;

         for (int col = 0; col < gvTable.ColumnCount; col++)
         {
            gvTable.Columns[col].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

         }

      }

      /// <summary>
      /// Every grid column is included, hidden ones too, and SHA256 fields go through Sha256Encode.
      /// The trailing SELECT LAST_INSERT_ID() returns the new key. For example, columns a,b give
      /// "INSERT INTO t (a,b) VALUES(x,y);SELECT LAST_INSERT_ID();".
      /// </summary>
      protected virtual string InsertCellQuery(int row)
      {
         List<string> names = new List<string>();
         List<string> values = new List<string>();
         string query;
         for (int col = 0; col < gvTable.ColumnCount; col++)
         {
            names.Add(gvTable.Columns[col].Name);
            values.Add(SqlMacros.SqlValue(Sha256Encode(gvTable.Rows[row].Cells[col].Value, gvTable.Columns[col].Name), gvTable.Columns[col].Name, Format));
         }
         query = String.Format("INSERT INTO {0} ({1}) VALUES({2});SELECT LAST_INSERT_ID();",
            Format.Name, String.Join(",", names.ToArray()), String.Join(",", values.ToArray()));
         return query;
      }

      /// <summary>
      /// The insert and its history records run in one transaction. It commits only when the
      /// returned key is positive and the history query is empty or succeeds. On success the key
      /// goes to id; on any other outcome it rolls back and returns the error prefixed with the
      /// query.
      /// </summary>
      private Boolean Insert(string query, int row, ref long id, ref string error)
      {
         error = "";
         IDbConnection connection = DBUtils.OpenConnection;
         IDbTransaction transaction = DBUtils.BeginTransaction(connection);
         try
         {
            IDbCommand command = connection.CreateCommand();
            command.CommandText = query;
            command.CommandType = CommandType.Text;
            command.Transaction = transaction;
            Int64 res = Convert.ToInt64(command.ExecuteScalar());
            if (res > 0)
            {
               // History is built only after the insert because its records need the new key.
               String histQuery = HistoryQuery(row, (uint)res, null,null);
               bool execute_event = true;
               if (histQuery.Length>0)
               {
                  execute_event = Sql.ExecuteOnRow(SqlMacros.QueryCommand(histQuery, connection, transaction), ref error);
               }
               if (execute_event)
               {
                  transaction.Commit();
                  id = res;
                  return true;
               }
            }
         }
         catch (Exception e)
         {
            error = e.Message;
         }
         transaction.Rollback();
         error = query + "\nerror: " + error;
         return false;
      }
      
      /// <summary>
      /// Rebuilds the columns on each call, then adds one row per record, with the key as header
      /// text. It returns false when there is no Format, or after showing the message of any
      /// exception.
      /// </summary>
      public virtual Boolean RefreshDictionary()
      {
         if (Format != null)
         {
            IDbConnection connection = DBUtils.OpenConnection;
            try
            {
               IDbCommand com = connection.CreateCommand();
               com.CommandType = CommandType.Text;
               com.CommandText = LoadQuery(Format);
               IDataReader r = com.ExecuteReader();

               MakeColumns(r, Format);

               while (r.Read())
               {
                  int index = gvTable.Rows.Add();
                  if (rowHeaderField.Length>0)
                  {
                     gvTable.Rows[index].HeaderCell.Value = String.Format("{0}", r[rowHeaderField]);
                  }
                  
                  for (int i = 0; i < gvTable.ColumnCount; i++)
                  {
                     if(format_.ContainFieldLabel(gvTable.Columns[i].Name, "SHA256"))
                     {
                        // SHA256 columns are drawn with the text colour equal to the background,
                        // so the stored text does not show.
                        gvTable.Rows[index].Cells[i].Style.ForeColor = gvTable.Rows[index].Cells[i].Style.BackColor;
                     }
                     // Each value is read by column name, so every grid column must be a field of
                     // the loaded result.
                     gvTable.Rows[index].Cells[i].Value = r[gvTable.Columns[i].Name];
                  }
               }
               r.Close();

               return true;
            }
            catch (Exception exc)
            {
               MessageBox.Show(exc.Message);
            }
         }
         return false;
      }

      protected DataGridView Grid
      {
         get
         {
            return gvTable;
         }
      }

      public TableLayoutPanel TableLayout
      {
         get
         {
            return layout_;
         }

      }

      /// <summary>
      /// Null or DBNull becomes null. For a SHA256 field, a value starting with "--" is taken as
      /// new plain text: "--abc" has its prefix removed and "abc" is passed to
      /// EncodeUserPasswordBase64. Any other value passes through unchanged, so a stored encoded
      /// value written back stays as it is. An exception leaves the last value assigned.
      /// </summary>
      private String Sha256Encode(Object value, String name)
      {
         String new_pass = "";
         try
         {
            new_pass = value == null || value is DBNull ? null : value.ToString();
            if (format_.ContainFieldLabel(name, "SHA256") && new_pass.StartsWith("--"))
            {
               new_pass = new_pass.Substring(2);
               new_pass = Utils.text.EncodeUserPasswordBase64(new_pass);
            }
         }
         catch (Exception)
         {

         }
         return new_pass;
      }

      /// <summary>
      /// Joins "name&lt;=&gt;value" pairs with "&lt;;&gt;", skipping SHA256 columns and empty
      /// cells. The named column takes val instead of its cell and is kept even when empty. The
      /// result is split into chunks of at most 250 characters, with at least one: 600 characters
      /// give (600+249)/250 = 3 parts of 250, 250 and 100, and an empty string gives one empty
      /// part.
      /// </summary>
      private String[] RowToString(int row, Object val, String name)
      {
         DataGridViewRow r = this.gvTable.Rows[row];
         String str = "";
         for (int i = 0; i < this.gvTable.ColumnCount; i++)
         {
            if(!format_.ContainFieldLabel(gvTable.Columns[i].Name, "SHA256"))
            {
            if (name == this.gvTable.Columns[i].Name)
            {
               if (str.Length>0)
                  str += "<;>";
               str = str + name + "<=>" + (val==null?"" : val.ToString());
            }
            else if (r.Cells[i].Value != null && r.Cells[i].Value.ToString() != "")
            {
               if(str.Length>0)
                  str += "<;>";
               str = str + this.gvTable.Columns[i].Name + "<=>" + r.Cells[i].Value;
            }
           }
         }
         var parts = new String[Math.Max(1, (str.Length + 249) / 250)];
         for (int i = 0; i < parts.Length; i++)
            parts[i] = str.Substring(i * 250, Math.Min(250, str.Length - i * 250));
         return parts;
      }

      /// <summary>
      /// Builds history only when the key field is "id" and the table is "users": one HistoryRecord
      /// insert per text chunk, each ending with ";". In every other case it returns an empty
      /// string, which callers treat as nothing to run.
      /// </summary>
      private String HistoryQuery(int row, UInt32 id, Object val, String name)
      {
         string query = "";
         var list = RowToString(row, val, name);
         if(this.rowHeaderField=="id")
         {
            switch (Format.Name)
            {
               case "users":
               {
                  foreach(var l in list)
                  {
                     Common.HistoryRecord rec = new Common.HistoryRecord(id, 1u, l, User.Current.Id, 0);
                     query += rec.DBInsertQuery + ";";
                  }
                  break;
               }
            }
         }
         return query;
      }

      /// <summary>
      /// Under the same condition as HistoryQuery, it writes a single record with no text for a
      /// removed row.
      /// </summary>
      private String HistoryRemoveQuery(UInt32 id)
      {
         string query = "";
         if (this.rowHeaderField == "id")
         {
            switch (Format.Name)
            {
               case "users":
                  {
                     Common.HistoryRecord rec = new Common.HistoryRecord(id, 1u, null, User.Current.Id, 0);
                     query += rec.DBInsertQuery + ";";
                     break;
                  }
            }
         }
         return query;
      }
      private void gvTable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
      {
         int col = e.ColumnIndex;
         int row = e.RowIndex;
         object val = gvTable.Rows[row].Cells[col].Value;
         string name = gvTable.Columns[col].Name;
         Object id = gvTable.Rows[row].HeaderCell.Value;

         // Reference comparison: it skips only when the cell still holds the very object captured
         // at begin edit.
         if (editedValue == val)
         {
            return;
         }
         

         if (id != null)
         {
            // An existing row sends the update and its history in one ExecuteOnRow call. If that
            // fails, the cell reverts to the captured value.
            string query = UpdateCellQuery(col, row, Sha256Encode(val, name), name, id);
            // The header holds the key as text, so "42" converts to 42.
            string histQuery = HistoryQuery(row, Convert.ToUInt32(id), val, name);
            if (histQuery.Length > 0)
            {
               query += ";" + histQuery;
            }
            string error = "";
            if (!Sql.ExecuteOnRow(query, ref error))
            {
               MessageBox.Show(error);
               gvTable.Rows[row].Cells[col].Value = editedValue;
            }
         }
         else
         {
            // Until every not-null column has a value nothing is written and the header stays
            // empty, so each later edit of the row tries the insert again.
            if(CheckNotNull(row))
            {
               string cell_query = InsertCellQuery(row);
               string error = "";
               Int64 new_id = 0;
               if (!Insert(cell_query, row, ref new_id, ref error))
               {
                  MessageBox.Show(error);
                  return;
               }
               // Once the key is stored here, later edits of this row take the update path.
               gvTable.Rows[row].HeaderCell.Value = String.Format("{0}", new_id);
            }
         }
         
      }

      /// <summary>
      /// Returns false at the first not-null column whose cell is null; an empty string counts as
      /// filled.
      /// </summary>
      virtual protected Boolean CheckNotNull(int row)
      {
         for (int i = 0; i < this.gvTable.ColumnCount; i++)
         {
            Object val = gvTable.Rows[row].Cells[i].Value;
            if (val==null && format_.IsNotNull(gvTable.Columns[i].Name))
            {
               return false;
            }
         }
         return true;
      }
      virtual public void InitValues(int row)
      { 
         
      }

      private void gvTable_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
      {
         int col = e.ColumnIndex;
         int row = e.RowIndex;
         editedValue = gvTable.Rows[row].Cells[col].Value;
         Object id = gvTable.Rows[row].HeaderCell.Value;
         if (id == null)
         {
            // A row without a key is one not yet inserted, and subclasses fill defaults for it
            // here, before its first edit ends.
            this.InitValues(row);
         }
      }

      private void gvTable_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
      {
         Object id = e.Row.HeaderCell.Value;
         // A row without a key was never inserted, so it is removed with no question and no
         // database call.
         if (id != null)
         {
            DialogResult res = 
               MessageBox.Show(String.Format("Do you want delete record №{0}?", id), "Delete", MessageBoxButtons.YesNo);
            if (res == DialogResult.Yes)
            {
               string query = DeleteRowQuery(id);
               string histQuery = HistoryRemoveQuery(Convert.ToUInt32(id));
               if (histQuery.Length > 0)
               {
                  query += ";" + histQuery;
               }
               string error = "";
               if (!Sql.ExecuteOnRow(query, ref error))
               {
                  MessageBox.Show(error);
                  // Cancelling keeps the row in the grid when the delete fails or is declined.
                  e.Cancel = true;
               }
            }
            else
            {
               e.Cancel = true;
            }
         }
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // components exists only if the designer created it, hence the null check.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
   }
}
