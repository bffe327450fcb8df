using System;
using System.Windows.Forms;
using System.Drawing;

namespace UI
{
   /// <summary>
   /// This control extends the MaskedTextBox control to support the
   /// IDataGridViewEditingControl interface so that it can be used to host an
   /// editing control for our DataGridView DataGridViewMaskedTextBoxCell.
   /// </summary>
   public class DataGridViewMaskedTextBoxControl : MaskedTextBox, IDataGridViewEditingControl
   {
      private DataGridView dataGridView;
      private int rowIndex;
      /// <summary>
      /// This becomes true on every text change, including programmatic ones. Only the grid clears
      /// it, through EditingControlValueChanged.
      /// </summary>
      private bool valueChanged = false;

      /// <summary>
      /// Default Constructor.
      /// </summary>
      public DataGridViewMaskedTextBoxControl()
         : base()
      {
      }

      /// <summary>
      /// Implements the EditingControlFormattedValue property of interface
      /// IDataGridViewEditingControl, which on DataGridView controls calls
      /// for us to set or get the text of the control, which is the value
      /// shown to the user.
      /// </summary>
      /// <value>
      /// The default is the empty string - "".
      /// </value>
      public object EditingControlFormattedValue
      {
         get
         {
            // Just use the existing read/write Text property.
            return this.Text;
         }

         set
         {
            // Non-string values such as null or DBNull are ignored, and the current text is kept.
            if (value is String)
            {
               this.Text = (string)value;
            }
         }
      }

      /// <summary>
      /// Implements the GetEditingControlFormattedValue method of
      /// interface IDataGridViewEditingControl. Just cheat and return the
      /// EditingControlFormattedValue.
      /// </summary>
      /// <param name="context">
      /// A bitwise combination of DataGridViewDataErrorContexts values that
      /// specifies the context in which the data is needed. Because the
      /// control uses a different data format than our cell, we ignore this,
      /// since either way we're giving the user a string representation.
      /// </param>
      /// <returns>
      /// An object typed as type Object and holding a string.
      /// </returns>
      public object GetEditingControlFormattedValue(
         DataGridViewDataErrorContexts context)
      {
         // The context is ignored. The value is always Text as MaskedTextBox returns it under its
         // TextMaskFormat, so it may include literals.
         return EditingControlFormattedValue;
      }

      /// <summary>
      /// Implements the ApplyCellStyleToEditingControl method of
      /// interface IDataGridViewEditingControl by just picking out
      /// whatever style inheritance was chosen by the containing
      /// grid and applying that style to this control.
      /// </summary>
      /// <remarks>
      /// We don't have any style properties of our own except
      /// those inherited from the containing generic MaskedTextBox control,
      /// so the only properties we need to worry about are the usual suspects:
      /// font, colors, etc.
      /// </remarks>
      /// <param name="dataGridViewCellStyle">
      /// The DataGridViewCellStyle to use for the editing control.
      /// </param>
      public void ApplyCellStyleToEditingControl(
         DataGridViewCellStyle dataGridViewCellStyle)
      {
         // Set the font, foreground color, and background color for the control.
         // We don't handle the other possible style elements, such as
         // dataGridViewCellStyle.Padding, although they don't seem to cause any harm.
         this.Font = dataGridViewCellStyle.Font;
         this.ForeColor = dataGridViewCellStyle.ForeColor;
         this.BackColor = dataGridViewCellStyle.BackColor;

         // Copy the desired cell configurations from our cell
         DataGridViewMaskedTextBoxCell cell =
            dataGridView.CurrentCell as DataGridViewMaskedTextBoxCell;
         // This relies on the grid having set EditingControlDataGridView before it applies styles.
         if (cell != null && Mask != cell.Mask) // Mono clears the text on every Mask set
         {
            Mask = cell.Mask;
         }
      }

      /// <summary>
      /// Implements the EditingControlRowIndex property of interface
      /// IDataGridViewEditingControl.
      /// </summary>
      public int EditingControlRowIndex
      {
         get
         {
            return rowIndex;
         }
         set
         {
            rowIndex = value;
         }
      }

