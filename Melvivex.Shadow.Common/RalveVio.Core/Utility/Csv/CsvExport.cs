using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RalveVio.Core.CodeContracts;

namespace RalveVio.Core.Utility.Csv
{
    /// <summary>
    /// Writes a header row and one row per item from the public properties of the first item's type;
    /// properties marked <see cref="CsvExportIgnoreAttribute"/> are left out and
    /// <see cref="ExportToCsvNameAttribute"/> renames a column. With no items the file holds only
    /// the given text.
    /// </summary>
    public class CsvExport : ICsvExport
    {
        public void Export(IEnumerable<object> items, string path, string noDataText)
        {
            items.RequireNotNull("items");
            path.RequireNotNullOrEmpty("path");

            var rows = items.ToArray();
            using (var writer = new StreamWriter(path))
            {
                if (rows.Length == 0)
                {
                    writer.WriteLine(noDataText);
                    return;
                }

                var properties = rows[0].GetType()
                    .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<CsvExportIgnoreAttribute>() == null)
                    .ToArray();

                writer.WriteLine(string.Join(",", properties.Select(p => Escape(p.GetCustomAttribute<ExportToCsvNameAttribute>()?.CsvHeaderName ?? p.Name))));
                foreach (var row in rows)
                {
                    writer.WriteLine(string.Join(",", properties.Select(p => Escape(p.GetValue(row)?.ToString()))));
                }
            }
        }

        private static string Escape(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // Fields holding a separator, a quote or a line break are quoted, with quotes doubled.
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
