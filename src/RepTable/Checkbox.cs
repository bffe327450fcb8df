/*
 * Draws a check box: a square outline sized by the element's style, with a bold "V" inside when
 * checked. GetSize gives the square's side, and the table code uses it to size rows and columns.
 * Print places the square inside its parent cell.
 */
using System.Drawing;

namespace RepTable
{
    public class Checkbox : Element
    {
        /// <summary>
        /// Backing field for Checked; Print reads it to decide whether to draw the mark.
        /// </summary>
        private bool checked_ = false;

        public Checkbox(bool check, string style)
            : base(style)
        {
            checked_ = check;
        }

        public bool Checked
        {
            get
            {
                return checked_;
            }
            set
            {
                checked_ = value;
            }
        }
        /// <summary>
        /// The square's side is the height of a bold "V" in this element's font, so the box grows
        /// with font size. The bold style is applied to a copy, so style_ itself is left unchanged.
        /// </summary>
        public float GetSize(Graphics g)
        {
            Style style = new Style(style_);
            style.ApplyStyle("fontStyle:bold");
            float h;
            using (Font f = style.Font)
                h = GraphicsText.MeasureString(g, "V", f).Height;
            return h;
        }
        /// <summary>
        /// Returns false and draws nothing without a parent cell. It does not write to rf, so a
        /// caller that passes an empty rectangle gets it back empty.
        /// </summary>
        public override bool Print(Graphics g, ref RectangleF rf)
        {
            if (parent_ != null)
            {
                Style style = new Style(style_);
                style.ApplyStyle("fontStyle:bold");
                float w = GetSize(g);
                RectangleF prect = parent_.Rectangle;
                // Default placement is the cell's top-left corner plus Location. The Center and
                // Far cases below replace it and use only Location.X as an offset, pinning the box
                // to the cell top.
                RectangleF rect = new RectangleF(prect.X + Location.X, prect.Y + Location.Y, w, w);
                StringAlignment align;
                using (StringFormat sf = style_.Format)
                    align = sf.Alignment;
                if (align == StringAlignment.Center)
                {
                    rect = new RectangleF(prect.X + prect.Width / 2 - w / 2 + Location.X, prect.Y, w, w);
                }
                if (align == StringAlignment.Far)
                {
                    rect = new RectangleF(prect.Right - w - Location.X, prect.Y, w, w);
                }
                if (checked_)
                {
                    using (Font f = style.Font)
                    using (StringFormat sf = style.Format)
                        GraphicsText.DrawString(g, "V", f, Brushes.Black, rect, sf);
                }
                // The outline is always drawn, so an unchecked box still shows as an empty square.
                using (Pen p = new Pen(Brushes.Black, 0.01F))
                    g.DrawRectangle(p, rect.X, rect.Y, rect.Width, rect.Height);
                return true;
            }
            return false;
        }
       
    }
}
