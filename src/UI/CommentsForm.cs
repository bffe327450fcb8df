/*
 * Shows a dictionary table filtered by comment type. A drop-down of Comment.Types sits in the
 * first layout row. Its selection narrows the load query to rows of that type and stamps new rows
 * with that type before they are edited. Changing the selection reloads the grid.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using DataModel;
using UI;
using DBMapper;

namespace UI
{
	public class CommentsForm : UI.DictionaryForm
	{
		private ComboBox cobTypes_=null;

		public CommentsForm(TableFormat f):base(f)
		{
			cobTypes_ = new ComboBox();
			cobTypes_.DropDownStyle = ComboBoxStyle.DropDownList;
			cobTypes_.Dock = DockStyle.Fill;
			cobTypes_.ValueMember="Key";
			cobTypes_.DisplayMember="Value";
			foreach(var v in Comment.Types)
			{
				cobTypes_.Items.Add(v);
			}
			// Comment.Types must hold at least one entry, or setting index 0 throws. Because the
			// handler is attached afterwards, this first selection does not trigger a reload.
			cobTypes_.SelectedIndex = 0;
			cobTypes_.SelectedIndexChanged += new System.EventHandler(cobTypes__changed);
			this.TableLayout.Controls.Add(this.cobTypes_, 0, 0);
			this.TableLayout.RowStyles[0].SizeType = SizeType.AutoSize;
		}

		void cobTypes__changed(object sender, System.EventArgs e)
		{
			this.RefreshDictionary();
		}

		protected override String LoadQuery(TableFormat format)
		{
			// Each item is a KeyValuePair added from Comment.Types, so the cast holds. The key's
			// integer value goes into the filter; a key whose int is 2 gives "where type= 2".
			var t = (KeyValuePair<Comment.Type,string>)cobTypes_.SelectedItem;
			return String.Format("select * from {0} where type= {1}", format.Name, (int)t.Key);
		}

		public override void InitValues(int row)
		{
			// A new row gets the currently selected type, so after an insert it still matches the
			// filter used by LoadQuery.
			var t = (KeyValuePair<Comment.Type,string>)cobTypes_.SelectedItem;
			this.Grid.Rows[row].Cells["type"].Value=(int)t.Key;
		}
	}
}
