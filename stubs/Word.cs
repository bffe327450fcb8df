// Stand-in for the two types of the Microsoft Word 2003 interop that src/Microsoft/Office/Interop/Word names but
// does not hold (Word cannot run here and no registry serves its interop): Documents.Open returns a Document,
// Cell.Range and Paragraph.Range a Range. Nothing in the program calls them, so they have no members.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport]
    [TypeIdentifier]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    public interface Document
    {
    }

    [ComImport]
    [TypeIdentifier]
    [Guid("0002095E-0000-0000-C000-000000000046")]
    public interface Range
    {
    }
}
