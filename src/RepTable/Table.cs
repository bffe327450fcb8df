/*
 * Lays out and draws a grid of cells on a Graphics surface, nesting as deep as needed. Each cell
 * lives in a dictionary keyed by column and row and holds one Element: Text, Checkbox or another
 * Table. Row and Column objects hold only their own size; their positions come from summing the
 * earlier rows or columns plus the table's own position. Callers build a table with the Add,
 * AddTable and AddObjectRow overloads, which grow the row and column lists to fit. Print then
 * widens zero-width columns, measures auto-height rows (nested tables first), draws each cell's
 * element, and finally draws table and cell borders on top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RepTable
{
    public class Table : Element
    {
        /// <summary>
        /// Border widths are pen widths; zero turns that border off. margin is extra height added
        /// to every row that AdjustRows measures.
        /// </summary>
        public float outerBorderWidth = 0;
        public float innerBorderWidth = 0;
        public float bottomBorderWidth = 0;
        public float leftBorderWidth = 0;
        public float rightBorderWidth = 0;
        public float margin = 0.05F;

        /// <summary>
        /// Widens each column to fit its element in the given row. Widths only grow, so calling
        /// this once per row leaves each column as wide as its widest measured cell.
        /// </summary>
        public void AdjustAllColumns(int row, Graphics g)
        {
            for (int i = 0; i < Columns.Count; i++)
            {
                Columns[i].AdjustWidthByCell(row, g);
            }
        }
        /// <summary>
        /// Splits the width left over by the sized columns equally among the columns of width zero
        /// or less. Example: Width 6 with column widths 2, 0, 0 leaves 4, so each empty column gets
        /// 2. If the sized columns already exceed Width, the share comes out negative.
        /// </summary>
        public void AdjustColumns()
        {
            float w = Width;
            int count = 0;
            foreach (Column c in columns_)
            {
                if (c.Width <= 0)
                    count++;
                else
                    w -= c.Width;
            }
            if (count > 0)
            {
                float width = w / count;
                foreach (Column c in columns_)
                    if (c.Width <= 0)
                        c.Width = width;
            }
        }
        /// <summary>
        /// Nested tables are sized first because a table cell's height is the sum of its inner
        /// rows' heights. Only rows with no height that are marked AutoHeight are measured, so rows
        /// sized by hand or by an earlier Print are kept.
        /// </summary>
        public void AdjustRows(Graphics g)
        {
            foreach (Cell c in cells_.Values)
            {
                if (c.Element != null && c.Element.GetType() == typeof(Table))
                {
                    Table t = c.Element as Table;
                    t.AdjustRows(g);
                }
            }
            foreach (Row r in rows_)
            {
                if (r.Height <= 0 && r.AutoHeight)
                {
                    int row = r.Index;
                    for (int i = 0; i < columns_.Count; i++)
                    {
                        r.AdjustHeightByCell(i, g);
                    }
                    // The margin is added once per row after all of its cells are measured, so it
                    // adds padding below the tallest cell rather than to each cell.
                    r.Height += margin;
                }
            }
        }
        /// <summary>
        /// A row can still have no height after AdjustRows if AutoHeight is off and no height was
        /// set. Print then stops before drawing anything.
        /// </summary>
        public bool CheckRows()
        {
            foreach (Row r in rows_)
            {
                if (r.Height <= 0)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Prints with an empty bounds rectangle, for callers that do not need the drawn area back.
        /// </summary>
        public bool Print(Graphics g)
        {
            RectangleF rf = new RectangleF();
            return Print(g, ref rf);
        }

        /// <summary>
        /// Layout runs on every call, but rows that already have a height are not measured again.
        /// rf comes back holding the table's origin and is widened or lengthened to cover the
        /// rectangle of each printed element; Checkbox elements leave their rectangle empty, so
        /// they add nothing to it.
        /// </summary>
        public override bool Print(Graphics g, ref RectangleF rf)
        {
            AdjustColumns();
            AdjustRows(g);
            if (CheckRows() == false)
                return false;
            RectangleF parentRect = new RectangleF();
            if (parent_ != null)
            {
                parentRect = parent_.Rectangle;
            }
            // A nested table is offset from the top-left corner of the cell that holds it. A
            // top-level table has no parent, so the empty rectangle adds nothing.
            rf.Location = new PointF(Location.X + parentRect.Left, Location.Y + parentRect.Top);

            foreach (Cell c in cells_.Values)
            {
                RectangleF elf = new RectangleF();
                c.Element.Print(g, ref elf);
                if (rf.Bottom < elf.Bottom)
                    rf.Height += elf.Bottom - rf.Bottom;
                if (rf.Right < elf.Right)
                    rf.Width += elf.Right - rf.Right;
            }
            if (outerBorderWidth > 0)
                using (Pen p = new Pen(Brushes.Black, outerBorderWidth))
                    g.DrawRectangle(p, rf.X, rf.Y, rf.Width, rf.Height);
            // Inner lines start at the second column and the second row, so they fall only between
            // cells; the outer border covers the edges.
            if (innerBorderWidth > 0)
            {
                Pen p = new Pen(Brushes.Black, innerBorderWidth);
                for (int i = 1; i < columns_.Count; i++)
                {
                    g.DrawLine(p, columns_[i].Left, rf.Top, columns_[i].Left, rf.Bottom);
                }
                for (int i = 1; i < rows_.Count; i++)
                {
                    g.DrawLine(p, rf.Left, rows_[i].Top, rf.Right, rows_[i].Top);
                }
                p.Dispose();
            }
            // The bottom, left and right borders use only the last row: the bottom line runs along
            // that row's top edge, and the side lines span just that row's height. A table with no
            // rows makes rows_[rows_.Count - 1] throw ArgumentOutOfRangeException.
            if (bottomBorderWidth > 0)
            {
                Pen p = new Pen(Brushes.Black, bottomBorderWidth);
                g.DrawLine(p, rf.Left, rows_[rows_.Count - 1].Top, rf.Right, rows_[rows_.Count - 1].Top);
                p.Dispose();
            }
            if (leftBorderWidth > 0)
            {
                Pen p = new Pen(Brushes.Black, leftBorderWidth);
                g.DrawLine(p, rf.Left, rows_[rows_.Count - 1].Top, rf.Left, rows_[rows_.Count - 1].Top + rows_[rows_.Count - 1].Height);
                p.Dispose();
            }
            if (rightBorderWidth > 0)
            {
                Pen p = new Pen(Brushes.Black, rightBorderWidth);
                g.DrawLine(p, rf.Right, rows_[rows_.Count - 1].Top, rf.Right, rows_[rows_.Count - 1].Top + rows_[rows_.Count - 1].Height);
                p.Dispose();
            }
            // Cell borders are drawn after the table borders, so a thicker cell border paints over
            // the lines below it.
            foreach (Cell c in cells_.Values)
            {
                if (c.topBorderWidth > 0)
                {
                    RectangleF rect = c.Rectangle;
                    Pen p = new Pen(Brushes.Black, c.topBorderWidth);
                    g.DrawLine(p, rect.Left, rect.Top, rect.Right, rect.Top);
                    p.Dispose();
                }
                if (c.bottomBorderWidth > 0)
                {
                    RectangleF rect = c.Rectangle;
                    Pen p = new Pen(Brushes.Black, c.bottomBorderWidth);
                    g.DrawLine(p, rect.Left, rect.Bottom, rect.Right, rect.Bottom);
                    p.Dispose();
                }
                if (c.rightBorderWidth > 0)
                {
                    RectangleF rect = c.Rectangle;
                    Pen p = new Pen(Brushes.Black, c.rightBorderWidth);
                    g.DrawLine(p, rect.Right, rect.Bottom, rect.Right, rect.Top);
                    p.Dispose();
                }
                if (c.leftBorderWidth > 0)
                {
                    RectangleF rect = c.Rectangle;
                    Pen p = new Pen(Brushes.Black, c.leftBorderWidth);
                    g.DrawLine(p, rect.Left, rect.Bottom, rect.Left, rect.Top);
                    p.Dispose();
                }
                if (c.outerBorderWidth > 0)
                {
                    RectangleF rect = c.Rectangle;
                    Pen p = new Pen(Brushes.Black, c.outerBorderWidth);
                    g.DrawRectangle(p, rect.X, rect.Y, rect.Width, rect.Height);
                    p.Dispose();
                }
            }
            return true;
        }
        private List<Column> columns_ = new List<Column>();
        private List<Row> rows_ = new List<Row>();
        /// <summary>
        /// Keys come from CellKey, so the cell at column 2, row 5 is stored under "2_5"; at most
        /// one cell can exist per position.
        /// </summary>
        private Dictionary<string, Cell> cells_ = new Dictionary<string, Cell>();
        private float width_ = 0;
        public List<Column> Columns
        {
            get
            {
                return columns_;
            }
        }
        public List<Row> Rows
        {
            get
            {
                return rows_;
            }
        }
        /// <summary>
        /// The Row constructor appends itself to rows_, so this only needs to create it; AddColumn
        /// works the same way.
        /// </summary>
        public Row AddRow()
        {
            return new Row(this);
        }
        public Column AddColumn()
        {
            return new Column(this);
        }
        /// <summary>
        /// Puts the text in a new row appended after the last one.
        /// </summary>
        public Text Add(int col, string text, string style)
        {
            return Add(col, rows_.Count, text, style);
        }
        /// <summary>
        /// Adds a row holding a single space in column 0 and fixes its height. Because that height
        /// is above zero, AdjustRows leaves the row as it is.
        /// </summary>
        public void AddRowSpace(float height)
        {
            Add(0, Rows.Count, " ", "");
            Rows[Rows.Count - 1].Height = height;
        }
        public Text Add(int col, int row, string text)
        {
            return Add(col, row, text, "");
        }
        /// <summary>
        /// Rows and columns are added first, so every index up to the given ones exists. On an
        /// empty table, Add(2, 3, ...) creates 4 rows and 3 columns. If the position is already
        /// taken, Dictionary.Add throws; here the message is shown and the new Text is still
        /// returned, but its cell is not stored, so it never prints.
        /// </summary>
        public Text Add(int col, int row, string text, string style)
        {
            AddRows(row);
            AddColumns(col);
            Text el = new Text(text, style);
            Cell c = new Cell(this, col, row, el);
            el.Parent = c;
            try
            {
                cells_.Add(CellKey(col, row), c);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
            }
            return el;
        }
        public Checkbox Add(int col, bool check, string style)
        {
            return Add(col, rows_.Count, check, style);
        }
        /// <summary>
        /// Unlike the Text overload, a duplicate position here lets the ArgumentException from the
        /// dictionary reach the caller.
        /// </summary>
        public Checkbox Add(int col, int row, bool check, string style)
        {
            AddRows(row);
            AddColumns(col);
            Checkbox cb = new Checkbox(check, style);
            Cell c = new Cell(this, col, row, cb);
            cb.Parent = c;
            cells_.Add(CellKey(col, row), c);
            return cb;
        }
        /// <summary>
        /// Grows rows_ until index row exists; it does nothing if the row is already there or row
        /// is negative.
        /// </summary>
        void AddRows(int row)
        {
            while (rows_.Count < row + 1)
                AddRow();
        }
        void AddColumns(int col)
        {
            while (columns_.Count < col + 1)
                AddColumn();
        }
        public Table AddTable(int col, int colCount, int rowCount)
        {
            return AddTable(col, rows_.Count, colCount, rowCount);
        }
        /// <summary>
        /// The inner table is given rowCount rows and colCount columns. Zero for either gives an
        /// inner table with none of them, because AddRows(-1) adds nothing.
        /// </summary>
        public Table AddTable(int col, int row, int colCount, int rowCount)
        {
            AddRows(row);
            AddColumns(col);
            Table t = new Table();
            t.AddRows(rowCount - 1);
            t.AddColumns(colCount - 1);
            Cell c = new Cell(this, col, row, t);
            t.Parent = c;
            cells_.Add(CellKey(col, row), c);
            return t;
        }
        /// <summary>
        /// Places a table the caller has already built. Its Parent is set here so that Print can
        /// offset it from this cell.
        /// </summary>
        public Table AddTable(int col, int row, Table tbl)
        {
            AddRows(row);
            AddColumns(col);
            Cell c = new Cell(this, col, row, tbl);
            tbl.Parent = c;
            cells_.Add(CellKey(col, row), c);
            return tbl;
        }
        public Table AddObjectRow(int col, int row, object[] data, Graphics g)
        {
            return AddObjectRow(col, row, data, g, false);
        }
        /// <summary>
        /// Add Object Row to table
        /// Object Row is another table of multiple cols and one row, Text & Checkbox
        /// </summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        /// <param name="data">array of data. data must have pair of odd:even members. 
        /// odd members are data, even are styles</param>
        /// <param name="AdjustTextColumns"></param>
        public Table AddObjectRow(int col, int row, object[] data, Graphics g, bool AdjustTextColumns)
        {
            // The inner table has one column for each data/style pair. It takes the target
            // column's width if that is set, otherwise the width of the whole table, so
            // AdjustColumns can share it out among its own columns.
            Table t = AddTable(col, row, data.Length / 2, 1);
            t.Width = columns_[col].Width > 0 ? columns_[col].Width : Width;
            int column = 0;
            for (int i = 0; i < data.Length; i += 2)
            {
                // A null entry is replaced in the caller's array itself and then printed as a
                // blank text cell.
                if (data[i] == null)
                    data[i] = " ";
                if (data[i].GetType() == typeof(string))
                {
                    Text txt = t.Add(column++, 0, data[i] as string, data[i + 1] as string);
                    float lf = txt.OneLineSize(g).Height;
                    if (AdjustTextColumns)
                        t.Columns[column - 1].AdjustWidthByCell(0, g);
                }
                else if (data[i].GetType() == typeof(bool))
                {
                    Checkbox cb = t.Add(column++, 0, (bool)data[i], data[i + 1] as string);
                    float h = cb.GetSize(g);
                }
                else
                {
                    // Values that are neither string nor bool still use up a column, which stays
                    // empty so later values keep their positions.
                    column++;
                }
            }
            return t;
        }
        private string CellKey(int col, int row)
        {
            return string.Format("{0}_{1}", col, row);
        }

        /// <summary>
        /// Removes the row, deletes its cells, and renumbers everything below it. Only cells in
        /// columns 0 to Columns.Count - 1 are looked up for removal.
        /// </summary>
        public void RemoveRow(int row)
        {
            if (Rows.Count > row)
                Rows.RemoveAt(row);
            for (int c = 0; c < Columns.Count; c++)
            {
                string key = CellKey(c, row);
                if (cells_.ContainsKey(key))
                    cells_.Remove(key);
            }
            for (int i = row; i < Rows.Count; i++)
                Rows[i].index_ = i;
            // Moved cells are collected first, all removed, then added back one row higher.
            // Removing and re-adding one at a time would collide: with cells in rows 3 and 4 and
            // row 2 removed, the row-4 cell would be added under "0_3" while the row-3 cell still
            // held that key.
            List<Cell> below = new List<Cell>();
            foreach (Cell c in cells_.Values)
                if (c.row_ > row)
                    below.Add(c);
            foreach (Cell c in below)
                cells_.Remove(CellKey(c.col_, c.row_));
            foreach (Cell c in below)
                cells_.Add(CellKey(c.col_, --c.row_), c);
        }
        /// <summary>
        /// Returns null when no cell has been placed at that position, as in columns that were
        /// added only to make the grid wide enough.
        /// </summary>
        public Cell GetCell(int col, int row)
        {
            string key = CellKey(col, row);
            if (cells_.ContainsKey(key))
                return cells_[key];
            return null;
        }
        public float Width
        {
            get
            {
                return width_;
            }
            set
            {
                width_ = value;
            }
        }
        /// <summary>
        /// One grid position. It keeps its indexes and a reference to its table, so its rectangle
        /// is worked out again from the current row and column sizes each time it is read.
        /// </summary>
        public class Cell
        {
            public RectangleF Rectangle
            {
                get
                {
                    float x = parent_.Columns[col_].Left;
                    // The width runs from this column's left edge to the right edge of the last
                    // spanned column. With colSpan 2 and column widths 1 and 1.5, that is (x + 1)
                    // - x + 1.5 = 2.5. A span that goes past the last column throws.
                    float w = parent_.Columns[col_ + colSpan_ - 1].Left - x + parent_.Columns[col_ + ColSpan - 1].Width;
                    if (RowSpan > 1)
                    {
                    }
                    float y = parent_.Rows[row_].Top;
                    // The height is worked out the same way across rowSpan rows.
                    float h = parent_.Rows[row_ + rowSpan_ - 1].Top - y + parent_.Rows[row_ + rowSpan_ - 1].Height;
                    RectangleF r = new RectangleF(x, y, w, h);
                    return r;
                }
            }
            public int ColSpan
            {
                get
                {
                    return colSpan_;
                }
                set
                {
                    colSpan_ = value;
                }
            }
            public int RowSpan
            {
                get
                {
                    return rowSpan_;
                }
                set
                {
                    rowSpan_ = value;
                }
            }
            public Element Element
            {
                get
                {
                    return element_;
                }
            }
            public float topBorderWidth = 0;
            public float bottomBorderWidth = 0;
            public float outerBorderWidth = 0;
            public float leftBorderWidth = 0;
            public float rightBorderWidth = 0;

            int colSpan_ = 1;
            int rowSpan_ = 1;
            /// <summary>
            /// Both indexes are internal so that RemoveRow can shift a cell up and re-key it.
            /// </summary>
            internal int row_ = -1;
            internal int col_ = -1;
            Element element_ = null;
            Table parent_ = null;

            public Cell(Table table, int col, int row, Element el)
            {
                element_ = el;
                row_ = row;
                col_ = col;
                parent_ = table;
            }
        }
        /// <summary>
        /// A row's height is either set directly or measured from its cells. Its vertical position
        /// is not stored; Top works it out from the rows above it.
        /// </summary>
        public class Row
        {
            /// <summary>
            /// Raises this row's height to fit one cell and never lowers it. Text is measured
            /// wrapped to the cell's width. A nested table counts as the sum of its row heights,
            /// which must already be measured.
            /// </summary>
            public void AdjustHeightByCell(int col, Graphics g)
            {
                if (parent_ != null)
                {
                    Cell c = parent_.GetCell(col, index_);
                    if (c != null)
                    {
                        Element e = c.Element;
                        if (e != null)
                        {
                            if (e.GetType() == typeof(Text))
                            {
                                // The wrap box is as wide as the cell and 100 units tall, so text
                                // taller than that is measured at most about 100 units high.
                                float lf = (e as Text).LineSize(g, new SizeF(c.Rectangle.Width, 100)).Height;
                                if (lf > height_)
                                    height_ = lf;
                            }
                            else if (e.GetType() == typeof(Checkbox))
                            {
                                float h = (e as Checkbox).GetSize(g);
                                if (h > height_)
                                    height_ = h;
                            }
                            else if (e.GetType() == typeof(Table))
                            {
                                float h = 0;
                                Table t = e as Table;
                                foreach (Row r in t.Rows)
                                {
                                    h += r.Height;
                                }
                                if (h > height_)
                                    height_ = h;
                            }
                        }
                    }
                }
            }
            bool autoHeight_ = true;
            public bool AutoHeight
            {
                get
                {
                    return autoHeight_;
                }
                set
                {
                    autoHeight_ = value;
                }
            }
            Table parent_ = null;
            SizeType sizeType_ = SizeType.AutoSize;
            internal int index_ = -1;
            float height_ = 0;
            /// <summary>
            /// Creating a row appends it to the parent table, and its index is the number of rows
            /// before it.
            /// </summary>
            public Row(Table parent)
            {
                parent_ = parent;
                index_ = parent_.rows_.Count;
                parent_.rows_.Add(this);
            }
            public SizeType SizeType
            {
                get
                {
                    return sizeType_;
                }
            }
            public int Index
            {
                get
                {
                    return index_;
                }
            }
            public float Height
            {
                get
                {
                    return height_;
                }
                set
                {
                    height_ = value;
                }
            }
            /// <summary>
            /// Adds up the heights of every row above this one, then adds the table's Top. This
            /// runs on each read, so a change to any earlier row's height moves this row.
            /// </summary>
            public float Top
            {
                get
                {
                    float h = 0;
                    for (int i = 0; i < index_; i++)
                    {
                        h += parent_.Rows[i].Height;
                    }
                    h += parent_.Top;
                    return h;
                }
            }
        }
        public class Column
        {
            Table parent_ = null;
            float width_ = 0;
            int index_ = -1;
            /// <summary>
            /// As with Row, creating a column appends it to the parent and sets its index.
            /// </summary>
            public Column(Table parent)
            {
                parent_ = parent;
                index_ = parent_.columns_.Count;
                parent_.columns_.Add(this);
            }
            /// <summary>
            /// Raises this column's width to fit one cell, never lowering it. Elements whose style
            /// is marked Separator are skipped, so they do not widen the column. Text is measured
            /// on one line without wrapping.
            /// </summary>
            public void AdjustWidthByCell(int row, Graphics g)
            {
                if (parent_ != null)
                {
                    Cell c = parent_.GetCell(index_, row);
                    if (c != null)
                    {
                        Element e = c.Element;
                        if (e != null && e.Style.Separator)
                        {
                        }
                        if (e != null && !e.Style.Separator)
                        {
                            if (e.GetType() == typeof(Text))
                            {
                                float lf = (e as Text).OneLineSize(g).Width;
                                if (lf > width_)
                                    width_ = lf;
                            }
                            else if (e.GetType() == typeof(Checkbox))
                            {
                                float w = (e as Checkbox).GetSize(g);
                                if (w > width_)
                                    width_ = w;
                            }
                            else if (e.GetType() == typeof(Table))
                            {
                                float w = (e as Table).Width;
                                if (w > width_)
                                    width_ = w;
                            }
                        }
                    }
                }
            }
            public float Width
            {
                get
                {
                    return width_;
                }
                set
                {
                    width_ = value;
                }
            }
            public int Index
            {
                get
                {
                    return index_;
                }
            }
            /// <summary>
            /// Adds up the widths of every column to the left of this one, then adds the table's
            /// Left.
            /// </summary>
            public float Left
            {
                get
                {
                    float w = 0;
                    for (int i = 0; i < index_; i++)
                    {
                        w += parent_.Columns[i].Width;
                    }
                    w += parent_.Left;
                    return w;
                }
            }
        }
    }
}
