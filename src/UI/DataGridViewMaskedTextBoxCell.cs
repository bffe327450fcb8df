using System;
using System.Windows.Forms;
using System.Drawing.Design;

namespace UI
{
   /// <summary>
   /// Extends the DataGridViewTextBoxCell adding support for a mask on its associated
   /// text box editing control.
   /// </summary>
   public class DataGridViewMaskedTextBoxCell : DataGridViewTextBoxCell
   {
      /// <summary>
      /// An empty mask means the editing control accepts unmasked text.
      /// </summary>
      private string mask_ = "";

      /// <summary>
      /// Default constructor.
      /// </summary>
      public DataGridViewMaskedTextBoxCell()
         : base()
      {
      }

      /// <summary>
      /// Sets the text of the editing control from the cell value, or from the
      /// default new row value when the cell is empty.
      /// </summary>
      /// <param name="rowIndex">
      /// The zero-based index of the row containing the cell.
      /// </param>
      /// <param name="initialFormattedValue">
      /// The default beginning text for the editing control.
      /// </param>
      /// <param name="dataGridViewCellStyle">
      /// The style in force for this cell.
      /// </param>
      public override void InitializeEditingControl(int rowIndex,
                                                    object initialFormattedValue,
                                                    DataGridViewCellStyle dataGridViewCellStyle)
      {
         // Always call the base class member implementation to set initial text
         // (but for the masked control: Mono's base puts a TextBox of its own in its place)
         if (!(this.DataGridView.EditingControl is DataGridViewMaskedTextBoxControl))
         base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);

         // Get the custom editing control.
         DataGridViewMaskedTextBoxControl editingControlLocal = this.DataGridView.EditingControl as DataGridViewMaskedTextBoxControl;
         // This is null when the grid hosts some other editing control; then only the base
         // initialisation above applies.
         if (editingControlLocal != null)
         {
            editingControlLocal.Mask = Mask; // before the text, which a later mask change would clear
            // Get the formatted value to use for the masked text.
            if (this.Value == null || this.Value is DBNull) editingControlLocal.Text = (string)DefaultNewRowValue;
            else editingControlLocal.Text = (string)this.Value;
         }
      }

      /// <summary>
      /// Gets a DataGridViewMaskedTextBoxControl that represents the type used to host the cell's editing control at run time.
      /// </summary>
      public override Type EditType
      {
         get
         {
            // The control we host is just the DataGridViewMaskedTextBoxControl above.
            return typeof(DataGridViewMaskedTextBoxControl);
         }
      }

      /// <summary>
      /// Gets the data type of the values in the cell.
      /// </summary>
      public override Type ValueType
      {
         get
         {
            // Since we don't have our own property editor currently, it is safe to
            // declare our value type as a string regardless of the mask contents.
            // In other words, we don't let the user change the valuetype in the
            // designer to something we can't support.
            return typeof(string);
         }
      }

      /// <summary>
      /// Return the default new row value for this cell.
      /// </summary>
      /// <value>
      /// The object that represents the default new row value for the cell.
      /// </value>
      public override object DefaultNewRowValue
      {
         get
         {
            // Always use the empty string as the default new row value
            return "";
         }
      }

      /// <summary>
      /// Gets or sets the mask that is used when editing values.
      /// </summary>
      /// <value>The mask string, which is empty by default.</value>
      public string Mask
      {
         get
         {
            // Just return the private field.
            return mask_;
         }

         set
         {
            // This only stores the value. An editing control already open keeps its mask until the
            // next InitializeEditingControl or ApplyCellStyleToEditingControl.
            mask_ = value;
         }
      }

      /// <summary>
      /// Clone an existing data grid view masked text box cell object, copying our mask.
      /// </summary>
      /// <remarks>
      /// Just clone the cell; the caller will set the template.
      /// </remarks>
      /// <returns>
      /// A DataGridViewMaskedTextBoxCell is cloned as an object reference.
      /// </returns>
      public override object Clone()
      {
         // Get a clone of the proper cell type
         DataGridViewMaskedTextBoxCell cell =
            base.Clone() as DataGridViewMaskedTextBoxCell;

         // Copy the mask
         cell.Mask = Mask;

         // The grid creates row cells by cloning the column's template. Copying the mask above is
         // what makes every new row edit with the column's mask.
         return cell;
      }

      /// <summary>
      /// Called when a cell is detached from its containing grid. If the grid is
      /// losing its associated editing control we clear the undo history similar
      /// to what used to happen in OnEnter() but which isn't guaranteed to fire.
      /// </summary>
      public override void DetachEditingControl()
      {
         DataGridView dataGridViewLocal = this.DataGridView;
         // Detaching is only valid while the grid has an editing control; otherwise this throws
         // InvalidOperationException.
         if (dataGridViewLocal == null || dataGridViewLocal.EditingControl == null)
         {
            throw new InvalidOperationException();
         }
         // Editing controls that are not a MaskedTextBox skip the undo clearing and go straight to
         // the base detach.
         MaskedTextBox tbLocal = dataGridViewLocal.EditingControl as MaskedTextBox;
         if (tbLocal != null)
         {
            // The grid may reuse this control for the next cell of this type. Clearing undo keeps
            // that edit from undoing back into this cell's text.
            tbLocal.ClearUndo();
         }
         base.DetachEditingControl();
      }
   }
}
