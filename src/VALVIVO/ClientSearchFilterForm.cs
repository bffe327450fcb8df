/*
 * Edits the enrollment month of a client search filter in place. The combo's index is the filter
 * value itself: index 0 is "Any month" and index n is the nth entry of DTime.Months. The filter
 * changes only when OK is clicked.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace VALVIVO
{
    /// <summary>
    /// Edits a client search filter: the month the clients were enrolled in (or any).
    /// </summary>
    public class ClientSearchFilterForm : Form
    {
        private Client.SearchFilter filter_;
        private ComboBox month_ = new ComboBox();

        public ClientSearchFilterForm(Client.SearchFilter filter)
        {
            filter_ = filter;
            Text = "Search filter";
            ClientSize = new Size(300, 90);
            Controls.Add(new Label { Text = "Enrolled in", Left = 10, Top = 13, Width = 80 });
            month_.SetBounds(95, 10, 195, 24);
            month_.DropDownStyle = ComboBoxStyle.DropDownList;
            month_.Items.Add("Any month");
            month_.Items.AddRange(DTime.Months.ToArray());
            // EnrollInMonth must lie between 0 and the number of months, or setting SelectedIndex
            // throws ArgumentOutOfRangeException.
            month_.SelectedIndex = filter.EnrollInMonth;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(130, 50, 75, 28);
            // For example, picking the third month stores 3. Cancel never reaches this handler, so
            // the caller's filter keeps its old value.
            ok.Click += (s, e) => filter_.EnrollInMonth = month_.SelectedIndex;
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(215, 50, 75, 28);
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { month_, ok, cancel });
        }
    }
}
