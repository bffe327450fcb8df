/*
 * Builds a form with a checked list of the given strings and OK and Cancel buttons; once it
 * closes, Values gives the items the user checked, in list order.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace Utils.Dialog
{
    /// <summary>
    /// Asks which items of a list to take: the checked ones are the Values.
    /// </summary>
    public class AskItemList : Form
    {
        private CheckedListBox items_ = new CheckedListBox();

        public AskItemList(string[] items)
        {
            Text = "Select";
            ClientSize = new Size(360, 400);
            items_.SetBounds(10, 10, 340, 340);
            // Without this, the first click on a row only selects it and a second click is needed
            // to tick the box.
            items_.CheckOnClick = true;
            items_.Items.AddRange(items);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            ok.SetBounds(190, 360, 75, 28);
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(275, 360, 75, 28);
            // Enter and Esc close the form through the buttons' DialogResult.
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[] { items_, ok, cancel });
        }

        /// <summary>
        /// The list box's live collection, read at the moment it is used.
        /// </summary>
        public IEnumerable Values { get { return items_.CheckedItems; } }
    }
}
