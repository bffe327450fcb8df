// Stand-in for Microsoft Excel's interop (Microsoft.Office.Interop.Excel): Excel cannot run here and no registry
// serves its interop assembly. Only the members the exports call (Reports/ClientsBirthdays.cs: ClientsExcel,
// ClientEnrollExcel); a sheet keeps the cells written, and Application.Last the last Excel started, so they can be
// read back.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        /// <summary>The last Excel started.</summary>
        public static Application Last;

        public bool Visible;
        public Workbooks Workbooks = new Workbooks();

        public Application() { Last = this; }
    }

    public class Workbooks
    {
        private List<Workbook> items_ = new List<Workbook>();

        public Workbook Add(object template)
        {
            var workbook = new Workbook();
            items_.Add(workbook);
            return workbook;
        }

        /// <summary>The workbook by number, from 1.</summary>
        public Workbook this[int index] { get { return items_[index - 1]; } }
    }

    public class Workbook
    {
        public object ActiveSheet = new Worksheet();
    }

    public class Worksheet
    {
        public Range Cells = new Range();
        public Ranges Range = new Ranges();
    }

    /// <summary>Ranges by their corners, e.g. Range["A1", "K1"].</summary>
    public class Ranges
    {
        private Dictionary<string, Range> items_ = new Dictionary<string, Range>();

        public Range this[object cell1, object cell2]
        {
            get
            {
                string key = cell1 + ":" + cell2;
                if (!items_.ContainsKey(key)) items_[key] = new Range();
                return items_[key];
            }
        }
    }

    public class Range
    {
        private Dictionary<KeyValuePair<int, int>, object> cells_ = new Dictionary<KeyValuePair<int, int>, object>();

        public Font Font = new Font();
        public object NumberFormat;

        /// <summary>The value of a cell by row and column, from 1.</summary>
        public object this[int row, int column]
        {
            get { object v; return cells_.TryGetValue(new KeyValuePair<int, int>(row, column), out v) ? v : null; }
            set { cells_[new KeyValuePair<int, int>(row, column)] = value; }
        }

        public Range EntireColumn { get { return this; } }

        public object AutoFit() { return true; }
    }

    public class Font
    {
        public object Bold;
    }
}
