using System;
using System.Windows.Forms;

namespace UI
{
   /// <summary>
   /// Extends the DataGridViewColumn class adding support for masking by assigning
   /// or providing a DataGridViewMaskedTextBoxCell cell template.
   /// </summary>
   public class DataGridViewMaskedTextBoxColumn : DataGridViewColumn
   {
      /// <summary>
      /// Default constructor.
      /// </summary>
      public DataGridViewMaskedTextBoxColumn()
         : base(new DataGridViewMaskedTextBoxCell())
      {
      }

      /// <summary>
      /// Gets or sets the cell template.
      /// </summary>
      /// <remarks>
      /// Just override the base class member and make sure that when its set that it is
      /// a supported cell type. All of the rest is handled in the DataGridViewMaskedTextBoxCell
      /// class.
      /// </remarks>
      /// <exception cref="System.InvalidCastException"> if attempt is made to assign a
      /// cell template that isn't a DataGridViewMaskedTextBoxCell.
      /// </exception>
      public override DataGridViewCell CellTemplate
      {
         get
         {
            return base.CellTemplate;
         }

         set
         {
            // A null template is allowed and passed to the base; any other type is rejected.
            if (value != null &&
               !typeof(DataGridViewMaskedTextBoxCell).IsAssignableFrom(value.GetType()))
            {
               throw new InvalidCastException("Must be a DataGridViewMaskedTextBoxCell");
            }
            base.CellTemplate = value;
         }
      }

      /// <summary>
      /// Copy the properties to the given new DataGridViewMaskedTextBoxCell instance.
      /// </summary>
      /// <returns>
      /// An object reference of cloned type object.
      /// </returns>
      public override Object Clone()
      {
         DataGridViewMaskedTextBoxColumn column =
            (DataGridViewMaskedTextBoxColumn)base.Clone();
         column.Mask = Mask;
         // The new column gets its own copy of this template, which carries the mask through the
         // cell's Clone. Later mask changes on either column then stay separate.
         column.CellTemplate = (DataGridViewCell)MaskedTextCellTemplate.Clone();
         return column;
      }

      /// <summary>
      /// Provides easy access to cell template as the actual type it is.
      /// </summary>
      private DataGridViewMaskedTextBoxCell MaskedTextCellTemplate
      {
         get
         {
            // The setter admits only this type or null, so this cast cannot fail. Callers must
            // handle null.
            return (DataGridViewMaskedTextBoxCell)this.CellTemplate;
         }
      }

      #region mask and validation settings summary properties

      /// <summary>
      /// Property summary for DataGridViewMaskedTextBoxCell.Mask.
      /// </summary>
      public string Mask
      {
         get
         {
            // Defer to the cell template
            if (MaskedTextCellTemplate == null)
            {
               // The setter reads this getter first, so setting a mask without a template throws
               // here too.
               throw new InvalidOperationException("DataGridViewColumn: CellTemplate required");
            }
            return MaskedTextCellTemplate.Mask;
         }

         set
         {
            // Equal values return early, which avoids walking every row.
            if (Mask != value)
            {
               // First store the value in our cell template
               MaskedTextCellTemplate.Mask = value;

               // Now update any cells already created to share this value.
               if (DataGridView != null)
               {
                  // When the column is not in a grid yet, only the template changes; cells created
                  // later are cloned from it.
                  DataGridViewRowCollection rows = DataGridView.Rows;
                  int countLocal = rows.Count;
                  for (int i = 0; i < countLocal; ++i)
                  {
                     // SharedRow avoids unsharing rows. A cell of a shared row is shared, so one
                     // assignment covers every row sharing it.
                     DataGridViewMaskedTextBoxCell cell =
                        rows.SharedRow(i).Cells[Index]
                        as DataGridViewMaskedTextBoxCell;
                     // Cells of any other type in this column are left as they are.
                     if (cell != null)
                     {
                        cell.Mask = value;
                     }
                  }
               }
            }
         }
      }

      #endregion mask and validation settings summary properties
   }
}
