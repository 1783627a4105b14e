using System.Collections.Generic;

namespace RalveVio.Core.Utility.Csv
{
    /// <summary>
    /// Writes items to a CSV file, one column per public property.
    /// </summary>
    public interface ICsvExport
    {
        void Export(IEnumerable<object> items, string path, string noDataText);
    }
}
