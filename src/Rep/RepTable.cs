/*
 * Builds and prints a grid of cells onto a GDI+ Graphics surface, where a table is itself a cell
 * and can nest inside another table. Styles are semicolon-separated key:value strings kept per
 * cell, per row, per column and per table, and a cell's effective style merges them, with the
 * cell's own values winning. A cell registers with its parent table when constructed, under its
 * row and column, and the parent grows its dimensions to fit. Printing a root table first computes
 * column widths from the available width and each cell's minimum width, then row heights from text
 * measured at those widths, and then has every cell draw itself at offsets summed from the
 * preceding columns and rows.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using System.Globalization;

namespace Rep
{
    /// <summary>
    /// Contains the style attributes of a table cell.
    /// </summary>
    public class Style
    {
        /// <summary>
        /// Layout code here only ever tests for Fixed; Auto and Maximum both take the non-fixed
        /// branch.
        /// </summary>
        public enum SizePolicy { Fixed, Auto, Maximum };

        /// <summary>
        /// When Fixed, the size will be the one specified.
        /// </summary>
        public SizePolicy WidthPolicy
        {
            get { return ParseSizePolicy("wpolicy"); }
            set { SetSizePolicy("wpolicy", value); }
        }

        public SizePolicy HeightPolicy
        {
            get { return ParseSizePolicy("hpolicy"); }
            set { SetSizePolicy("hpolicy", value); }
        }

        /// <summary>
        /// Maps the stored text back to a policy. A missing key, or any value other than "auto",
        /// "max" or "fixed" (matched case-sensitively), yields Auto.
        /// </summary>
        private SizePolicy ParseSizePolicy(string key) {
            SizePolicy sp = SizePolicy.Auto;
            
            if (values_.ContainsKey(key)) {
                switch (values_[key]) {
                    case "auto": sp = SizePolicy.Auto; break;
                    case "max": sp = SizePolicy.Maximum; break;
                    case "fixed": sp = SizePolicy.Fixed; break;
                }
            }

            return sp;
        }

        /// <summary>
        /// Writes through ApplyStyle as a "key:value" string, so it overwrites any earlier value
        /// for the key exactly as parsing a style string would; for example, Fixed on "wpolicy"
        /// stores "wpolicy:fixed".
        /// </summary>
        private void SetSizePolicy(string key, SizePolicy value)
        {
            string str = "";
            switch (value)
            {
                case SizePolicy.Auto: str = "auto"; break;
                case SizePolicy.Fixed: str = "fixed"; break;
                case SizePolicy.Maximum: str = "max"; break;
            }

            ApplyStyle(string.Format("{0}:{1}", key, str));
        }

        /// <summary>
        /// Size and Location are plain fields outside values_, so the Style(Style) constructor and
        /// ApplyStyle(Style) do not carry them over. Layout reads them only from a cell's own Style
        /// or a column's Style object.
        /// </summary>
        public SizeF Size = new SizeF(0F, 0F);
        public PointF Location = new PointF(0F, 0F);
        
        /// <summary>
        /// Every style key and value is held as text. ApplyStyle(string) overwrites existing keys,
        /// while ApplyStyle(Style) only fills keys that are still absent.
        /// </summary>
        private Dictionary<string, string> values_ = 
            new Dictionary<string, string>();

        public Style()
        {
        }

        public Style(string style)
        {
            ApplyStyle(style);
        }

        /// <summary>
        /// values_ starts empty here, so every key of the source is copied; Size and Location keep
        /// their zero defaults.
        /// </summary>
        public Style(Style style)
        {
            ApplyStyle(style);
        }

        /// <summary>
        /// Parses "key:value;key:value". Empty segments are dropped, segments without a colon are
        /// ignored, and keys and values are trimmed. Only the text between the first and second
        /// colon is kept, so "a:b:c" stores "b" under "a". Null or empty input changes nothing.
        /// </summary>
        public void ApplyStyle(string style)
        {
            if (style != null && style.Length > 0)
            {
                string[] parts = style.Split(new char[] { ';' }, 
                    StringSplitOptions.RemoveEmptyEntries);

                foreach (string pair in parts)
                {
                    string[] kv = pair.Split(':');

                    if (kv.Length > 1)
                    {
                        values_[kv[0].Trim()] = kv[1].Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Merges so that existing keys win: a key is copied only if this style lacks it.
        /// Cell.RealStyle depends on this by applying more general styles after the cell's own.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            foreach (string itk in style.values_.Keys)
            {
                if (!values_.ContainsKey(itk))
                {
                    values_[itk] = style.values_[itk];
                }
            }
        }

        public StringFormat Format
        {
            get
            {
                // A new StringFormat is built on each read. Only the horizontal alignment is set
                // from "align"; a missing or unrecognised value leaves the default.
                StringFormat format = new StringFormat();

                if (values_.ContainsKey("align"))
                {
                    switch (values_["align"])
                    {
                        case "center": format.Alignment = StringAlignment.Center; break;
                        case "far": format.Alignment = StringAlignment.Far; break;
                        case "near": format.Alignment = StringAlignment.Near; break;
                    }
                }

                return format;
            }
        }

        public FontStyle FontStyle
        {
            get
            {
                FontStyle result = FontStyle.Regular;

                if (values_.ContainsKey("fontStyle"))
                {
                    // Matching is case-insensitive, but only a single "bold" or "italic" is
                    // recognised; any other value gives Regular.
                    switch (values_["fontStyle"].ToLower())
                    {
                        case "bold": result = FontStyle.Bold; break;
                        case "italic": result = FontStyle.Italic; break;
                    }
                }

                return result;
            }
        }

        public string FontFamilyName
        {
            get
            {
                string result = "Tahoma";

                if (values_.ContainsKey("fontFamily"))
                {
                    result = values_["fontFamily"];
                }

                return result;
            }
        }

        public float FontSize
        {
            get
            {
                float result = 10F;

                if (values_.ContainsKey("fontSize"))
                {
                    // Parsed with the invariant culture, so "8.5" reads as 8.5 whatever the
                    // machine locale; non-numeric text makes Convert.ToSingle throw
                    // FormatException.
                    result = Convert.ToSingle(values_["fontSize"], CultureInfo.InvariantCulture);
                }

                return result;
            }
        }

        public Font Font
        {
            get
            {
                // A new Font object is created on every read.
                return new Font(FontFamilyName, FontSize, FontStyle);
            }
        }
    }

    /// <summary>
    /// Base for anything placed in a table grid. It holds position, spans and its own style, and it
    /// locates itself by adding the parent's offset and the sizes of the preceding columns and
    /// rows. Subclasses supply measuring and drawing.
    /// </summary>
    public abstract class Cell
    {
        private Style style_ = new Style();
        protected Table parent_ = null;
        private int row_ = -1;
        private int col_ = -1;
        private int colspan_ = 1;
        private int rowspan_ = 1;

        /// <summary>
        /// Registers with t at once. The table stores the cell under "row,col", replacing any cell
        /// already at that position, and enlarges its row and column counts. A null t throws here.
        /// </summary>
        public Cell(Table t, int row, int col)
        {
            row_ = row;
            col_ = col;

            parent_ = t;
            parent_.Add(this);
        }

        /// <summary>
        /// Used for a root table: there is no parent, so its position comes only from its own
        /// Style.Location.
        /// </summary>
        public Cell()
        {
            row_ = 0;
            col_ = 0;
        }

        public int Row
        {
            get { return row_; }
        }
        
        public int Column
        {
            get { return col_; }
        }

        /// <summary>
        /// Values below 1 are ignored. A span that reaches past the parent's last row raises the
        /// parent's row count; for example, a cell at row 2 given span 3 makes RowCount at least 5.
        /// Shrinking a span never lowers the count.
        /// </summary>
        public int RowSpan
        {
            get { return rowspan_; }
            set {
                if (value < 1) return;
                rowspan_ = value;

                if (parent_ != null && parent_.RowCount < row_ + rowspan_)
                    parent_.SetRowCount(row_ + rowspan_);
            }
        }
        /// <summary>
        /// Same rules as RowSpan, applied to the parent's column count.
        /// </summary>
        public int ColumnSpan
        {
            get { return colspan_; }
            set
            {
                if (value < 1) return;
                colspan_ = value;

                if (parent_ != null && parent_.ColumnCount < col_ + colspan_)
                    parent_.SetColumnCount(col_ + colspan_);
            }
        }

        /// <summary>
        /// Returns this cell style.
        /// </summary>
        public Style Style
        {
            get
            {
                return style_;
            }
        }

        /// <summary>
        /// Returns the real and calculated styles for this cell.
        /// </summary>
        public Style RealStyle
        {
            // Starts from a copy of the cell's own values, then fills missing keys in this order:
            // row style, column style, the parent's default column style, and finally the parent
            // table's own merged style. The first source that sets a key wins, and the recursion
            // climbs to the root table. RowStyle and ColumnStyle create their entries in the
            // parent on first use.
            get
            {
                Style rs = new Style(style_);

                if (parent_ != null)
                {
                    rs.ApplyStyle(parent_.RowStyle(row_));
                    rs.ApplyStyle(parent_.ColumnStyle(col_));
                    rs.ApplyStyle(parent_.DefaultColumnStyle);
                    rs.ApplyStyle(parent_.RealStyle);
                }

                return rs;
            }
        }

        public Font Font
        {
            get
            {
                // Uses the merged style, so a font size set on a row or column applies unless the
                // cell sets its own.
                return RealStyle.Font;
            }
        }

        /// <summary>
        /// Absolute x is the cell's Location.X plus the parent's absolute left plus the width of
        /// every column before this one. For example, column 2 of a parent at left 1.0 with column
        /// widths 1.5 and 2.0 starts at 4.5. The parent's CalculateWidth must have run first.
        /// </summary>
        protected float RealLeft(Graphics g)
        {
            float left = this.Style.Location.X;

            if (parent_ != null)
            {
                left += parent_.RealLeft(g);

                for (int i = 0; i < Column; ++i)
                    left += parent_.ColumnWidth(i);
            }

            return left;
        }

        /// <summary>
        /// Same as RealLeft but vertical, summing the parent's row heights, which come from the
        /// parent's CalculateHeight.
        /// </summary>
        protected float RealTop(Graphics g)
        {
            float top = this.Style.Location.Y;

            if (parent_ != null)
            {
                top += parent_.RealTop(g);

                for (int i = 0; i < Row; ++i)
                    top += parent_.RowHeight(i);
            }

            return top;
        }

        public abstract void Print(Graphics g);

        public abstract float MinimumWidth(Graphics g);

        /// <summary>
        /// Returns the maximum width this cell can reach. Normally
        /// equal to the length of the text.
        /// </summary>
        public abstract float MaximumWidth(Graphics g);

        public abstract float RealWidth(Graphics g);

        /// <summary>
        /// The width is passed in because wrapped text gets taller as it gets narrower.
        /// </summary>
        public abstract float RealHeight(Graphics g, float w);

        /// <summary>
        /// Bounding box in absolute coordinates, with the height measured at the cell's real width.
        /// </summary>
        RectangleF Rectangle(Graphics g)
        {
            return new RectangleF(RealLeft(g), RealTop(g), RealWidth(g),
                RealHeight(g, RealWidth(g)));
        }
    }

    public class Text : Cell
    {
        string text_ = "";

        public Text(string text, Table t, int row, int col)
            : base(t, row, col)
        {
            text_ = text;
        }

        /// <summary>
        /// Only a fixed-width text cell claims a minimum, namely its Size.Width. Otherwise the
        /// minimum is 0, so text never forces a column wider during layout and wraps instead.
        /// </summary>
        public override float MinimumWidth(Graphics g)
        {
            float width = 0F;

            if (this.Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                width = this.Style.Size.Width;
            }

            return width;
        }

        /// <summary>
        /// The larger of the fixed width, if any, and the single-line width of the text in the
        /// merged font.
        /// </summary>
        public override float MaximumWidth(Graphics g)
        {
            float width = 0F;

            if (this.Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                width = this.Style.Size.Width;
            }

            float tw = g.MeasureString(text_, Font).Width;
            if (tw > width) width = tw;
            
            return width;
        }

        public override void Print(Graphics g)
        {
            float width = RealWidth(g);
            // Height is measured at the real width so that the wrapping matches the rectangle the
            // text is drawn into.
            float height = RealHeight(g, width);

            float left = RealLeft(g);
            float top = RealTop(g);

            RectangleF rect = new RectangleF(left, top, width, height);

            g.DrawString(text_, Font, Brushes.Black, rect, RealStyle.Format);
        }

        /// <summary>
        /// A fixed cell uses its Size.Width; otherwise it sums the parent's computed widths across
        /// its column span, which needs a parent whose widths are already calculated.
        /// </summary>
        public override float RealWidth(Graphics g)
        {
            float w = 0F;
            Style st = this.Style;

            if (st.WidthPolicy == Style.SizePolicy.Fixed)
            {
                w = st.Size.Width;
            }
            else
            {
                for (int i = Column; i < Column + ColumnSpan; ++i)
                    w += parent_.ColumnWidth(i);
            }

            return w;
        }

        public override float RealHeight(Graphics g, float w)
        {
            // Measures the text wrapped to width w inside a layout area 100 units tall.
            float h = g.MeasureString(text_, Font, new SizeF(w, 100)).Height;
            return h;
        }
    }

    /// <summary>
    /// A square box whose side is the line height of "v" in the cell's merged font. All four size
    /// methods return that side, so the box ignores column widths.
    /// </summary>
    public class CheckBox : Cell
    {
        bool val_ = false;

        public CheckBox(bool v, Table t, int row, int col)
            : base(t, row, col)
        {
            val_ = v;

            // These defaults are applied first; Table.Add applies the caller's style string
            // afterwards, and that string can overwrite them.
            this.Style.ApplyStyle("fontStyle:bold;align:center");
        }

        public override float MinimumWidth(Graphics g)
        {
            return GetSize(g);
        }

        public override float MaximumWidth(Graphics g)
        {
            return GetSize(g);
        }

        public override float RealWidth(Graphics g)
        {
            return GetSize(g);
        }

        public override float RealHeight(Graphics g, float w)
        {
            return GetSize(g);
        }

        private float GetSize(Graphics g)
        {
            float w = 0F;
            Style st = this.Style;
            string nv = "v";

            w = g.MeasureString(nv, Font).Height;

            return w;
        }

        /// <summary>
        /// Draws the square outline with a thin pen and draws the "v" mark only when the value is
        /// true. The mark is aligned by the cell's own Format, so row or column alignments do not
        /// affect it.
        /// </summary>
        public override void Print(Graphics g)
        {
            float width = RealWidth(g);
            float height = RealHeight(g, width);

            float left = RealLeft(g);
            float top = RealTop(g);

            RectangleF rect = new RectangleF(left, top, width, height);

            using (Pen pen = new Pen(Brushes.Black, 0.01F))
                g.DrawRectangle(pen, left, top, width, height);

            if (val_)
            {
                g.DrawString("v", Font, Brushes.Black, rect, this.Style.Format);
            }
        }
    }

    /// <summary>
    /// A cell that holds other cells keyed by "row,col", with per-row and per-column styles and
    /// computed column widths and row heights. CalculateWidth fills the widths and then calls
    /// CalculateHeight. ColumnWidth and RowHeight index into those lists, so they can only be used
    /// after a calculation.
    /// </summary>
    public class Table : Cell
    {
        /// <summary>
        /// After CalculateWidth this has one entry per column; rowHeight_ gets one entry per row
        /// from CalculateHeight.
        /// </summary>
        private List<float> columnsWidth_ = new List<float>();
        private List<float> rowHeight_ = new List<float>();

        private float colSpace = 0.02F;
        private float rowSpace = 0.02F;
        /// <summary>
        /// Holds one cell per starting position. Positions covered only by a span are not stored,
        /// so Cell(row, col) finds a spanning cell only at its top-left position.
        /// </summary>
        private Dictionary<string, Cell> cells_ = 
            new Dictionary<string, Cell>();
		private Dictionary<int, Style> rowStyles = new Dictionary<int, Style>();
		private Dictionary<int, Style> colStyles = new Dictionary<int, Style>();

		private Style defaultRowStyle_ = new Style();
		private Style defaultColumnStyle_ = new Style();
		private Style defaultCellStyle_ = new Style();

        private int rowCount_ = 0;
        private int colCount_ = 0;

		public Table()
		{ }

        public Table(Table parent, int row, int col)
            : base(parent, row, col)
        { }

		/// <summary>
		/// Created on first request as a copy of DefaultRowStyle's values at that moment. Later
		/// changes to the default do not reach rows already created, including rows that were only
		/// read through RealStyle.
		/// </summary>
		public Style RowStyle(int row)
		{
			if (!rowStyles.ContainsKey(row)) {
				rowStyles[row] = new Style(DefaultRowStyle);
			}

			return rowStyles[row];
		}

		/// <summary>
		/// Same lazy copy for columns. A column counts as fixed for layout only if its own style
		/// holds "wpolicy:fixed", and its width is that Style object's Size.Width.
		/// </summary>
		public Style ColumnStyle(int col)
		{
			if (!colStyles.ContainsKey(col)) {
				colStyles[col] = new Style(DefaultColumnStyle);
			}

			return colStyles[col];
		}

		public Style DefaultCellStyle
		{
			get { return defaultCellStyle_; }
		}

		public Style DefaultRowStyle
		{
			get { return defaultRowStyle_; }
		}

		public Style DefaultColumnStyle
		{
			get { return defaultColumnStyle_; }
		}

        private string CellKey(int row, int col)
        {
            // For example, row 3 column 1 gives "3,1".
            return string.Format("{0},{1}", row, col);
        }

        public Cell Cell(int row, int col)
        {
            string key = CellKey(row, col);
            return cells_.ContainsKey(key) ? cells_[key] : null;
        }

        /// <summary>
        /// Stores or replaces the cell at its position, then grows the counts to include it; for
        /// example, a cell at row 4 added to a 2×3 table makes it 5×3. Because every cell fits the
        /// new counts, AdjustMatrix removes nothing here.
        /// </summary>
        public Cell Add(Cell cell)
        {
            cells_[CellKey(cell.Row, cell.Column)] = cell;

			int rowCount = RowCount <= cell.Row ? cell.Row + 1 : RowCount;
			int colCount = ColumnCount <= cell.Column ? cell.Column + 1 : ColumnCount;

			SetDimension(rowCount, colCount);

            return cell;
        }

		public Cell Add(string text, string style, int row, int col)
        {
            // The Text constructor registers the cell itself. The style is applied afterwards, so
            // it overrides any constructor defaults.
            Cell c = new Text(text, this, row, col);
			c.Style.ApplyStyle(style);

			return c;
        }

        public Cell Add(string text, int row, int col)
        {
            return Add(text, "", row, col);
        }

        public Cell Add(bool b, string style, int row, int col)
        {
            Cell c = new CheckBox(b, this, row, col);
			c.Style.ApplyStyle(style);

            return c;
        }

        public Cell Add(bool b, int row, int col)
        {
            return Add(b, "", row, col);
        }

        public int RowCount
        {
            get { return rowCount_; }
        }

        public int ColumnCount
        {
            get { return colCount_; }
        }

        /// <summary>
        /// After setting the counts, AdjustMatrix drops every cell whose starting row or column
        /// falls outside them. Spans reaching past the new bounds are not checked.
        /// </summary>
        public void SetDimension(int row, int col)
        {
            rowCount_ = row;
            colCount_ = col;
            AdjustMatrix();
        }

        public void SetRowCount(int row)
        {
            rowCount_ = row;
            AdjustMatrix();
        }

        public void SetColumnCount(int col)
        {
            colCount_ = col;
            AdjustMatrix();
        }

        private void AdjustMatrix() {
            // Keys are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating its Values throws.
            List<string> cellsToRemove = new List<string>();
            
            foreach (Cell c in cells_.Values)
            {
                if (c.Row >= rowCount_ || c.Column >= colCount_)
                {
                    string key = CellKey(c.Row, c.Column);
                    cellsToRemove.Add(key);
                }
            }

            foreach (string key in cellsToRemove)
            {
                cells_.Remove(key);
            }
        }

        /// <summary>
        /// A root or fixed-width table reports its own Size.Width. Otherwise, each fixed column
        /// takes its Size.Width and each other column takes the largest MinimumWidth among cells
        /// starting in it, and the results are summed. A spanning cell's whole minimum is charged
        /// to its first column.
        /// </summary>
        public override float MinimumWidth(Graphics g)
        {
            float width = 0F;

            if (parent_ == null || this.Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                width = this.Style.Size.Width;
            }
            else
            {
                List<float> widths = new List<float>();

                for (int i = 0; i < ColumnCount; ++i)
                {
                    widths.Add(0F);

                    if (ColumnStyle(i).WidthPolicy ==
                        Style.SizePolicy.Fixed)
                    {
                        widths[i] = ColumnStyle(i).Size.Width;
                    }
                }

                foreach (Cell c in cells_.Values)
                {
                    if (ColumnStyle(c.Column).WidthPolicy ==
                        Style.SizePolicy.Fixed)
                    {
                        continue;
                    }

                    float w = c.MinimumWidth(g);

                    if (widths[c.Column] < w)
                        widths[c.Column] = w;
                }

                foreach (float w in widths)
                    width += w;
            }

            return width;
        }

        /// <summary>
        /// Same per-column scheme using each cell's MaximumWidth, and the result is then raised to
        /// at least MinimumWidth.
        /// </summary>
        public override float MaximumWidth(Graphics g)
        {
            float width = 0F;

            if (parent_ == null || this.Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                width = this.Style.Size.Width;
            }
            else
            {
                List<float> widths = new List<float>();

                for (int i = 0; i < ColumnCount; ++i)
                {
                    widths.Add(0F);

                    if (ColumnStyle(i).WidthPolicy ==
                        Style.SizePolicy.Fixed)
                    {
                        widths[i] = ColumnStyle(i).Size.Width;
                    }
                }

                foreach (Cell c in cells_.Values)
                {
                    if (ColumnStyle(c.Column).WidthPolicy ==
                        Style.SizePolicy.Fixed)
                    {
                        continue;
                    }

                    float w = c.MaximumWidth(g);

                    if (widths[c.Column] < w)
                        widths[c.Column] = w;
                }

                foreach (float w in widths)
                    width += w;
            }

            float minw = MinimumWidth(g);

            if (width < minw) width = minw;
            
            return width;
        }

        /// <summary>
        /// Fixed columns take their set width, which is subtracted from w, and the rest is split
        /// equally among the non-fixed columns. Each cell whose minimum exceeds the non-fixed share
        /// of its span then widens those columns, taking the difference equally from the other
        /// non-fixed columns. Example: w=6, column 0 fixed at 1, so columns 1 and 2 get 2.5 each. A
        /// cell in column 1 needing 3 adds 0.5 there, giving widths 1, 3.0 and 2.0.
        /// </summary>
        public void CalculateWidth(Graphics g, float w)
        {
            float sw = w; // size available
            float ncols = 0; // not fixed columns
            Style st;

            columnsWidth_.Clear();

            for (int i = 0; i < ColumnCount; ++i)
            {
                st = ColumnStyle(i);
                columnsWidth_.Add(0F);

                if (st.WidthPolicy == Style.SizePolicy.Fixed)
                {
                    columnsWidth_[i] = st.Size.Width;
                    sw -= columnsWidth_[i];
                }
                else
                {
                    ncols++;
                }
            }

            // If the fixed columns use up all of w, the non-fixed columns stay at 0 unless a
            // cell's minimum grows them below.
            if (ncols > 0F && sw > 0F)
            {
                for (int i = 0; i < ColumnCount; ++i)
                {
                    st = ColumnStyle(i);
                    if (ColumnStyle(i).WidthPolicy !=
                        Style.SizePolicy.Fixed)
                    {
                        columnsWidth_[i] = sw / ncols;
                    }
                }
            }

            foreach (Cell c in cells_.Values)
            {
                st = ColumnStyle(c.Column);

                // The fixed columns in the span are subtracted from the cell's minimum, so cw is
                // what the non-fixed columns must still cover.
                float cw = c.MinimumWidth(g);
                int ncols2 = 0;
                float csw = 0;
                for (int i = c.Column; i < c.Column + c.ColumnSpan; ++i)
                {
                    if (ColumnStyle(i).WidthPolicy ==
                        Style.SizePolicy.Fixed)
                    {
                        cw -= columnsWidth_[i];
                    }
                    else
                    {
                        csw += columnsWidth_[i];
                        ++ncols2;
                    }
                }

                if (ncols2 > 0 && csw < cw && cw > 0F)
                {
                    float res_w = cw - csw;

                    for (int i = 0; i < ColumnCount; ++i)
                    {
                        if (ColumnStyle(i).WidthPolicy !=
                            Style.SizePolicy.Fixed)
                        {
                            if (i >= c.Column && i < c.Column + c.ColumnSpan)
                            {
                                columnsWidth_[i] += res_w / ncols2;
                            }
                            else
                            {
                                // Spreading the shrink evenly across the other non-fixed columns
                                // keeps the total width equal to w.
                                columnsWidth_[i] -= res_w / (ncols - ncols2);
                            }
                        }
                    }
                }
            }

            // Heights depend on the final widths, so they are computed only after every width
            // adjustment.
            CalculateHeight(g);
        }

        /// <summary>
        /// Each cell is measured at the summed width of its columns, and that height is divided
        /// evenly over its rows; each row takes the largest share that reaches it. For example, a
        /// cell 0.6 tall spanning two rows contributes 0.3 to each.
        /// </summary>
        private void CalculateHeight(Graphics g)
        {
            rowHeight_.Clear();

            for (int i = 0; i < RowCount; ++i)
            {
                rowHeight_.Add(0F);
            }

            foreach (Cell c in cells_.Values)
            {
                float rh = 0F;
                float cw = 0F;

                for (int i = c.Column; i < c.Column + c.ColumnSpan; ++i)
                    cw += columnsWidth_[i];

                // For a nested Table, RealHeight runs its own CalculateWidth at cw, so nested
                // layouts are recomputed at this point.
                rh = c.RealHeight(g, cw) / c.RowSpan;

                for (int i = c.Row; i < c.Row + c.RowSpan; ++i)
                {
                    if (rowHeight_[i] < rh)
                        rowHeight_[i] = rh;
                }
            }
        }

        /// <summary>
        /// Only a root table computes its layout here, from its own Size.Width. A nested table gets
        /// its layout when its parent measures its height, and RealHeight below recomputes it at
        /// the nested table's width. The outline is drawn first, then every cell prints itself at
        /// its own computed position.
        /// </summary>
        public override void Print(Graphics g)
        {
            if (parent_ == null)
            {
                CalculateWidth(g, this.Style.Size.Width);
            }

            float width = RealWidth(g);
            float height = RealHeight(g, width);

            float left = RealLeft(g);
            float top = RealTop(g);

            using (Pen pen = new Pen(Brushes.Black, 0.01F))
                g.DrawRectangle(pen, left, top, width, height);

            foreach (Cell c in cells_.Values)
            {
                float w = 0F;
                float h = 0F;

                for (int i = c.Column; i < c.Column + c.ColumnSpan; ++i)
                    w += columnsWidth_[i];

                c.Print(g);
            }
        }

        public float ColumnWidth(int col)
        {
            // Valid only after CalculateWidth has run; an index outside the list throws
            // ArgumentOutOfRangeException.
            return columnsWidth_[col];
        }

        public float RowHeight(int row)
        {
            return rowHeight_[row];
        }

        /// <summary>
        /// A root or fixed table reports its Size.Width; otherwise it reports the sum of its
        /// computed column widths.
        /// </summary>
        public override float RealWidth(Graphics g)
        {
            float width = 0F;

            if (this.Style.WidthPolicy == Style.SizePolicy.Fixed || parent_ == null)
            {
                width = this.Style.Size.Width;
            }
            else
            {
                for (int i = 0; i < ColumnCount; ++i)
                {
                    float w = ColumnWidth(i);
                    width += w;
                }
            }

            return width;
        }

        public override float RealHeight(Graphics g, float w)
        {
            float height = 0F;

            // A nested table relays itself out at the width it is given. A root table sums the
            // rows from its last calculation.
            if (parent_ != null)
                CalculateWidth(g, w);

            for (int i = 0; i < RowCount; ++i)
            {
                float h = RowHeight(i);

                height += h;
            }

            return height;
        }
    }
}
