namespace UI
{
   partial class DictionaryForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
         this.gvTable = new System.Windows.Forms.DataGridView();
         this.layout_ = new System.Windows.Forms.TableLayoutPanel();
         ((System.ComponentModel.ISupportInitialize)(this.gvTable)).BeginInit();
         this.layout_.SuspendLayout();
         this.SuspendLayout();
         // 
         // gvTable
         // 
         this.gvTable.AllowUserToResizeColumns = false;
         this.gvTable.AllowUserToResizeRows = false;
         dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
         dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
         this.gvTable.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
         this.gvTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.gvTable.Dock = System.Windows.Forms.DockStyle.Fill;
         this.gvTable.Location = new System.Drawing.Point(3, 3);
         this.gvTable.MultiSelect = false;
         this.gvTable.Name = "gvTable";
         this.gvTable.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
         dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
         dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
         dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
         dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Control;
         dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.WindowText;
         dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
         this.gvTable.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
         this.gvTable.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
         this.gvTable.ShowEditingIcon = false;
         this.gvTable.Size = new System.Drawing.Size(669, 260);
         this.gvTable.TabIndex = 0;
         this.gvTable.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.gvTable_CellBeginEdit);
         this.gvTable.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvTable_CellEndEdit);
         this.gvTable.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.gvTable_UserDeletingRow);
         // 
         // layout_
         // 
         this.layout_.AutoSize = true;
         this.layout_.ColumnCount = 1;
         this.layout_.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
         this.layout_.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
         this.layout_.Controls.Add(this.gvTable, 0, 0);
         this.layout_.Dock = System.Windows.Forms.DockStyle.Fill;
         this.layout_.Location = new System.Drawing.Point(0, 0);
         this.layout_.Name = "layout_";
         this.layout_.RowCount = 1;
         this.layout_.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
         this.layout_.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
         this.layout_.Size = new System.Drawing.Size(675, 266);
         this.layout_.TabIndex = 1;
         // 
         // DictionaryForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.ClientSize = new System.Drawing.Size(675, 266);
         this.Controls.Add(this.layout_);
         this.Name = "DictionaryForm";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "DictionaryForm";
         ((System.ComponentModel.ISupportInitialize)(this.gvTable)).EndInit();
         this.layout_.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion
      
      private System.Windows.Forms.DataGridView gvTable;
      private System.Windows.Forms.TableLayoutPanel layout_;

   }
}
