using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Common
{
    /// <summary>
    /// The text of a CSV file: a line of headers, then a line per row; values with the separator, quotes or line
    /// breaks are quoted.
    /// </summary>
    public static class CsvExport
    {
        public static string Generate(List<List<string>> rows, string separator, string[] headers)
        {
            var text = new StringBuilder();
            if (headers != null)
                text.Append(Line(headers, separator));
            foreach (var row in rows)
                text.Append(Line(row, separator));
            return text.ToString();
        }

        private static string Line(IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values.Select(v => Quote(v ?? "", separator))) + "\r\n";
        }

        private static string Quote(string value, string separator)
        {
            if (value.Contains(separator) || value.Contains("\"") || value.Contains("\n") || value.Contains("\r"))
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            return value;
        }
    }
}