      /// <summary>
      /// Implements the EditingControlWantsInputKey method of interface
      /// IDataGridViewEditingControl. This method is called for each
      /// editable control key pressed. We tell our containing grid that
      /// we want the left and right arrow keys, Home, and End because we want the cursor to
      /// move inside the control rather than moving between cells in the
      /// containing grid.
      /// </summary>
      /// <param name="key">
      /// A Keys that represent the key that was pressed.
      /// </param>
      /// <param name="dataGridViewWantsInputKey">
      /// A Boolean indicating whether the containing DataGridView wants to process the key.
      /// </param>
      /// <returns>
      /// true if the specified key is a regular input key that should be handled
      /// by the editing control; otherwise, false.
      /// </returns>
      public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
      {
         // Determine whether we want the key for the control or the grid.
         switch (key & Keys.KeyCode)
         {
            // Masking Keys.KeyCode drops modifiers, so Shift+Left and Ctrl+End are kept by the
            // control as well.
            case Keys.End:
            case Keys.Home:
            case Keys.Left:
            case Keys.Right:
               // Only horizontal caret movement stays in the control, so it can move between mask
               // positions.
               return true;
            // Up, Down, Tab, Enter and every other key go to the grid, whatever
            // dataGridViewWantsInputKey says.
            default:
               return false;
         }
      }

      /// <summary>
      /// Implements the PrepareEditingControlForEdit method.
      /// </summary>
      /// <remarks>
      /// The only initial selection logic we support right now is
      /// select all or null selection. Theoretically we could pass
      /// a "selection location" hint in the dataGridViewCellStyle or some
      /// other sort of PerCellProperty hint. The user could then bypass
      /// the base class implementation if they were doing custom selection
      /// logic, or we could get more elaborate ourselves.
      /// </remarks>
      /// <param name="selectAll">
      /// true to select all of the cell's content; otherwise, false.
      /// </param>
      public void PrepareEditingControlForEdit(bool selectAll)
      {
         if (selectAll)
            this.SelectAll();
         else
         {
            // Nothing is selected.
            this.SelectionStart = 0;
            // With no selection, the caret sits at the start of the mask.
            this.SelectionLength = 0;
         }
      }

      /// <summary>
      /// Implements the RepositionEditingControlOnValueChange property of
      /// interface IDataGridViewEditingControl. Always returns false.
      /// </summary>
      /// <remarks>
      /// Our editing control uses the same position and size independent
      /// of what is in the cell. We don't need to reposition it.
      /// </remarks>
      public bool RepositionEditingControlOnValueChange
      {
         get
         {
            return false;
         }
      }

      /// <summary>
      /// Implements the EditingControlDataGridView property of interface
      /// IDataGridViewEditingControl.
      /// </summary>
      /// <remarks>
      /// Note that this is implemented with a private variable but a
      /// publicly visible property, rather than through inheritance
      /// of some type. For many other controls to work, the private
      /// field is just needed to store this property data. Eventually
      /// something has to inherit from control to get the core set
      /// of methods needed to implement a Windows control.
      /// </remarks>
      public DataGridView EditingControlDataGridView
      {
         get
         {
            return dataGridView;
         }
         set
         {
            // The grid sets this while hosting the control. ApplyCellStyleToEditingControl and
            // OnTextChanged read it.
            dataGridView = value;
         }
      }

      /// <summary>
      /// Implements the EditingControlValueChanged property of
      /// interface IDataGridViewEditingControl.
      /// </summary>
      public bool EditingControlValueChanged
      {
         get
         {
            return valueChanged;
         }
         set
         {
            valueChanged = value;
         }
      }

      /// <summary>
      /// Implements the EditingPanelCursor property of interface
      /// IDataGridViewEditingControl.
      /// </summary>
      public Cursor EditingPanelCursor
      {
         get
         {
            // The base cursor is returned, so the editing panel shows the same cursor as the text
            // box.
            return base.Cursor;
         }
      }

      /// <summary>
      /// Override the ontextchanged function to mark the current cell as edited.
      /// </summary>
      /// <remarks>
      /// Notify the DATAGRIDVIEW that the contents of the cell have changed.
      /// </remarks>
      /// <param name="e">
      /// The EventArgs that contains the event data.
      /// </param>
      protected override void OnTextChanged(EventArgs e)
      {
         // TextChanged subscribers run first; the grid is notified afterwards.
         base.OnTextChanged(e);

         // Let the DataGridView know about the value change
         EditingControlValueChanged = true;
         // Text set while the control is not hosted by a grid only raises the flag.
         if (EditingControlDataGridView != null)
         {
            // Programmatic sets also reach this point, such as the text set in
            // InitializeEditingControl or a mask change. The cell is then marked dirty even
            // without user input.
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
         }
      }
   }
}
