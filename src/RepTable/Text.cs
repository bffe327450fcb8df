/*
 * Holds and draws one cell's string. It measures the string on one line, wrapped to a width, or
 * cut at a break character to fit a width. Table uses these sizes to size its rows and columns,
 * and Print fills the parent cell's rectangle with the text.
 */
using System;
using System.Drawing;

namespace RepTable
{
    public class Text : Element
    {
        /// <summary>
        /// Keeps the longest prefix that ends before a break character and fits in width, and
        /// returns the rest, which starts with that break character. For "alpha beta gamma", if
        /// "alpha beta" fits and the whole does not, the text becomes "alpha beta" and " gamma" is
        /// returned. If even the first word is too wide, the text becomes "" and all of it is
        /// returned.
        /// </summary>
        public string Trim(float width, Graphics g)
        {
            string rest = "";
            PointF rf = new PointF();
            StringFormat sf = new StringFormat();
            SizeF size = GraphicsText.MeasureString(g, text_, style_.Font, rf, sf);
            // Text that fits, or empty text, is left as it is, and the empty remainder tells the
            // caller there is nothing left over.
            if (size.Width < width || text_.Length == 0)
            {
                sf.Dispose();
                return "";
            }
            int index = 0;
            string text = "";

            size = GraphicsText.MeasureString(g, text_.Substring(0, index), style_.Font, rf, sf);
            while (size.Width < width)
            {
                text = text_.Substring(0, index);
                index = text_.IndexOfAny(new char[] { ' ', '\n', ';', ',', ':' }, index + 1);
                // When IndexOfAny finds no further break it gives -1. This sets the end to the
                // whole string, which was already found too wide, so the loop ends.
                if (index <= 0)
                    index = text_.Length;
                string str = text_.Substring(0, index);
                size = GraphicsText.MeasureString(g, str, style_.Font, rf, sf);
            }
            rest = text_.Substring(text.Length);
            text_ = text;
            sf.Dispose();
            return rest;
        }
        /// <summary>
        /// Measures with a point origin, which means no wrapping, using a style parsed from the
        /// given string instead of an element's style.
        /// </summary>
        public static SizeF OneLineSize(Graphics g, string text, string style)
        {
            Style style_ = new Style(style);
            using (StringFormat sf = new StringFormat())
                return GraphicsText.MeasureString(g, text, style_.Font, new PointF(), sf);
        }
        public SizeF OneLineSize(Graphics g)
        {
            using (StringFormat sf = new StringFormat())
                return GraphicsText.MeasureString(g, text_, style_.Font, new PointF(), sf);
        }
        /// <summary>
        /// The text wraps at size.Width, so the height returned grows with the number of wrapped
        /// lines.
        /// </summary>
        public SizeF LineSize(Graphics g, SizeF size)
        {
            using (StringFormat sf = new StringFormat())
                return GraphicsText.MeasureString(g, text_, style_.Font, size, sf);
        }
        private string text_ = "";
        public Text(string text, string style)
            : base(style)
        {
            text_ = text;
        }
        public Text(string text)
        {
            text_ = text;
        }
        public string Value
        {
            get
            {
                return text_;
            }
            set
            {
                text_ = value;
            }
        }
        /// <summary>
        /// Returns false and draws nothing without a parent cell. Otherwise it fills rf with the
        /// cell's rectangle, which Table.Print uses to grow its bounds.
        /// </summary>
        public override bool Print(Graphics g, ref RectangleF rf)
        {
            if (parent_ != null)
            {
                RectangleF rect = parent_.Rectangle;
                // White and black are treated as defaults: no fill is drawn on a white background,
                // and the stock black brush is used for black text.
                if (style_.CellBackColor != Color.White)
                {
                    using (Brush back = new SolidBrush(style_.CellBackColor))
                        g.FillRectangle(back, rect);
                }
                Brush b = Brushes.Black;
                if (style_.CellForeColor != Color.Black)
                {
                    b = new SolidBrush(style_.CellForeColor);
                }
                GraphicsText.DrawString(g, text_, style_.Font, b, rect, style_.Format);
                // Only a brush created here is disposed; the shared Brushes.Black must stay open.
                if (b != Brushes.Black)
                    b.Dispose();
                rf = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);
                return true;
            }
            return false;
        }
    }
}
