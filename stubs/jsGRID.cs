// Stand-in for ALNOTIX.jsGRID, the grid control library (not served by any registry): only the row and cell
// layout formats that DataRecord.Field.RowFormat builds. They keep the cells and their settings so they can be read back.
using System.Collections.Generic;

namespace ALNOTIX.jsGRID
{
    public class RowLayoutFormat
    {
        public List<CellLayoutFormat> Cells = new List<CellLayoutFormat>();
    }

    public class CellLayoutFormat
    {
        public string Type;
        public string Style;
        public string Mask;
        public string Member;
        public string Items;
        public string Text;
        public int Width;
        public int Height;
    }
}
