/*
 * Lays out and prints a grid of cells on a Graphics surface. A Table holds cells keyed by row and
 * column, plus per-row, per-column and default styles. A cell's effective style is merged from its
 * own style outward through those styles and then the parent table's. Layout must run before
 * drawing: CalculateWidth splits the available width across columns and widens columns that are
 * too narrow for their cells. CalculateHeight then sizes the rows and recursively lays out nested
 * tables. Print on the root table triggers that layout, draws a border and asks each cell to draw
 * itself at a position summed from its table's column widths and row heights.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;

namespace StaffReport
{
	public class Style
	{
		/// <summary>
		/// Recognises only far, near and center; any other value leaves the default alignment.
		/// </summary>
		public StringFormat Format
		{
			get
			{
				StringFormat format = new StringFormat();
				if ( values_.ContainsKey("align") )
				{
					switch ( values_["align"] )
					{
					case "far":
						format.Alignment = StringAlignment.Far;
						break;
					case "near":
						format.Alignment = StringAlignment.Near;
						break;
					case "center":
						format.Alignment = StringAlignment.Center;
						break;
					}
				}
				return format;
			}
		}

        /// <summary>
        /// Only Fixed changes behaviour in the layout code: it makes Size the width. Auto and
        /// Maximum are treated alike, since the checks test only for Fixed.
        /// </summary>
        public enum SizePolicy
        {
            Fixed,
            Auto,
            Maximum
        }

        /// <summary>
        /// Size is read only under a Fixed policy. Location is an extra offset added to a cell's
        /// computed position.
        /// </summary>
        public SizeF Size = new SizeF(0,0);
        public PointF Location = new PointF(0, 0);

        /// <summary>
        /// Stored under the key wpolicy in the same dictionary, so it can also be set from a style
        /// string such as "wpolicy:fixed".
        /// </summary>
        public SizePolicy WidthPolicy
        {
            get
            {
                return ParseSizePolicy("wpolicy");
            }
            set
            {
                SetSizePolicy("wpolicy", value);
            }
        }

        public SizePolicy HeightPolicy
        {
            get
            {
                return ParseSizePolicy("hpolicy");
            }
            set
            {
                SetSizePolicy("hpolicy", value);
            }
        }

        private SizePolicy ParseSizePolicy(string key)
        {
            // Missing or unrecognised values fall back to Auto.
            SizePolicy policy = SizePolicy.Auto;

            if (values_.ContainsKey(key))
            {
                switch (values_[key])
                {
                    case "max":
                        policy = SizePolicy.Maximum;
                        break;
                    case "fixed":
                        policy = SizePolicy.Fixed;
                        break;
                    case "auto":
                        policy = SizePolicy.Auto;
                        break;
                }
            }
            return policy;
        }

        private void SetSizePolicy(string key, SizePolicy value)
        {
            string stringVal = "";
            switch (value)
            {
                case SizePolicy.Auto:
                    stringVal = "auto";
                    break;
                case SizePolicy.Fixed:
                    stringVal = "fixed";
                    break;
                case SizePolicy.Maximum:
                    stringVal = "max";
                    break;
            }
            // Goes through the string form of ApplyStyle, which overwrites, so setting a policy
            // replaces any earlier value.
            ApplyStyle(string.Format("{0}:{1}", key, stringVal));
        }
        
        Dictionary<string, string> values_ = new Dictionary<string, string>();

        public Style()
		{
		}

        public Style(string style)
        {
            ApplyStyle(style);
        }

        public Style(Style style)
        {
            ApplyStyle(style);
        }

        public void ApplyStyle(string style)
        {
            if (style != null && style.Length > 0)
            {
                string[] pStyle = style.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in pStyle)
                {
                    string[] vals = s.Split(new char[] { ':' });
                    // Last value wins here, unlike the Style merge below: a later string overrides
                    // an existing key. Keys and values are not trimmed, so "align: far" stores "
                    // far", which Format then does not match.
                    values_[vals[0]] = vals[1];
                }
            }
        }

        /// <summary>
        /// Copies only keys missing here, so the first style merged in takes precedence; RealStyle
        /// relies on this order.
        /// </summary>
        public void ApplyStyle(Style style)
        {
            foreach (string k in style.values_.Keys)
            {
                if (!values_.ContainsKey(k))
                {
                    values_[k] = style.values_[k];
                }
            }
        }

        public FontStyle FontStyle
        {
			get
			{
				FontStyle fontStyle = FontStyle.Regular;
				if ( values_.ContainsKey("fontStyle") )
				{
					// Only a single word is recognised: "bold,italic" matches neither case and
					// stays Regular.
					switch ( values_["fontStyle"].ToLower() )
					{
					case "bold":
						fontStyle = FontStyle.Bold;
						break;
					case "italic":
						fontStyle = FontStyle.Italic;
						break;
					}
				}
				return fontStyle;
			}
        }
		
		public string FontFamilyName
		{
			get
			{
				string fontFamily = "Tahoma";
				if ( values_.ContainsKey("fontFamily") )
				{
					fontFamily = values_["fontFamily"];
				}
				return fontFamily;
			}
		}
		
		public float FontSize
		{
			get
			{
				float fontSize = 10;
				if ( values_.ContainsKey("fontSize") )
				{
					fontSize = Convert.ToSingle(values_["fontSize"], System.Globalization.CultureInfo.InvariantCulture);
				}
				return fontSize;
			}
		}
		
		public Font Font
		{
			get
			{
				return new Font(FontFamilyName, FontSize, FontStyle);
			}
		}
	}
	
	public class Text : Cell
	{
		string text_ = "";

        /// <summary>
        /// Text can wrap, so its minimum width is its fixed width if it has one, otherwise 0.
        /// </summary>
        public override float MinimumWidth(Graphics g)
        {
            float w = 0;
            if (Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                w = Style.Size.Width;
            }
            return w;
        }

        /// <summary>
        /// The single-line width of the text in the effective font, raised to at least the fixed
        /// width.
        /// </summary>
        public override float MaximumWidth(Graphics g)
        {
            float w = 0;

            if (Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                w = Style.Size.Width;
            }

            float tmp = g.MeasureString(text_, Font).Width;
            if (tmp > w) w = tmp;

            return w;
        }
		
		/// <summary>
		/// Drawn in black into a box of the cell's spanned width and measured text height. It uses
		/// the alignment of the cell's own style, not the merged one.
		/// </summary>
		public override void Print(Graphics g)
		{
            float cellWidth = RealWidth(g);
            float cellHeight = RealHeight(g, cellWidth);
            
            float cLeft = RealLeft(g);
			float cTop = RealTop(g);

            RectangleF rect = new RectangleF(cLeft, cTop, cellWidth, cellHeight);
			g.DrawString(text_, Font, Brushes.Black, rect, Style.Format);
		}
		
		public Text(string text, Table t, int row, int col) : base(t, row, col)
		{
			text_ = text;
		}

        /// <summary>
        /// Fixed cells use their own size. Other cells add up the widths of the columns they span,
        /// which exist only after the table's CalculateWidth has run.
        /// </summary>
        public override float RealWidth(Graphics g)
        {
            float w = 0;
            Style style = Style;

            if (style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                w = style.Size.Width;
            }
            else
            {
                for (int i = Column; i < Column + ColumnSpan; i++)
                {
                    w += parent_.ColumnWidth(i);
                }
            }

            return w;
        }

        public override float RealHeight(Graphics g, float w)
        {
            // Wraps the text within width w; the layout height of 100 bounds the measured result.
            float h = g.MeasureString(text_, Font, new SizeF(w, 100)).Height;
            return h;
        }
    }

    /// <summary>
    /// A square box whose side is the font height of "v", drawn with a "v" inside when the value is
    /// true.
    /// </summary>
    public class CheckBox : Cell
    {
        bool val_ = false;

        public CheckBox(bool v, Table t, int row, int col) : base(t, row, col)
        {
            val_ = v;
            // These become the cell's own style values. A style string passed later through
            // Table.Add overwrites these keys, because the string form of ApplyStyle replaces
            // existing values.
            Style.ApplyStyle("fontStyle:bold;align:center");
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
            float s = 0;
            Style style = Style;

            string txt = "v";
            s = g.MeasureString(txt, Font).Height;

            return s;
        }

        public override void Print(Graphics g)
        {
            float cellWidth = RealWidth(g);
            float cellHeight = RealHeight(g, cellWidth);

            float cLeft = RealLeft(g);
            float cTop = RealTop(g);

            RectangleF rect = new RectangleF(cLeft, cTop, cellWidth, cellHeight);

            // Draws the box border with a hairline pen; the mark is added only when the value is
            // true.
            using (Pen pen = new Pen(Brushes.Black, 0.01f)) g.DrawRectangle(pen, cLeft, cTop, cellWidth, cellHeight);

            if (val_)
            {
                g.DrawString("v", Font, Brushes.Black, rect, Style.Format);
            }
        }
    }

    /// <summary>
    /// Base for everything placed in a table. A cell registers itself with its table on
    /// construction and computes its position from the table's laid-out columns and rows.
    /// </summary>
    public abstract class Cell
    {
        public abstract void Print(Graphics g);
        
        public abstract float MinimumWidth(Graphics g);
        public abstract float MaximumWidth(Graphics g);

        public abstract float RealWidth(Graphics g);
        public abstract float RealHeight(Graphics g, float w);


        /// <summary>
        /// Uses the merged RealStyle, so a font set on the row, the column or the table applies
        /// when the cell sets none.
        /// </summary>
        public Font Font
        {
            get
            {
                return RealStyle.Font;
            }
        }

        private RectangleF Rectangle(Graphics g)
        {
            return new RectangleF(RealLeft(g), RealTop(g), RealWidth(g), RealHeight(g, RealWidth(g)));
        }

        public Style Style
        {
            get
            {
                return style_;
            }
        }

        /// <summary>
        /// Builds a new style on each read. Because merging is first-wins, priority runs: own
        /// style, row style, column style, default column style, default cell style, then the
        /// parent table's merged style, recursively up to the root. Example: a cell with no
        /// fontSize, in a row styled fontSize:12, inside a table with fontSize:8, gets 12.
        /// </summary>
        public Style RealStyle
        {
            get
            {
                Style style = new Style(style_);

                if (parent_ != null)
                {
                    style.ApplyStyle(parent_.RowStyle(row_));
                    style.ApplyStyle(parent_.ColumnStyle(col_));
                    style.ApplyStyle(parent_.DefaultColumnStyle);
                    style.ApplyStyle(parent_.DefaultCellStyle);
                    style.ApplyStyle(parent_.RealStyle);
                }

                return style;
            }
        }
        private Style style_ = new Style();
        protected Table parent_ = null;

        private int row_ = -1;
        private int col_ = -1;
        private int colspan_ = 1;
        private int rowspan_ = 1;

        /// <summary>
        /// Registration through Add stores the cell under its row and column and grows the table's
        /// counts. A second cell at the same position replaces the first.
        /// </summary>
        public Cell(Table t, int row, int col)
        {
            row_ = row;
            col_ = col;

            parent_ = t;
            parent_.Add(this);
        }

        public int Row
        {
            get
            {
                return row_;
            }
        }

        public int Column
        {
            get
            {
                return col_;
            }
        }

        /// <summary>
        /// Values below 1 are ignored. A span that reaches past the table's last row raises
        /// RowCount so the spanned rows exist for layout; ColumnSpan does the same for columns.
        /// </summary>
        public int RowSpan
        {
            get
            {
                return rowspan_;
            }
            set
            {
                if (value >= 1)
                {
                    rowspan_ = value;
                    if (parent_ != null && parent_.RowCount < (row_ + rowspan_))
                    {
                        parent_.SetRowCount(row_ + rowspan_);
                    }
                }
            }
        }

        public int ColumnSpan
        {
            get
            {
                return colspan_;
            }
            set
            {
                if (value >= 1)
                {
                    colspan_ = value;
                    if (parent_ != null && parent_.ColumnCount < (col_ + colspan_))
                    {
                        parent_.SetColumnCount(col_ + colspan_);
                    }
                }
            }
        }
		
		/// <summary>
		/// Used by a root table: position 0,0 and no parent, so its position and style come from
		/// its own Style only.
		/// </summary>
		public Cell()
		{
			row_ = 0;
			col_ = 0;
		}

        /// <summary>
        /// Adds the own Location.X offset, the table's left and the widths of all columns before
        /// this one. Example: Location.X 0, table left 1, and columns 0 and 1 of widths 2 and 3 put
        /// a cell in column 2 at 6. The table's column widths must be calculated first.
        /// </summary>
        protected float RealLeft(Graphics g)
        {
            float left = Style.Location.X;
            if (parent_ != null)
            {
                left += parent_.RealLeft(g);
                for (int i = 0; i < Column; i++)
                {
                    left += parent_.ColumnWidth(i);
                }
            }
            return left;
        }

        /// <summary>
        /// Same scheme vertically, summing the heights of the rows above this one.
        /// </summary>
        protected float RealTop(Graphics g)
        {
            float top = Style.Location.Y;
            if (parent_ != null)
            {
                top += parent_.RealTop(g);
                for (int i = 0; i < Row; i++)
                {
                    top += parent_.RowHeight(i);
                }
            }
            return top;
        }
	}
	
	/// <summary>
	/// A grid container that is itself a cell, so tables can nest inside tables.
	/// </summary>
	public class Table : Cell
	{
        #region Add Elements
		/// <summary>
		/// The Text constructor already registers the cell. The style string is applied afterwards
		/// and can override keys the constructor set.
		/// </summary>
		public Cell Add(string text, string style, int row, int col)
		{
			Cell tcell = new Text(text, this, row, col);
			tcell.Style.ApplyStyle(style);
            return tcell;
		}
		
		public Cell Add(string text, int row, int col)
		{
			return Add(text, "", row, col);
		}

        public Cell Add(bool b, string style, int row, int col)
        {
            Cell tcell = new CheckBox(b, this, row, col);
            tcell.Style.ApplyStyle(style);
            return tcell;
        }

        public Cell Add(bool b, int row, int col)
        {
            return Add(b, "", row, col);
        }
        #endregion

        /// <summary>
        /// A root or fixed-width table reports Style.Size.Width. Otherwise each column's minimum is
        /// its fixed width or the largest minimum among the cells starting in it. Spanning cells
        /// are counted wholly in their first column.
        /// </summary>
        public override float MinimumWidth(Graphics g)
        {
            float w = 0;

            if (parent_ == null || this.Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                w = Style.Size.Width;
            }
            else
            {
                List<float> columnsMinWidth = new List<float>();

                for (int i = 0; i < ColumnCount; i++)
                {
                    columnsMinWidth.Add(0.0f);
                    if (ColumnStyle(i).WidthPolicy == Style.SizePolicy.Fixed)
                    {
                        columnsMinWidth[i] = ColumnStyle(i).Size.Width;
                    }
                }

                foreach (Cell cell in cells_.Values)
                {
                    if (ColumnStyle(cell.Column).WidthPolicy != Style.SizePolicy.Fixed)
                    {
                        float cellwidth = cell.MinimumWidth(g);
                        if (columnsMinWidth[cell.Column] < cellwidth) columnsMinWidth[cell.Column] = cellwidth;
                    }
                }

                foreach (float cw in columnsMinWidth)
                {
                    w += cw;
                }
            }

            return w;
        }

        /// <summary>
        /// Computed like MinimumWidth but from the cells' maximum widths, then raised to at least
        /// the minimum.
        /// </summary>
        public override float MaximumWidth(Graphics g)
        {
            float w = 0;
            float m;

            if (parent_ == null || this.Style.WidthPolicy == Style.SizePolicy.Fixed)
            {
                w = Style.Size.Width;
            }
            else
            {
                List<float> columnsMaxWidth = new List<float>();

                for (int i = 0; i < ColumnCount; i++)
                {
                    columnsMaxWidth.Add(0.0f);
                    if (ColumnStyle(i).WidthPolicy == Style.SizePolicy.Fixed)
                    {
                        columnsMaxWidth[i] = ColumnStyle(i).Size.Width;
                    }
                }

                foreach (Cell cell in cells_.Values)
                {
                    if (ColumnStyle(cell.Column).WidthPolicy != Style.SizePolicy.Fixed)
                    {
                        float cellwidth = cell.MaximumWidth(g);
                        if (columnsMaxWidth[cell.Column] < cellwidth) columnsMaxWidth[cell.Column] = cellwidth;
                    }
                }

                foreach (float cw in columnsMaxWidth)
                {
                    w += cw;
                }
            }

            m = MinimumWidth(g);
            if (w < m) w = m;

            return w;
        }

        /// <summary>
        /// Fills columnsWidth_ from the available width w, then the row heights. Fixed columns take
        /// their size, and the remainder is shared equally by the other columns. Those columns stay
        /// at 0 if nothing remains.
        /// </summary>
        public void CalculateWidth(Graphics g, float w)
        {
            float leftW = w;
            float autoNo = 0;

            columnsWidth_.Clear();
            for (int i = 0; i < ColumnCount; i++)
            {
                Style style = ColumnStyle(i);

                columnsWidth_.Add(0.0f);

                if (style.WidthPolicy == Style.SizePolicy.Fixed)
                {
                    columnsWidth_[i] = style.Size.Width;
                    leftW -= columnsWidth_[i];
                }
                else
                {
                    autoNo++;
                }
            }

            // Example: w of 300 with one fixed column of 60 and two other columns leaves 240, so
            // each of the two gets 120.
            if (autoNo > 0 && leftW > 0)
            {
                for (int i = 0; i < ColumnCount; i++)
                {
                    Style style = ColumnStyle(i);
                    if (style.WidthPolicy != Style.SizePolicy.Fixed)
                    {
                        columnsWidth_[i] = leftW / autoNo;
                    }
                }
            }

            // Second pass, in the order cells_ enumerates the cells. Each cell's minimum, less the
            // fixed columns it spans, is compared with the current total of the non-fixed columns
            // it spans.
            foreach (Cell cell in cells_.Values)
            {
                Style style = ColumnStyle(cell.Column);
                float minWidth = cell.MinimumWidth(g);

                int autoWidthColumns = 0;
                float autoWidthOfColumns = 0;

                for (int i = cell.Column; i < cell.Column + cell.ColumnSpan; i++)
                {
                    if (ColumnStyle(i).WidthPolicy == Style.SizePolicy.Fixed)
                    {
                        minWidth -= columnsWidth_[i];
                    }
                    else
                    {
                        autoWidthOfColumns += columnsWidth_[i];
                        autoWidthColumns++;
                        
                    }
                }

                // On a shortfall, the spanned non-fixed columns grow by equal shares and every
                // other non-fixed column shrinks by equal shares, keeping the total. Example:
                // three auto columns of 100 and a cell in column 0 needing 160 make column 0 160
                // and columns 1 and 2 70 each.
                if (autoWidthColumns > 0 && autoWidthOfColumns < minWidth && minWidth > 0)
                {
                    float ReduceSize = minWidth - autoWidthOfColumns;

                    for (int i = 0; i < ColumnCount; i++)
                    {
                        if (ColumnStyle(i).WidthPolicy != Style.SizePolicy.Fixed)
                        {
                            if (i >= cell.Column && i < cell.Column + cell.ColumnSpan)
                            {
                                columnsWidth_[i] += ReduceSize / autoWidthColumns;
                            }
                            else
                            {
                                columnsWidth_[i] -= ReduceSize / (autoNo - autoWidthColumns);
                            }
                        }
                    }
                }

            }

            // Row heights depend on the final column widths, so they are computed last.
            CalculateHeight(g);
        }

        private void CalculateHeight(Graphics g)
        {
            rowHeight_.Clear();
            // Starts from zero heights, one entry per row.
            for (int i = 0; i < RowCount; i++) rowHeight_.Add(0.0f);

            foreach (Cell cell in cells_.Values)
            {
                float cellheight = 0;
                float w = 0;
                for (int i = cell.Column; i < cell.Column + cell.ColumnSpan; i++) w += columnsWidth_[i];
                // Nested tables are laid out here, using their fixed width or the width of the
                // columns they span, before their height is read.
                if (cell is Table) ((Table)cell).CalculateWidth(g, cell.Style.WidthPolicy == Style.SizePolicy.Fixed ? cell.Style.Size.Width : w);

                // A spanning cell's height is split evenly over its rows, and each row keeps the
                // largest share it is given. Example: a cell 40 high over 2 rows asks 20 of each.
                cellheight = cell.RealHeight(g, w) / cell.RowSpan;
                for (int i = cell.Row; i < cell.Row + cell.RowSpan; i++)
                {
                    if (rowHeight_[i] < cellheight) rowHeight_[i] = cellheight;
                }
            }
        }

        public override void Print(Graphics g)
        {
            // Only the root lays itself out, using its Style.Size.Width. Nested tables get their
            // layout from the parent's CalculateHeight.
            if (parent_ == null)
            {
                CalculateWidth(g, Style.Size.Width);
            }

            float w = RealWidth(g);
            float h = RealHeight(g, w);
            
            float cLeft = RealLeft(g);
            float cTop = RealTop(g);

            // Border around the whole table; each cell draws its own content at its own computed
            // position.
            using (Pen pen = new Pen(Brushes.Black, 0.01f)) g.DrawRectangle(pen, cLeft, cTop, w, h);

            foreach (Cell cell in cells_.Values)
            {
                float cLeftOffset = 0;
                float cTopOffset = 0;

                for(int i = cell.Column; i < cell.Column+cell.ColumnSpan; i++)
                {
                    cLeftOffset += columnsWidth_[i];
                }

                cell.Print(g);
            }
        }
		
        /// <summary>
        /// Valid only after CalculateWidth; before that the list is empty.
        /// </summary>
        public float ColumnWidth(int col)
        {
            return columnsWidth_[col];
        }
        
        public float RowHeight(int row)
        {
            return rowHeight_[row];
        }

		/// <summary>
		/// Root and fixed-width tables use Style.Size.Width; other tables sum their column widths.
		/// </summary>
		public override float RealWidth(Graphics g)
		{
			float w = 0;
            Style.SizePolicy policy = Style.WidthPolicy;
        
            if (policy == Style.SizePolicy.Fixed || this.parent_ == null)
            {
                w = Style.Size.Width;
            }
            else
            {
                for (int i = 0; i < ColumnCount; i++)
                {
                    float cwidth = ColumnWidth(i);

                    w += cwidth;
                }
            }
			return w;
		}
		
		/// <summary>
		/// The sum of the row heights; w is not used because the rows were already measured.
		/// </summary>
		public override float RealHeight(Graphics g, float w)
		{
            float h = 0;
            for (int i = 0; i < RowCount; i++)
            {
                float rHeight = RowHeight(i);
                
                h += rHeight;
			}
            return h;
		}

        private List<float> columnsWidth_ = new List<float>();
        private List<float> rowHeight_ = new List<float>();

        private float colSpace = 0.02f;
        private float rowSpace = 0.02f;

        /// <summary>
        /// Keyed by the "row,col" string from CellKey, one cell per position.
        /// </summary>
        private Dictionary<string, Cell> cells_ = new Dictionary<string, Cell>();
        private Dictionary<int, Style> rowStyles = new Dictionary<int, Style>();
        private Dictionary<int, Style> colStyles = new Dictionary<int, Style>();

        private Style defaultRowStyle_ = new Style();
        private Style defaultColumnStyle_ = new Style();
        private Style defaultCellStyle_ = new Style();

        private int rowCount_ = 0;
        private int colCount_ = 0;

        public Table()
        {
        }

        public Table(Table parent, int row, int col) : base(parent, row, col)
        {
        }

        /// <summary>
        /// Created on first request as a copy of DefaultRowStyle at that moment. Later changes to
        /// the default do not reach an entry that already exists; ColumnStyle behaves the same with
        /// DefaultColumnStyle.
        /// </summary>
        public Style RowStyle(int row)
        {
            if (!rowStyles.ContainsKey(row))
            {
                rowStyles[row] = new Style(DefaultRowStyle);
            }
            return rowStyles[row];
        }

        public Style ColumnStyle(int col)
        {
            if (!colStyles.ContainsKey(col))
            {
                colStyles[col] = new Style(DefaultColumnStyle);
            }
            return colStyles[col];
        }

		public Style DefaultCellStyle
		{
			get
			{
				return defaultCellStyle_;
			}
		}

        public Style DefaultRowStyle
        {
            get
            {
                return defaultRowStyle_;
            }
        }

        public Style DefaultColumnStyle
        {
            get
            {
                return defaultColumnStyle_;
            }
        }

        private string CellKey(int row, int col)
        {
            return string.Format("{0},{1}", row, col);
        }

        public Cell Cell(int row, int col)
		{
			string key = CellKey(row, col);
            // Returns null when no cell occupies that position.
            return cells_.ContainsKey(key) ? cells_[key] :null;
		}

        public Cell Add(Cell cell)
        {
            cells_[CellKey(cell.Row, cell.Column)] = cell;

            // Counts only grow here: a cell added at row 4 of a 3-row table makes RowCount 5.
            int newRows = RowCount <= cell.Row ? (cell.Row + 1) : RowCount;
            int newCols = ColumnCount <= cell.Column ? (cell.Column + 1) : ColumnCount;

            SetDimension(newRows, newCols);
 
            return cell;
        }
       
        public int RowCount
        {
            get
            {
                return rowCount_;
            }
        }

        public int ColumnCount
        {
            get
            {
                return colCount_;
            }
        }
		
		/// <summary>
		/// Sets both counts outright; shrinking drops the cells that fall outside, through
		/// AdjustMatrix.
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

        private void AdjustMatrix()
		{
            // Keys are collected first and removed afterwards, because a Dictionary cannot be
            // modified while it is being enumerated.
            List<string> removeCells = new List<string>();

            foreach (Cell cell in cells_.Values)
			{
                if (cell.Row >= rowCount_ || cell.Column >= colCount_)
				{
                    removeCells.Add(CellKey(cell.Row, cell.Column));
				}
			}

            foreach (string k in removeCells)
            {
                cells_.Remove(k);
            }
		}
	}
}
